/*
 * Plays the game end to end through Program.Start and Program.Do commands, then checks board
 * state, scores, labels and captured console output. Load resets Engine, sends Console output into
 * a fresh StringWriter that later asserts search for sound and ad lines, stores the level in
 * CacheGame, starts the program and returns the live GameController. Pair asks a fresh MapRoute
 * about each same-valued pair of enabled tiles, so the tests only tap pairs the game itself
 * accepts. Parallel runs are turned off because every test shares static Engine and CacheGame
 * state and the process-wide Console output.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, each loading MainScene through the example's scene
/// builder and playing it with the example's commands.
/// </summary>
public class GameTests {
	/// <summary>
	/// Holds everything written to Console since the last Load, so asserts can look for lines such
	/// as "[sound] true_animal" or "[ad] ... shown".
	/// </summary>
	StringWriter output;

	/// <summary>
	/// Engine.Reset comes first so no objects from an earlier test remain. The level is stored
	/// before Start, and the "Lv: 3" label seen after Load (3) shows the game starts there.
	/// </summary>
	GameController Load (int level) {
		Engine.Reset ();
		output = new StringWriter ();
		System.Console.SetOut (output);
		CacheGame.SetCurrentLevel (level);
		Program.Start ();
		return MainScene.Instance.gameController;
	}

	static CardScript[] Tiles (GameController game) {
		// Flattens the 2D matrix and keeps only enabled cards. Sorting by y, then x, gives a fixed
		// reading order, so tiles[0] and Pair's choice repeat from run to run.
		return game.cardMatrix.Cast<GameObject> ().Select (card => card.GetComponent<CardScript> ())
			.Where (card => card.enable).OrderBy (card => card.y).ThenBy (card => card.x).ToArray ();
	}

	// The first pair that the game's own MapRoute joins, lowest row first, and its path's points.
	static (CardScript, CardScript, int) Pair (GameController game) {
		CardScript[] tiles = Tiles (game);
		foreach (CardScript a in tiles) {
			foreach (CardScript b in tiles.Where (b => b != a && b.value == a.value)) {
				MapRoute route = new MapRoute (game.cardMatrix);
				route.process (a.gameObject, b.gameObject);
				// rCount is the path's point count. The scoring test adds it to 8.
				if (route.havePath) return (a, b, route.rCount);
			}
		}
		// With no pair, this is (null, null, 0). Tap (null) then throws on card.x, so a loop that
		// expects a pair fails instead of spinning.
		return default;
	}

	static void Tap (CardScript card) {
		// Cards are addressed by their grid coordinates, not by screen position.
		Program.Do ("tap " + card.x + " " + card.y);
	}

	static void Match (GameController game) {
		(CardScript a, CardScript b, _) = Pair (game);
		Tap (a);
		Tap (b);
		// The 0.6 s wait lets a match settle before the next Pair search, because ClearingTheBoard
		// calls Match over and over.
		Program.Do ("wait 0.6");
	}

	[Fact]
	public void StartLevelFillsTheBoardWithPairsInsideAnEmptyBorder () {
		Engine.Reset ();
		// A count left over from an earlier pool must not carry into this one.
		CacheGame.SetNumAnimalMax (0, 5);
		Program.Start ();
		GameController game = MainScene.Instance.gameController;
		// Level 1 expects an 8 by 8 board, a 98 s limit and 21 kinds.
		Assert.Equal ((8, 8, 98f, 21), (game.cardRow, game.cardColumn, game.timePlayMax, game.numKindAnimal));
		CardScript[] tiles = Tiles (game);
		Assert.Equal (64, tiles.Length);
		// Every tile lies in 1..8, so row and column 0 and 9 form the empty border that paths may
		// use.
		Assert.All (tiles, card => Assert.True (card.x >= 1 && card.x <= 8 && card.y >= 1 && card.y <= 8));
		foreach (IGrouping<int, CardScript> kind in tiles.GroupBy (card => card.value)) {
			// Each kind present fills twice its stored max count.
			Assert.Equal (kind.Count (), 2 * CacheGame.GetNumAnimalMax (kind.Key));
			// Sprite names are the kind as two digits, so kind 7 must show sprite "07".
			Assert.All (kind, card => Assert.Equal (kind.Key.ToString ("00"), card.imageAnimal.sprite.name));
		}
		// Kind 0 is checked outside the loop too. A kind with no tiles still has to equal twice
		// its stored max, which catches a stale count.
		Assert.Equal (tiles.Count (card => card.value == 0), 2 * CacheGame.GetNumAnimalMax (0));
		Assert.Equal (("Lv: 1", "Score: 0", "3"), (MainScene.Instance.lLevel.text, MainScene.Instance.lScore.text, MainScene.Instance.lNumFind.text));
		// The bar starts just under full.
		Assert.InRange (game.sTimerBar.fillAmount, 0.98f, 0.995f);
		Assert.True (game.DoValidate ());
	}

	// A match gives back 2 s in the first third of the time, 4 s later, none before that much is used.
	[Theory]
	[InlineData (10f, 8f)]
	[InlineData (50f, 46f)]
	[InlineData (1f, 1f)]
	public void MatchingAPairScoresRemovesItAndGivesTimeBack (float used, float usedAfter) {
		GameController game = Load (1);
		game.timePlayerUsed = used;
		(CardScript a, CardScript b, int points) = Pair (game);
		Tap (a);
		Tap (b);
		Assert.False (a.gameObject.activeSelf || b.gameObject.activeSelf);
		// For a straight three-point path, the score becomes 8 + 3 = 11.
		Assert.Equal (8 + points, MainScene.Instance.numScoreLevel);
		// One line object per segment gives one fewer than the path's points.
		Assert.Equal (points - 1, Engine.objects.Count (line => line.GetComponent<LinePrefManager> ()));
		// The clock keeps running through the taps, so the result sits 0.2–0.8 s above the
		// refunded value. For example, 10 used drops to 8, and 50 used (past the first third of
		// 98) drops to 46.
		Assert.InRange (game.timePlayerUsed, usedAfter + 0.2f, usedAfter + 0.8f);
		Program.Do ("wait 1");
		// The score label only catches up after the wait, once the lines are gone.
		Assert.Equal ("Score: " + (8 + points), MainScene.Instance.lScore.text);
		Assert.DoesNotContain (Engine.objects, line => line.GetComponent<LinePrefManager> ());
		Assert.Contains ("[sound] true_animal", output.ToString ());
		// 64 - 2 = 62 tiles remain.
		Assert.Equal (62, Tiles (game).Length);
	}

	[Fact]
	public void ASecondTileThatDoesNotMatchBecomesTheSelection () {
		GameController game = Load (1);
		CardScript[] tiles = Tiles (game);
		CardScript other = tiles.First (card => card.value != tiles[0].value);
		Tap (tiles[0]);
		Tap (other);
		Assert.Equal (64, Tiles (game).Length);
		// A non-matching second tap moves the selection marker onto that tile.
		Assert.Equal (other.transform.position.x, game.sSelectItem.transform.position.x);
		Assert.Equal (other.transform.position.y, game.sSelectItem.transform.position.y);
	}

	[Fact]
	public void TilesSlideIntoEmptiedSlotsFromLevelTwo () {
		GameController game = Load (2);
		(CardScript a, CardScript b, _) = Pair (game);
		int column = a.x;
		// a must not already sit in row cardRow, so the emptied end slot proves a slide happened.
		Assert.True (a.y < game.cardRow);
		Tap (a);
		Tap (b);
		Program.Do ("wait 0.5");
		Assert.False (game.cardMatrix[column, game.cardRow].GetComponent<CardScript> ().enable);
		for (int x = 1; x <= game.cardColumn; x++) {
			bool[] enabled = Enumerable.Range (1, game.cardRow).Select (y => game.cardMatrix[x, y].GetComponent<CardScript> ().enable).ToArray ();
			// OrderByDescending puts true first, so in every column the enabled tiles are packed
			// toward y = 1 and the gaps lie at the end.
			Assert.Equal (enabled.OrderByDescending (enable => enable), enabled);
			// Each card's own x and y must still equal its matrix index, border rows 0 and cardRow
			// + 1 included. A slide must update coordinates along with slots.
			for (int y = 0; y <= game.cardRow + 1; y++) Assert.Equal ((x, y), (game.cardMatrix[x, y].GetComponent<CardScript> ().x, game.cardMatrix[x, y].GetComponent<CardScript> ().y));
		}
	}

	[Fact]
	public void AHintIsSpentOnlyWhileHintsAreLeftAndTheNextMatchClearsIt () {
		GameController game = Load (1);
		Program.Do ("click HintButton");
		// The hint animates exactly one matching pair and uses one of the 3 hints.
		CardScript[] hinted = Tiles (game).Where (card => card.GetComponent<Animation> ().isPlaying).ToArray ();
		Assert.Equal (2, hinted.Length);
		Assert.Equal (hinted[0].value, hinted[1].value);
		Assert.Equal ("2", MainScene.Instance.lNumFind.text);
		Tap (hinted[0]);
		Tap (hinted[1]);
		Assert.Equal (62, Tiles (game).Length);
		// Matching the hinted pair stops every animation.
		Assert.DoesNotContain (game.cardMatrix.Cast<GameObject> (), card => card.GetComponent<Animation> ().isPlaying);
		// With the stored hint count at zero, the button shows 0 and animates nothing.
		CacheGame.SetFindMax (0);
		Program.Do ("wait 1");
		Program.Do ("click HintButton");
		Assert.Equal ("0", MainScene.Instance.lNumFind.text);
		Assert.DoesNotContain (game.cardMatrix.Cast<GameObject> (), card => card.GetComponent<Animation> ().isPlaying);
	}

	[Fact]
	public void PauseFreezesTimeUntilResumeAndItsButtonsLoadScenes () {
		GameController game = Load (3);
		// The high score is stored before pausing, so the pause popup shows 40.
		CacheGame.SetHighScore (40);
		Program.Do ("click PauseButton");
		float used = game.timePlayerUsed;
		Program.Do ("wait 2");
		// While paused, two seconds pass with no change to the time used.
		Assert.Equal (used, game.timePlayerUsed);
		Assert.Equal ("HighScore: 40", MainScene.Instance.popupPause.GetComponent<PopupPause> ().lHighScore.text);
		Program.Do ("click Resume");
		Assert.False (MainScene.Instance.popupPause.activeSelf);
		Program.Do ("wait 1");
		Assert.True (game.timePlayerUsed > used);
		Program.Do ("esc");
		Assert.True (MainScene.Instance.popupPause.activeSelf);
		// Escape reopens the pause popup and stops the clock with timeScale 0.
		Assert.Equal (0, Time.timeScale);
		Program.Do ("click ResetLevel");
		// ResetLevel builds a new controller at the same level, 3.
		Assert.NotSame (game, MainScene.Instance.gameController);
		Assert.Equal ("Lv: 3", MainScene.Instance.lLevel.text);
		CacheGame.SetCurScore (25);
		Program.Do ("esc");
		Program.Do ("click NewGame");
		// NewGame returns to level 1 and clears the stored score of 25.
		Assert.Equal (("Lv: 1", 0), (MainScene.Instance.lLevel.text, CacheGame.GetCurScore ()));
		Program.Do ("esc");
		Program.Do ("click BackHome");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void RunningOutOfTimeStopsSelectionThenShowsTheLosePopup () {
		GameController game = Load (1);
		CacheGame.SetHighScore (20);
		MainScene.Instance.numScoreLevel = 30;
		CacheGame.SetCurScore (30);
		// 94.9 used plus the 0.2 s wait reaches about 95.1 of 98, where tapping no longer selects.
		// About a second later the lose popup appears.
		game.timePlayerUsed = 94.9f;
		Program.Do ("wait 0.2");
		Tap (Tiles (game)[0]);
		Assert.False (game.sSelectItem.GetComponent<SpriteRenderer> ().enabled);
		Program.Do ("wait 1");
		PopupGameLose lose = MainScene.Instance.popupGameLose.GetComponent<PopupGameLose> ();
		Assert.True (lose.gameObject.activeSelf);
		// At first the popup shows the score and the old high score, and the stored current score
		// is already 0.
		Assert.Equal (("Score: 30", "HighScore: 20", 0), (lose.lScore.text, lose.lHighScore.text, CacheGame.GetCurScore ()));
		Program.Do ("wait 3");
		// Three seconds later the labels shift, showing the old high score and then "New
		// HighScore: 30", and 30 is stored.
		Assert.Equal (("HighScore: 20", "New HighScore: 30", 30), (lose.lScore.text, lose.lHighScore.text, CacheGame.GetHighScore ()));
		Assert.Contains ("[sound] game_lose", output.ToString ());
		Assert.Contains ("[ad] InterstitialAd example-interstitial-unit shown", output.ToString ());
		Program.Do ("click ResetLevel");
		Assert.Equal (("Lv: 1", "Score: 0"), (MainScene.Instance.lLevel.text, MainScene.Instance.lScore.text));
	}

	[Fact]
	public void ALowerScoreLeavesTheHighScore () {
		GameController game = Load (1);
		CacheGame.SetHighScore (100);
		MainScene.Instance.numScoreLevel = 30;
		// 96 used plus a 4 s wait passes the 98 s limit.
		game.timePlayerUsed = 96;
		Program.Do ("wait 4");
		PopupGameLose lose = MainScene.Instance.popupGameLose.GetComponent<PopupGameLose> ();
		// 30 is below 100, so the high score and its label stay unchanged.
		Assert.Equal (("Score: 30", "HighScore: 100", 100), (lose.lScore.text, lose.lHighScore.text, CacheGame.GetHighScore ()));
	}

	[Fact]
	public void ClearingTheBoardWinsAndTheNextLevelCarriesTheScore () {
		GameController game = Load (1);
		while (Tiles (game).Length > 0) Match (game);
		PopupGameWin win = MainScene.Instance.popupGameWin.GetComponent<PopupGameWin> ();
		Assert.True (win.gameObject.activeSelf);
		int score = MainScene.Instance.numScoreLevel;
		Assert.Equal ("Score: " + score, win.lScore.text);
		Program.Do ("wait 6");
		// After 6 s the win score is stored as both high and current score, which is why level 2
		// starts with it.
		Assert.Equal (("New HighScore: " + score, score, score), (win.lHighScore.text, CacheGame.GetHighScore (), CacheGame.GetCurScore ()));
		Assert.Contains ("[sound] game_win", output.ToString ());
		// Splitting on the text gives one more piece than there are occurrences, so this counts
		// six firework sounds.
		Assert.Equal (6, output.ToString ().Split ("[sound] phao_hoa").Length - 1);
		Assert.Contains ("[ad] InterstitialAd example-interstitial-unit shown", output.ToString ());
		Program.Do ("click NextLevel");
		Assert.Equal (("Lv: 2", "Score: " + score), (MainScene.Instance.lLevel.text, MainScene.Instance.lScore.text));
	}

	[Fact]
	public void OneAdHolderSurvivesSceneLoadsAndShowsItsAds () {
		Load (1);
		ShowAdmob admob = ShowAdmob.Instance;
		Program.Do ("click resetPlayScene");
		// resetPlayScene reloads the scene, yet the same ShowAdmob object stays and no second one
		// is made.
		Assert.Same (admob, ShowAdmob.Instance);
		Assert.Single (Engine.objects, gameObject => gameObject.GetComponent<ShowAdmob> ());
		Program.Do ("click RequestShowSmallBanner");
		Program.Do ("click ShowSmallBanner");
		Program.Do ("click ShowInter");
		Assert.Contains ("[ad] BannerView example-banner-unit shown", output.ToString ());
		Assert.Contains ("[ad] InterstitialAd example-interstitial-unit shown", output.ToString ());
		// Two occurrences mean the interstitial loaded twice.
		Assert.Equal (2, output.ToString ().Split ("HandleInterstitialLoaded").Length - 1);
	}

	[Fact]
	public void PublicCallsLoadTheirScenes () {
		GameController game = Load (9);
		// Paused just after a match that leaves no pair, the board is reshuffled once play resumes.
		(CardScript a, CardScript b, _) = Pair (game);
		CardScript[] rest = Tiles (game).Where (card => card != a && card != b).ToArray ();
		// Giving every other tile a unique value of 100 or more leaves no pair once a and b are
		// gone.
		for (int i = 0; i < rest.Length; i++) rest[i].value = 100 + i;
		Tap (a);
		Tap (b);
		Program.Do ("click pauseGameToggle");
		// The timeout turns a hang during the wait into a failure instead of a blocked run.
		Assert.True (Task.Run (() => Program.Do ("wait 1")).Wait (5000));
		Program.Do ("click pauseGameToggle");
		Assert.True (game.DoValidate ());
		// After resuming, the board is valid again and every value is a real kind below 100, so a
		// reshuffle took place.
		Assert.All (Tiles (game), card => Assert.True (card.value < 100));
		Program.Do ("click pauseGameToggle");
		Tap (Tiles (game)[0]);
		// Pausing again blocks selection.
		Assert.False (game.sSelectItem.GetComponent<SpriteRenderer> ().enabled);
		Program.Do ("click DoNewLevel");
		Assert.NotSame (game, MainScene.Instance.gameController);
		Program.Do ("click nextLevel");
		// From level 9, nextLevel loads scene 2 and stores level 10.
		Assert.Equal ((2, 10), (Application.loadedLevel, CacheGame.GetCurrentLevel ()));
		Load (3);
		Program.Do ("click nextLevel");
		Assert.Equal ("Lv: 4", MainScene.Instance.lLevel.text);
		Program.Do ("click backToMenu");
		Assert.Equal (0, Application.loadedLevel);
		LevelData data = LevelData.getInstance ();
		Assert.Same (data, LevelData.getInstance ());
		// getInstance returns the same object both times. Its counters are checked after the calls
		// above.
		Assert.Equal ((1, 2, 4), (data.currentLevel, data.resetCount, data.findCount));
	}
}
