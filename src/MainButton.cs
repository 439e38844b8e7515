using UnityEngine;

public class MainButton : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Spends a hint by asking the game to find a matching pair.
	/// </summary>
	public void HintButton()
	{
		TCore.SoundManager.PlayClickButton ();
		TCore.SoundManager.SoundHint ();
		MainScene.Instance.gameController.DoFindCard ();
	}

	/// <summary>
	/// Pausing sets both the controller flag and timeScale 0. PopupPause.Resume undoes both.
	/// </summary>
	public void PauseButton()
	{
		TCore.SoundManager.PlayShowPopup ();
		MainScene.Instance.gameController.paused = true;
		Time.timeScale = 0;
		MainScene.Instance.popupPause.SetActive (true);
	}
}
