/*
 * Slides a single board tile on its own: each frame an enabled card with a direction set tries to
 * step one cell that way, but only into a cell whose card is disabled. A step swaps the two cards'
 * world positions, their x and y and their slots in cardMatrix, the array shared with the game
 * controller, so later path checks see the new layout. Repeating this each frame moves a card
 * along until it is blocked.
 */
using UnityEngine;

public class CardScript : MonoBehaviour {
	public enum Direction{
		Left,
		Right,
		Up,
		Down,
		None,
		LeftCenter,
		RightCenter,
		UpCenter,
		DownCenter
	}
	
	public int x;
	public int y;
	public int value;
	public bool enable;
	public Direction direction = Direction.None;
	public GameObject particles;
	public GameObject[,] cardMatrix;
	public SpriteRenderer imageAnimal;
	private bool cooldown = true;
	private float cooldownTime = 0.05f;

	// Use this for initialization
	void Start () {
		// Holds the controller's array itself, so swaps made here change the board the controller
		// reads.
		cardMatrix = MainScene.Instance.gameController.cardMatrix;
	}

	void Update () {
			if (enable && cooldown) {
				switch (direction) {
				case Direction.None:
					break;
				case Direction.Left:
					DoLeft ();
					break;
				case Direction.Right:
					DoRight ();
					break;
				case Direction.Up:
					DoUp ();
					break;
				case Direction.Down:
					DoDown ();
					break;
				case Direction.LeftCenter:
					DoLeftCenter ();
					break;
				case Direction.RightCenter:
					DoRightCenter ();
					break;
				case Direction.UpCenter:
					DoUpCenter ();
					break;
				case Direction.DownCenter:
					DoDownCenter ();
					break;
				}
			}
	}

	void OnMouseDown(){
		if (MainScene.Instance.gameController.gameWin == false && MainScene.Instance.gameController.paused == false) {
			TCore.SoundManager.SoundTapAnimal();
		}
	}

	void Doparticles(){
		TCore.SoundManager.SoundHint();
		Instantiate (particles, transform.position, Quaternion.identity);

	}

	void DoLeft () {
		// x > 1 keeps the destination at column 1 or above, out of the border column 0.
		if (x > 1) {
			CardScript cardDes = cardMatrix [x - 1, y].GetComponent<CardScript> ();
			if (cardDes.enable == false) {
				switchCard (this, cardDes);
			}
		}
	}

	void DoRight () {
		// With width 8 (six playable columns) x must be below 6, so the destination is at most
		// column 6.
		if (x < cardMatrix.GetLength (0) - 2) {
			CardScript cardDes = cardMatrix [x + 1, y].GetComponent<CardScript> ();
			if (cardDes.enable == false) {
				switchCard (this, cardDes);
			}
		}
	}

	void DoLeftCenter () {
		if (x > 1) {
			CardScript cardDes = cardMatrix [x - 1, y].GetComponent<CardScript> ();
			// Width 10 gives centre 4, so a card sliding left from the right of it halts at x = 5.
			int centre = (cardMatrix.GetLength (0) - 1) / 2;
			if (cardDes.enable == false && cardDes.x != centre) {
				switchCard (this, cardDes);
			}
		}
	}

	void DoRightCenter () {
		if (x < cardMatrix.GetLength (0) - 2) {
			CardScript cardDes = cardMatrix [x + 1, y].GetComponent<CardScript> ();
			int centre = (cardMatrix.GetLength (0) - 1) / 2;
			// With centre 4 a card sliding right from below it halts at x = 4, so neither side
			// crosses the middle.
			if (cardDes.enable == false && cardDes.x != centre + 1) {
				switchCard (this, cardDes);
			}
		}
	}

	void DoUp () {
		if (y < cardMatrix.GetLength (1) - 2) {
			CardScript cardDes = cardMatrix [x, y + 1].GetComponent<CardScript> ();
			if (cardDes.enable == false) {
				switchCard (this, cardDes);
			}
		}
	}

	void DoDown () {
		if (y > 1) {
			CardScript cardDes = cardMatrix [x, y - 1].GetComponent<CardScript> ();
			if (cardDes.enable == false) {
				switchCard (this, cardDes);
			}
		}
	}

	void DoUpCenter () {
		if (y < cardMatrix.GetLength (1) - 2) {
			CardScript cardDes = cardMatrix [x, y + 1].GetComponent<CardScript> ();
			// A card sliding up from below row 5 halts at y = 4, since row 5 is refused.
			if (cardDes.enable == false && cardDes.y != 5) {
				switchCard (this, cardDes);
			}
		}
	}

	void DoDownCenter () {
		if (y > 1) {
			CardScript cardDes = cardMatrix [x, y - 1].GetComponent<CardScript> ();
			// A card sliding down from above row 4 halts at y = 5, since row 4 is refused.
			if (cardDes.enable == false && cardDes.y != 4) {
				switchCard (this, cardDes);
			}
		}
	}

	void switchCard (CardScript card, CardScript cardDes) {
		GameObject thisCard = cardMatrix [card.x, card.y];
		GameObject desCard = cardMatrix [cardDes.x, cardDes.y];

		int tempX = card.x;
		int tempY = card.y;
		int tempDesX = cardDes.x;
		int tempDesY = cardDes.y;

		Vector3 tempVector = thisCard.transform.position;
		thisCard.transform.position = desCard.transform.position;
		desCard.transform.position = tempVector;

		thisCard.GetComponent<CardScript> ().x = tempDesX;
		thisCard.GetComponent<CardScript> ().y = tempDesY;
		desCard.GetComponent<CardScript> ().x = tempX;
		desCard.GetComponent<CardScript> ().y = tempY;

		// Slots are swapped last so each index again matches the x and y stored in the card it
		// holds.
		cardMatrix [tempX, tempY] = desCard;
		cardMatrix [tempDesX, tempDesY] = thisCard;
	}
}
