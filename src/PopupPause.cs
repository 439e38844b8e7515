/*
 * Displays the high score over the paused play scene and offers resume, restart, new game and
 * return home.
 */
using UnityEngine;

public class PopupPause : MonoBehaviour {

	public UILabel lHighScore;
	// Use this for initialization
	void Start () {
		lHighScore.text = "HighScore: " + CacheGame.GetHighScore ();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void BackHome()
	{
		TCore.SoundManager.PlayClickButton ();
		Application.LoadLevel ("HomeScene");
	}

	public void Resume()
	{
		TCore.SoundManager.PlayClickButton ();
		// Undoes PauseButton by restoring normal time and clearing the controller's paused flag
		// before the popup hides itself.
		Time.timeScale = 1;
		MainScene.Instance.gameController.paused = false;
		gameObject.SetActive(false);
	}

	public void ResetLevel()
	{
		TCore.SoundManager.PlayClickButton ();
		Application.LoadLevel ("MainScene");
	}

	public void NewGame()
	{
		TCore.SoundManager.PlayClickButton ();
		CacheGame.SetCurrentLevel (1);
		CacheGame.SetCurScore (0);
		Application.LoadLevel ("MainScene");
	}
}
