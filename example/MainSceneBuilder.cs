using System;
using UnityEngine;

/// <summary>
/// Builds MainScene's objects as the scene file would, with every field that the scripts read
/// wired. The engine stand-in calls it when MainScene loads.
/// </summary>
public static class MainSceneBuilder {

	public static void Build () {
		CameraController cameraController = Add<Camera> ("Main Camera").gameObject.AddComponent<CameraController> ();

		CardScript card = Add<CardScript> ("Card");
		card.gameObject.AddComponent<SpriteRenderer> ();
		card.gameObject.AddComponent<BoxCollider2D> ().size = new Vector3 (0.7f, 0.7f, 0);
		card.gameObject.AddComponent<Animation> ();
		card.imageAnimal = Add<SpriteRenderer> ("Animal", card.transform);
		Renderer sparks = Add<Renderer> ("Sparks", new GameObject ("Particles").transform);
		Add<Renderer> ("Glow", sparks.transform);
		Add<Renderer> ("Smoke", sparks.transform);
		card.particles = sparks.transform.parent.gameObject;
		LinePrefManager line = Add<LinePrefManager> ("Line");
		line.gameObject.AddComponent<SpriteRenderer> ();
		Engine.MakePrefab (card.gameObject);
		Engine.MakePrefab (card.particles);
		Engine.MakePrefab (line.gameObject);

		GameController game = Add<GameController> ("GameController");
		game.card_prefab = card.gameObject;
		game.particles = card.particles;
		game.sLine = line.gameObject;
		game.sSelectItem = Add<SpriteRenderer> ("SelectItem").gameObject;
		game.sSelectItem.GetComponent<SpriteRenderer> ().enabled = false;
		game.sTimerBar = Add<UISprite> ("TimerBar");
		game.sTimerYellow = new GameObject ("TimerYellow");

		MainScene scene = Add<MainScene> ("MainScene");
		scene.gameController = game;
		scene.cameraController = cameraController;
		scene.levelController = Add<LevelScript> ("LevelController");
		Add<MainButton> ("Buttons");
		scene.lLevel = Add<UILabel> ("Level");
		scene.lScore = Add<UILabel> ("Score");
		scene.lNumFind = Add<UILabel> ("NumFind");
		Tween (scene.lNumFind, scene.OnFinishNumFind);

		PopupGameWin win = Add<PopupGameWin> ("PopupGameWin");
		win.lScore = Add<UILabel> ("Score", win.transform);
		win.lHighScore = Add<UILabel> ("HighScore", win.transform);
		Tween (win.lHighScore, null);
		scene.popupGameWin = win.gameObject;

		PopupGameLose lose = Add<PopupGameLose> ("PopupGameLose");
		lose.lScore = Add<UILabel> ("Score", lose.transform);
		lose.lHighScore = Add<UILabel> ("HighScore", lose.transform);
		Tween (lose.lHighScore, lose.OnFinishHighScore);
		scene.popupGameLose = lose.gameObject;

		PopupPause pause = Add<PopupPause> ("PopupPause");
		pause.lHighScore = Add<UILabel> ("HighScore", pause.transform);
		scene.popupPause = pause.gameObject;
		foreach (GameObject popup in new[] { scene.popupGameWin, scene.popupGameLose, scene.popupPause }) {
			popup.SetActive (false);
		}

		ShowAdmob admob = Add<ShowAdmob> ("Admob");
		admob.adUnitID = "example-banner-unit";
		admob.interUnitID = "example-interstitial-unit";
	}

	static T Add<T> (string name, Transform parent = null) where T : Component, new () {
		GameObject gameObject = new GameObject (name);
		gameObject.transform.parent = parent;
		return gameObject.AddComponent<T> ();
	}

	static void Tween (UILabel label, Action onFinished) {
		TweenScale tween = label.gameObject.AddComponent<TweenScale> ();
		tween.to = new Vector3 (1.3f, 1.3f, 1);
		tween.onFinished = onFinished;
		tween.enabled = false;
	}
}
