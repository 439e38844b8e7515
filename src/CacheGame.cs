using UnityEngine;

/// <summary>
/// Progress kept between scenes as ints in PlayerPrefs. The level is 1 when nothing is stored, the
/// rest 0.
/// </summary>
public static class CacheGame {

	public static int GetCurrentLevel () {
		return PlayerPrefs.GetInt ("CurrentLevel", 1);
	}

	public static void SetCurrentLevel (int level) {
		PlayerPrefs.SetInt ("CurrentLevel", level);
	}

	public static int GetCurScore () {
		return PlayerPrefs.GetInt ("CurScore", 0);
	}

	public static void SetCurScore (int score) {
		PlayerPrefs.SetInt ("CurScore", score);
	}

	public static int GetHighScore () {
		return PlayerPrefs.GetInt ("HighScore", 0);
	}

	public static void SetHighScore (int score) {
		PlayerPrefs.SetInt ("HighScore", score);
	}

	public static int GetFindMax () {
		return PlayerPrefs.GetInt ("FindMax", 0);
	}

	public static void SetFindMax (int count) {
		PlayerPrefs.SetInt ("FindMax", count);
	}

	/// <summary>
	/// How many pairs of one kind the card pool holds; GameController.genCardPool deletes these keys.
	/// </summary>
	public static int GetNumAnimalMax (int kind) {
		return PlayerPrefs.GetInt ("NumAnimal_OneType_Show" + kind, 0);
	}

	public static void SetNumAnimalMax (int kind, int count) {
		PlayerPrefs.SetInt ("NumAnimal_OneType_Show" + kind, count);
	}

	public static int GetTypeLoadAnimal () {
		return PlayerPrefs.GetInt ("TypeLoadAnimal", 0);
	}

	public static void SetTypeLoadAnimal (int type) {
		PlayerPrefs.SetInt ("TypeLoadAnimal", type);
	}
}
