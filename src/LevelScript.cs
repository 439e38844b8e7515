/*
 * Turns the stored level number into board settings and card-movement patterns for the play scene.
 * prepLevel reads the level from CacheGame and folds it into one of 18 table rows held in
 * dataLevels. It then writes the row count, column count, time limit and animal-kind count onto
 * the shared GameController. SetDirection reads the same dataLevels to give cards a
 * CardScript.Direction, so prepLevel must run before it. nextLevel advances and saves the level,
 * then either loads EndScene or has the GameController rebuild the board.
 */
using UnityEngine;

public class LevelScript : MonoBehaviour {
	private GameController game;
	public int currentLevel;
	/// <summary>
	/// Table row used by prepLevel and SetDirection. It is 0 until prepLevel runs, and SetDirection
	/// then changes nothing.
	/// </summary>
	private int dataLevels;
	// Use this for initialization
	void Start () {
		currentLevel = CacheGame.GetCurrentLevel ();
		game = MainScene.Instance.gameController;
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// The level is incremented and saved before branching, so EndScene and a rebuilt board both
	/// see the new number. Only an exact value of 10 reaches EndScene. Every other value, including
	/// ones past 10, rebuilds the board through game.resetPlayScene.
	/// </summary>
	public void nextLevel()
	{
		currentLevel++;
		CacheGame.SetCurrentLevel (currentLevel);
		if(currentLevel == 10)
		{
			Application.LoadLevel("EndScene");
		}
		else
		{
			game.resetPlayScene();
		}

	}

	public void prepLevel()
	{
		currentLevel = CacheGame.GetCurrentLevel ();
		// Levels up to 18 use their own row. A level of 0 or below matches no case in the switch
		// below, so the GameController fields are left unchanged.
		if(currentLevel <= 18)
		{
			dataLevels = currentLevel;
		}
		else
		{
			// Past 18 the rows cycle through 14 to 18 every five levels. Level 19 gives (19-18)%5
			// = 1 and row 14, level 22 gives 4 and row 17, level 23 gives 0 and row 18, and level
			// 24 starts again at row 14.
			int mod = (currentLevel - 18)%5;
			switch(mod)
			{
			case 0:
				dataLevels = 18;
				break;
			case 1:
				dataLevels = 14;
				break;
			case 2:
				dataLevels = 15;
				break;
			case 3:
				dataLevels = 16;
				break;
			case 4:
				dataLevels = 17;
				break;
			}
		}

		game = MainScene.Instance.gameController;

		// Every row keeps cardRow at 8. Across the rows cardColumn runs from 8 to 14, timePlayMax
		// from 98 to 188 and numKindAnimal from 21 to 41, though rows 3 and 4 show timePlayMax can
		// also fall.
		switch(dataLevels)
		{
		case 1:
			game.cardRow = 8;
			game.cardColumn = 8;
			game.timePlayMax = 98f;
			game.numKindAnimal = 21;
			break;
		case 2:
			game.cardRow = 8;
			game.cardColumn = 10;
			game.timePlayMax = 98f;
			game.numKindAnimal = 26;
			break;
		case 3:
			game.cardRow = 8;
			game.cardColumn = 10;
			game.timePlayMax = 128f;
			game.numKindAnimal = 32;
			break;
		case 4:
			game.cardRow = 8;
			game.cardColumn = 10;
			game.timePlayMax = 118f;
			game.numKindAnimal = 32;
			break;
		case 5:
			game.cardRow = 8;
			game.cardColumn = 12;
			game.timePlayMax = 138f;
			game.numKindAnimal = 32;
			break;
		case 6:
			game.cardRow = 8;
			game.cardColumn = 12;
			game.timePlayMax = 138f;
			game.numKindAnimal = 36;
			break;
		case 7:
			game.cardRow = 8;
			game.cardColumn = 12;
			game.timePlayMax = 138f;
			game.numKindAnimal = 36;
			break;
		case 8:
			game.cardRow = 8;
			game.cardColumn = 12;
			game.timePlayMax = 158f;
			game.numKindAnimal = 36;
			break;
		case 9:
			game.cardRow = 8;
			game.cardColumn = 12;
			game.timePlayMax = 158f;
			game.numKindAnimal = 36;
			break;
		case 10:
			game.cardRow = 8;
			game.cardColumn = 12;
			game.timePlayMax = 158f;
			game.numKindAnimal = 38;
			break;
		case 11:
			game.cardRow = 8;
			game.cardColumn = 14;
			game.timePlayMax = 168f;
			game.numKindAnimal = 38;
			break;
		case 12:
			game.cardRow = 8;
			game.cardColumn = 14;
			game.timePlayMax = 168f;
			game.numKindAnimal = 38;
			break;
		case 13:
			game.cardRow = 8;
			game.cardColumn = 14;
			game.timePlayMax = 168f;
			game.numKindAnimal = 38;
			break;
		case 14:
			game.cardRow = 8;
			game.cardColumn = 14;
			game.timePlayMax = 188f;
			game.numKindAnimal = 40;
			break;
		case 15:
			game.cardRow = 8;
			game.cardColumn = 14;
			game.timePlayMax = 188f;
			game.numKindAnimal = 41;
			break;
		case 16:
			game.cardRow = 8;
			game.cardColumn = 14;
			game.timePlayMax = 188f;
			game.numKindAnimal = 41;
			break;
		case 17:
			game.cardRow = 8;
			game.cardColumn = 14;
			game.timePlayMax = 188f;
			game.numKindAnimal = 41;
			break;
		case 18:
			game.cardRow = 8;
			game.cardColumn = 14;
			game.timePlayMax = 188f;
			game.numKindAnimal = 41;
			break;
		}
	}

	/// <summary>
	/// Rows 1, 4 and 10 change nothing. Rows 2, 5, 6, 8, 12, 14, 16 and 18 set every card in the
	/// matrix, border included. The split rows set only interior cells, skipping index 0 and the
	/// last index of each dimension, except as noted at row 11.
	/// </summary>
	public void SetDirection(GameObject[,] cardMatrix)
	{

		// maxCell is the last index of a dimension and minCell is its midpoint, rounded down. For
		// a 10 by 16 matrix, maxCell1 = 9, minCell1 = 4, maxCell2 = 15 and minCell2 = 7.
		int maxCell1 = cardMatrix.GetLength(0) - 1;
		int minCell1 = ((cardMatrix.GetLength(0)-1)/2);
		int maxCell2 = cardMatrix.GetLength(1) - 1;
		int minCell2 = (cardMatrix.GetLength(1)-1)/2;
		switch(dataLevels)
		{
		case 1:
			break;
		case 2:
			foreach(GameObject obj in cardMatrix)
			{
				obj.GetComponent<CardScript>().direction = CardScript.Direction.Down;
			}
			break;
		// Splits interior cells by the second index. With maxCell2 = 15 and minCell2 = 7, indices
		// 1 to 7 move Down and 8 to 14 move Up. Row 13 repeats this split, and rows 9 and 15 use
		// it with UpCenter and DownCenter.
		case 3:
			for (int y = 1; y < maxCell1 ;y++)
			{
				for (int x = 1 ; x <= minCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.Down;
				}
			}
			
			for (int y = 1;y < maxCell1 ;y++)
			{
				for (int x = minCell2 + 1  ; x < maxCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.Up;
				}
			}
			break;
		case 4:
			break;
		case 5:
			foreach(GameObject obj in cardMatrix)
			{
				obj.GetComponent<CardScript>().direction = CardScript.Direction.Left;
			}
			break;
		case 6:
			foreach(GameObject obj in cardMatrix)
			{
				obj.GetComponent<CardScript>().direction = CardScript.Direction.Up;
			}
			break;
		// Splits interior cells by the first index instead. With maxCell1 = 9 and minCell1 = 4,
		// indices 1 to 4 move Left and 5 to 8 move Right. Row 17 repeats this pattern.
		case 7:
			for (int y = 1 ; y <= minCell1 ;y++)
			{
				for (int x = 1 ; x < maxCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.Left;
				}
			}
			
			for (int y = minCell1 + 1 ;y < maxCell1 ;y ++)
			{
				for (int x = 1 ; x < maxCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.Right;
				}
			}
			break;
		case 8:
			foreach(GameObject obj in cardMatrix)
			{
				obj.GetComponent<CardScript>().direction = CardScript.Direction.Right;
			}
			break;
		case 9:
			for (int y = 1 ; y < maxCell1 ;y ++)
			{
				for (int x = 1 ; x <= minCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.UpCenter;
				}
			}
			
			for (int y = 1 ; y < maxCell1 ;y ++)
			{
				for (int x = minCell2 + 1 ; x < maxCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.DownCenter;
				}
			}
			break;
		case 10:
			break;
		// Uses the same first-index split as row 7, with RightCenter and LeftCenter. The second
		// loop runs through maxCell1 inclusive, so the last index of the first dimension is set
		// here as well.
		case 11:
			for (int y = 1 ; y <= minCell1 ;y++)
			{
				for (int x = 1 ; x < maxCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.RightCenter;
				}
			}
			
			for (int y = minCell1 + 1 ; y <= maxCell1 ;y++)
			{
				for (int x = 1 ; x < maxCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.LeftCenter;
				}
			}
			break;
		case 12:
			foreach(GameObject obj in cardMatrix)
			{
				obj.GetComponent<CardScript>().direction = CardScript.Direction.Right;
			}
			break;
		case 13:
			for (int y = 1 ; y < maxCell1 ;y++)
			{
				for (int x = 1 ; x <= minCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.Down;
				}
			}
			
			for (int y = 1 ; y < maxCell1 ;y++)
			{
				for (int x = minCell2 + 1 ; x < maxCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.Up;
				}
			}
			break;
		case 14:
			foreach(GameObject obj in cardMatrix)
			{
				obj.GetComponent<CardScript>().direction = CardScript.Direction.Up;
			}
			break;
		case 15:
			for (int y = 1 ; y < maxCell1 ;y++)
			{
				for (int x = 1 ; x <= minCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.UpCenter;
				}
			}
			
			for (int y = 1 ; y < maxCell1 ;y++)
			{
				for (int x = minCell2 + 1 ; x < maxCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.DownCenter;
				}
			}
			break;
		case 16:
			foreach(GameObject obj in cardMatrix)
			{
				obj.GetComponent<CardScript>().direction = CardScript.Direction.Left;
			}
			break;
		case 17:
			for (int y = 1 ; y <= minCell1 ;y++)
			{
				for (int x = 1 ; x < maxCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.Left;
				}
			}
			
			for (int y = minCell1 + 1 ;y < maxCell1 ;y ++)
			{
				for (int x = 1 ; x < maxCell2 ; x++)
				{
					cardMatrix[y,x].GetComponent<CardScript>().direction = CardScript.Direction.Right;
				}
			}
			break;
		case 18:
			foreach(GameObject obj in cardMatrix)
			{
				obj.GetComponent<CardScript>().direction = CardScript.Direction.Right;
			}
			break;
		}
	}
}
