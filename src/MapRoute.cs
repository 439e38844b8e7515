/*
 * Finds the shortest path between two cards that passes only through cells whose CardScript.enable
 * is false and bends a limited number of times. process resets the buffers and runs a depth-first
 * search from the first card. On success it leaves the path in rX and rY with rCount entries, the
 * second card last.
 */
using System;
using UnityEngine;

public class MapRoute
{
	private GameObject[,] cardArray;
	public int[] rX;
	public int[] rY;
	private int[] tX;
	private int[] tY;
	public int rCount;
	private Direction[] d;
	enum Direction
	{
		Left, Right, Up, Down,
		None
	}
	private int column;
	private int row;
	private int MAX;
	public bool havePath = false;
	private GameObject card1;
	private GameObject card2;
	public MapRoute(GameObject[,] cardMatrix)
	{
		cardArray = cardMatrix;
		column = cardMatrix.GetLength(0);
		row = cardMatrix.GetLength(1);
		MAX = column*row;
		this.rX = new int[MAX];
		this.rY = new int[MAX];
		this.tX = new int[MAX];
		this.tY = new int[MAX];
		this.d = new Direction[MAX];
	}
	
	public void process(GameObject currentCard, GameObject selectCard)
	{
		rCount = MAX;
		havePath = false;
		rX = new int[MAX];
		rY = new int[MAX];
		tX = new int[MAX];
		tY = new int[MAX];
		d = new Direction[MAX];
		card1 = currentCard;
		card2 = selectCard;
		int x = card1.GetComponent<CardScript> ().x;
		int y = card1.GetComponent<CardScript> ().y;
		this.find(x, y, 0, Direction.None);
		if (this.havePath)
		{
			this.rX[this.rCount] = card2.GetComponent<CardScript>().x;
			this.rY[this.rCount] = card2.GetComponent<CardScript>().y;
			this.rCount++;
		}
	}
	
	/// <summary>
	/// Out-of-range coordinates are caught by the indexing attempt and end this branch. Enabled
	/// cells block the walk, except the start and the target. The current cell is marked enabled
	/// while its neighbours are searched, so the path cannot revisit it, and its old flag is
	/// restored afterwards.
	/// </summary>
	private void find(int x, int y, int count, Direction direct)
	{
		bool error = false;
		try
		{
			GameObject card = cardArray[x, y];
		}
		catch (Exception)
		{
			error = true;
		}
		if (error)
		{
			return;
		}
		GameObject gp = cardArray[x, y];
		CardScript script = gp.GetComponent<CardScript>();
		if (count != 0 && script.enable && gp != this.card2)
		{
			return;
		}
		this.tX[count] = x;
		this.tY[count] = y;
		this.d[count] = direct;
		int numTurn = this.CountTurn(count);
		// CountTurn counts changes between consecutive directions, and the step from None to the
		// first real direction always counts. So at most two real bends pass: None, Left, Left, Up
		// counts 2.
		if (numTurn > 3) //set condition for >3 turn
		{
			return;
		}
		bool flag = script.enable;
		script.enable = true;
		if (gp == this.card2)
		{
			// rCount starts at MAX, so the first hit is always kept. Only tX and tY entries before
			// count are copied, and process appends the target.
			if (count < this.rCount)
			{
				this.rCount = count;
				this.havePath = true;
				for (int i = 0; i < this.rCount; i++)
				{
					this.rX[i] = this.tX[i];
					this.rY[i] = this.tY[i];
				}
			}
		}
		else
		{
			this.find(x - 1, y, count + 1, Direction.Left);
			this.find(x + 1, y, count + 1, Direction.Right);
			this.find(x, y - 1, count + 1, Direction.Down);
			this.find(x, y + 1, count + 1, Direction.Up);
		}
		script.enable = flag;
	}

	private int CountTurn(int tCount)
	{
		int num = 0;
		for (int i = 0; i <= tCount - 1; i++)
		{
			if (d[i] != d[i+1])
			{
				num++;
			}
		}
		return num;
	}
}
