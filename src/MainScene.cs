/*
 * Holds the play scene's shared references and the on-screen score, and other scripts reach it
 * through the lazily cached Instance. Start loads the saved score, sets the hint count to 3 and
 * restores normal time. StartAddScore animates the label after numScoreLevel has already been
 * raised.
 */
using UnityEngine;
using System.Collections;

public class MainScene : MonoBehaviour {
	public GameController gameController;
	public CameraController cameraController;
	public LevelScript levelController;
	public GameObject popupGameWin;
	public GameObject popupGameLose;
	public GameObject popupPause;
	public UILabel lLevel;
	public UILabel lScore;
	public UILabel lNumFind;

	private static MainScene _instance;

	public int numScoreLevel;

	public static MainScene Instance
	{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType<MainScene>();
			}

			return _instance;
		}
	}

	// Use this for initialization
	void Start () 
	{
		CacheGame.SetFindMax (3);
		numScoreLevel = CacheGame.GetCurScore();
		Time.timeScale = 1;
		lLevel.text = "Lv: " + CacheGame.GetCurrentLevel();
		lNumFind.text = "" + CacheGame.GetFindMax ();
		lScore.text = "Score: " + numScoreLevel;
	}

	// Update is called once per frame
	void Update () {
		// Escape opens the pause popup and stops time unless the game is won. The popup's Resume
		// restores time.
		if(Input.GetKey(KeyCode.Escape))
		{
			if(!gameController.gameWin)
			{
			TCore.SoundManager.PlayShowPopup ();
			popupPause.SetActive(true);
			Time.timeScale = 0;
			}
		}
	}

	public void StartAddScore(int scoreAdd)
	{
		StartCoroutine (AddScore (scoreAdd));
	}

	public void ChangeNumFind()
	{
		lNumFind.text = "" + CacheGame.GetFindMax ();
		lNumFind.gameObject.GetComponent<TweenScale> ().PlayForward ();
	}

	public void OnFinishNumFind()
	{
		lNumFind.gameObject.GetComponent<TweenScale> ().ResetToBeginning ();
		lNumFind.gameObject.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Counts the label up from numScoreLevel - scoreAdd to numScoreLevel, one step per 0.018 s of
	/// scaled time. With 150 and 20, it shows 131 to 150 over about 0.36 s. A zero or negative
	/// scoreAdd ends after one tick.
	/// </summary>
	IEnumerator AddScore(int scoreAdd)
	{
		int scoreStart = numScoreLevel - scoreAdd;
		while(true)
		{
			yield return new WaitForSeconds(0.018f);
			scoreStart ++;
			lScore.text = "Score: " + scoreStart;
			if(scoreStart >= numScoreLevel)
			{
				scoreStart = numScoreLevel;
				break;
			}
		}
		lScore.text = "Score: " + numScoreLevel;
	}
}
