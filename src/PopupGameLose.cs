/*
 * Shows the final score and saves a new high score when the old one is beaten. It schedules the
 * lose sound at 0.8 s, an interstitial at 2.1 s and, for a record, a label animation at 2.8 s.
 */
using UnityEngine;
using System.Collections;

public class PopupGameLose : MonoBehaviour {
	public UILabel lScore;
	public UILabel lHighScore;
	private int highOld;
	// Use this for initialization
	void Start () {
		lScore.text = "Score: " + MainScene.Instance.numScoreLevel;
		lHighScore.text = "HighScore: " + CacheGame.GetHighScore ();
		if(MainScene.Instance.numScoreLevel > CacheGame.GetHighScore())
		{
			highOld = CacheGame.GetHighScore();
			CacheGame.SetHighScore(MainScene.Instance.numScoreLevel);
			StartCoroutine("SetHighScore");
		}
		StartCoroutine ("SoundLose", 0.8f);
		StartCoroutine ("StartShowAdmob");
		// Clears the carried score, so ResetLevel and NewGame both start the next MainScene from
		// zero.
		CacheGame.SetCurScore (0);
	}

	IEnumerator SoundLose(float time)
	{
		yield return new WaitForSeconds(time);
		TCore.SoundManager.SoundGameLose ();
	}

	IEnumerator StartShowAdmob()
	{
		yield return new WaitForSeconds(2.1f);
		ShowAdmob.Instance.ShowBigBanner ();
	}

	IEnumerator SetHighScore()
	{
		yield return new WaitForSeconds (2.8f);
		TCore.SoundManager.SoundScore ();
		lHighScore.gameObject.GetComponent<TweenScale> ().PlayForward ();
		// The score label is reused to show the previous record, which was read into highOld
		// before the save.
		lScore.text = "HighScore: " + highOld;
		lHighScore.text = "New HighScore: " + CacheGame.GetHighScore ();
		lHighScore.color = Color.magenta;
	}

	public void OnFinishHighScore()
	{
		lHighScore.gameObject.transform.localScale = Vector3.one;
	}

	public void BackHome()
	{
		Application.LoadLevel("HomeScene");
		TCore.SoundManager.PlayClickButton();
	}

	public void ResetLevel()
	{
		Application.LoadLevel("MainScene");
		TCore.SoundManager.PlayClickButton();
	}
	
	public void NewGame()
	{
		TCore.SoundManager.PlayClickButton();
		CacheGame.SetCurrentLevel(1);
		Application.LoadLevel("MainScene");
	}
}
