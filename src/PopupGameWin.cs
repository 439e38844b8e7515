/*
 * Shows the score and saves it as the running score that MainScene loads in its Start. It updates
 * the high score when beaten. It schedules the win sound, six firework sounds, an interstitial at
 * 2.6 s and, for a record, a label animation at 3.1 s.
 */
using UnityEngine;
using System.Collections;

public class PopupGameWin : MonoBehaviour {
	public UILabel lScore;
	public UILabel lHighScore;
	private int highOld;
	// Use this for initialization
	void Start () {
		lScore.text = "Score: " + MainScene.Instance.numScoreLevel;
		CacheGame.SetCurScore (MainScene.Instance.numScoreLevel);
		lHighScore.text = "HighScore: " + CacheGame.GetHighScore ();
		if(CacheGame.GetCurScore() > CacheGame.GetHighScore())
		{
			highOld = CacheGame.GetHighScore();
			CacheGame.SetHighScore(CacheGame.GetCurScore());
			StartCoroutine("SetHighScore");
		}
		StartCoroutine ("SoundWin", 0.8f);
		// Each call waits on its own timer, so the sounds play at 0.2, 1, 2, 3, 4 and 5 s whatever
		// the call order.
		StartCoroutine ("SoundPhaoHoa", 0.2f);
		StartCoroutine ("SoundPhaoHoa", 4.0f);
		StartCoroutine ("SoundPhaoHoa", 1.0f);
		StartCoroutine ("SoundPhaoHoa", 2.0f);
		StartCoroutine ("SoundPhaoHoa", 3.0f);
		StartCoroutine ("SoundPhaoHoa", 5.0f);
		StartCoroutine ("StartShowAdmob");
	}

	IEnumerator StartShowAdmob()
	{
		yield return new WaitForSeconds(2.6f);
		ShowAdmob.Instance.ShowBigBanner ();
	}

	IEnumerator SoundWin(float time)
	{
		yield return new WaitForSeconds(time);
		TCore.SoundManager.PlayGameWin ();
	}
	IEnumerator SoundPhaoHoa(float time)
	{
		yield return new WaitForSeconds(time);
		TCore.SoundManager.SoundPhaoHoa ();
	}

	IEnumerator SetHighScore()
	{
		yield return new WaitForSeconds (3.1f);
		TCore.SoundManager.SoundScore ();
		lHighScore.gameObject.GetComponent<TweenScale> ().PlayForward ();
		lScore.text = "HighScore: " + highOld;
		lHighScore.text = "New HighScore: " + CacheGame.GetHighScore ();
		lHighScore.color = Color.magenta;
	}

	public void BackHome()
	{
		TCore.SoundManager.PlayClickButton ();
		Application.LoadLevel ("HomeScene");
	}

	public void NextLevel()
	{
		TCore.SoundManager.PlayClickButton ();
		// Raises the saved level by one before reloading, so the new MainScene shows that level
		// together with the score saved in Start.
		CacheGame.SetCurrentLevel (CacheGame.GetCurrentLevel () + 1);
		Application.LoadLevel ("MainScene");
	}

	public void ResetLevel()
	{
		TCore.SoundManager.PlayClickButton ();
		Application.LoadLevel ("MainScene");
	}
}
