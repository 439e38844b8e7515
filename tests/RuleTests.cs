/*
 * Checks MapRoute on hand-drawn boards and checks the level settings past 18. Points builds a
 * CardScript grid from strings, with each character as the tile's kind, and returns rCount when
 * process finds a path, else 0. The level test loads one game at level 19, then steps the stored
 * level through 19–24 and reruns prepLevel and SetDirection on the same matrix.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the game rests on: MapRoute's paths and points, and the levels past 18.
/// </summary>
public class RuleTests {

	// Rows from y = 0 down: '.' an empty slot, any other letter a tile of that kind.
	static int Points (string[] rows, int x1, int y1, int x2, int y2) {
		// Clears the objects left by the previous board.
		Engine.Reset ();
		// Indexed [x, y], with the width taken from the first row.
		GameObject[,] board = new GameObject[rows[0].Length, rows.Length];
		for (int y = 0; y < rows.Length; y++) {
			for (int x = 0; x < rows[0].Length; x++) {
				CardScript card = new GameObject ("Card").AddComponent<CardScript> ();
				card.x = x;
				card.y = y;
				card.enable = rows[y][x] != '.';
				// The character's code becomes the kind, so equal letters match. Empty slots keep
				// '.' but are disabled.
				card.value = rows[y][x];
				board[x, y] = card.gameObject;
			}
		}
		MapRoute route = new MapRoute (board);
		route.process (board[x1, y1], board[x2, y2]);
		// 0 stands for no path.
		return route.havePath ? route.rCount : 0;
	}

	[Fact]
	public void MapRouteJoinsTilesWithAtMostTwoBendsAndCountsThePathsPoints () {
		// A straight run across one gap counts 3 points, one bend counts 4 and two bends count 5.
		Assert.Equal (3, Points (new[] { ".....", ".A.A.", "....." }, 1, 1, 3, 1));
		Assert.Equal (4, Points (new[] { ".....", ".A...", ".B.A.", "....." }, 1, 1, 3, 2));
		Assert.Equal (5, Points (new[] { ".....", ".AB..", ".....", "..BA.", "....." }, 1, 1, 3, 3));
		// Round the empty border.
		Assert.Equal (5, Points (new[] { ".....", ".ABA.", ".BBB.", "....." }, 1, 1, 3, 1));
		// Three bends are too many.
		Assert.Equal (0, Points (new[] { "######", "#A#.A#", "#.#.##", "#...##", "######" }, 1, 1, 4, 1));
		// No path runs through a tile.
		Assert.Equal (0, Points (new[] { ".....", ".BBB.", ".BAB.", ".BBB.", ".A..." }, 2, 2, 1, 4));
	}

	[Fact]
	public void LevelsPastEighteenCycleThroughRowsFourteenToEighteenWithTheirSlides () {
		Engine.Reset ();
		CacheGame.SetCurrentLevel (19);
		Program.Start ();
		GameController game = MainScene.Instance.gameController;
		// Each entry holds the kind count and the slide directions at (1, 1) and (10, 1).
		var expected = new[] {
			(40, CardScript.Direction.Up, CardScript.Direction.Up),
			(41, CardScript.Direction.UpCenter, CardScript.Direction.UpCenter),
			(41, CardScript.Direction.Left, CardScript.Direction.Left),
			(41, CardScript.Direction.Left, CardScript.Direction.Right),
			(41, CardScript.Direction.Right, CardScript.Direction.Right),
			(40, CardScript.Direction.Up, CardScript.Direction.Up),
		};
		// Level 24 repeats level 19, showing a cycle of five.
		for (int level = 19; level <= 24; level++) {
			CacheGame.SetCurrentLevel (level);
			// prepLevel picks up the newly stored level, and SetDirection then reapplies
			// directions to the existing matrix.
			MainScene.Instance.levelController.prepLevel ();
			MainScene.Instance.levelController.SetDirection (game.cardMatrix);
			Assert.Equal (expected[level - 19], (game.numKindAnimal,
				game.cardMatrix[1, 1].GetComponent<CardScript> ().direction, game.cardMatrix[10, 1].GetComponent<CardScript> ().direction));
		}
	}
}
