/*
 * Lazily created single shared record of level, total score and reset and find counts, starting at
 * level 1.
 */
using UnityEngine;

public class LevelData {

	private static LevelData instance;

	public int currentLevel;
	public int totalScore;
	public int resetCount;
	public int findCount;

	public LevelData () {
		currentLevel = 1;
		resetCount = 2;
		findCount = 4;
	}

	public static LevelData getInstance () {
		if (instance == null) {
			instance = new LevelData();
		}
		return instance;
	}
}
