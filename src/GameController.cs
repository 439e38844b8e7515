/*
 * Runs one round of a pair-matching board: it builds a grid of cards ringed by hidden, disabled
 * cards, fills it from a shuffled pool of value pairs and turns taps into selections. When two
 * selected cards share a value and MapRoute finds a route between them, the route is drawn, score
 * and time are awarded and both cards are hidden. After the board is built and after each match,
 * StartValidate reshuffles the remaining values until some pair has a route. A coroutine drains
 * the timer each tenth of a second and ends the round in a loss when it runs out.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
	//all animal
	private Sprite[] AllSprites;
	public GameObject particles;
	//prefab
	public GameObject card_prefab;
	/// <summary>
	/// Indexed [column, row]; the first and last index on each axis hold border cards, and a
	/// disabled card marks an empty cell.
	/// </summary>
	public GameObject[,] cardMatrix;
	/// <summary>
	/// currentCard is the first selection and selectCard the latest tap; a pair is judged only when
	/// both are set and differ.
	/// </summary>
	private GameObject currentCard;
	private GameObject selectCard;
	
	//hint card
	private GameObject cardHint1;
	private GameObject cardHint2;
	
	private DeviceOrientation currentOrientation;
	//size of map
	public int cardRow;
	public int cardColumn;
	/// <summary>
	/// Cards still in play: starts at cardRow * cardColumn, drops by 2 per match, and zero means a
	/// win.
	/// </summary>
	private int capacity;
	private ArrayList cardPool;
	//visual select
	public GameObject sSelectItem;
	private Transform[] LineArray;
	/// <summary>
	/// True while the board is in play; input, ResetMap and DoFindCard all require it.
	/// </summary>
	private bool gameToggle;
	public bool paused;
	/// <summary>
	/// Also set on a loss, so it marks any finished round; CardScript then skips its tap sound.
	/// </summary>
	public bool gameWin;
	public GameObject score;
	//hint 
	private LevelScript levelscript;
	//time
	public float timePlayerUsed;
	public float timePlayMax;
	//object Line
	public  GameObject sLine;
	private Vector3 lineLong;
	private Vector3 linewide;

	public int numKindAnimal;
	private bool isHint;
	private Vector3 sizeAfterHint;

	//object timerBar
	public UISprite sTimerBar;
	public GameObject sTimerYellow;
	private Transform trans_timerYellow;
	private float posXtimerYellow;
	/// <summary>
	/// Cleared while a match is shown and in the timer's last three seconds, blocking new
	/// selections.
	/// </summary>
	private bool canSelect = true;
	private int tapCount;
	private int typeLoadAnimal;
	void Awake() {
		trans_timerYellow = sTimerYellow.transform;
	}

	void Start(){
		lineLong = new Vector3(0.91f, 7.36f, 0);    
		linewide = new Vector3(7.32f, 0.91f, 0);  
		sizeAfterHint = new Vector3(1.26f, 1.2f, 0);
		levelscript = MainScene.Instance.levelController;
		levelscript.prepLevel ();
		// Setting the sorting layer on the particle prefab's renderers makes every instance
		// spawned later draw on OverLayer.
		particles.transform.GetChild(0).GetComponent<Renderer>().sortingLayerName = "OverLayer";
		Transform parent = particles.transform.GetChild(0);
		foreach (Transform child in parent)
		{
			child.GetComponent<Renderer>().sortingLayerName = "OverLayer";
		}

		// One border cell on each side: 6 columns and 4 rows give an 8 x 6 array.
		cardMatrix = new GameObject[cardColumn + 2, cardRow + 2];
		currentOrientation = Input.deviceOrientation;
		capacity = cardRow * cardColumn;
		AllSprites = Resources.LoadAll<Sprite> ("pikachu_image");
		genCardPool (capacity);
		DoStartLevel ();
		StartTimePlayer ();
	}

	IEnumerator DownloadFileTXT() {
		WWW www = new WWW("http://content.example/pikachu.txt");
		yield return www;
		typeLoadAnimal = int.Parse(www.data);
		Debug.LogError(typeLoadAnimal);
		if (typeLoadAnimal == 1) {
			CacheGame.SetTypeLoadAnimal(1);
		}
		else if(typeLoadAnimal == 2){
			CacheGame.SetTypeLoadAnimal(2);
		}
		if (CacheGame.GetTypeLoadAnimal() == 1) {
			AllSprites = Resources.LoadAll<Sprite> ("pikachu_image_fake");
		} else if(CacheGame.GetTypeLoadAnimal() == 2){
			AllSprites = Resources.LoadAll<Sprite> ("pikachu_image");
		}
		genCardPool (capacity);
		DoStartLevel ();
		StartTimePlayer ();
	}
	void Update(){

		if ((Input.touchCount == 1 || Input.GetButton ("Fire1")) && canSelect && gameToggle && paused == false){
			Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);   
			// Only enabled colliders on active objects are hit, so border cells and removed cards
			// are ignored.
			Collider2D col = Physics2D.OverlapPoint (pos); 
			

			if (col) {				
				tapCount++;
				selectCard = col.gameObject;
				// A different second card starts the match check; a first tap or the same card
				// again only moves the selection marker.
				if (selectCard != null && currentCard != null && selectCard != currentCard) {
					StartCoroutine(process());
				} else {
					currentCard = selectCard;
					sSelectItem.GetComponent<SpriteRenderer>().enabled = true;
					sSelectItem.transform.position = currentCard.transform.position;
				}
			}
		}
	}

	void OnMouseDown(){
	}
	public void StartTimePlayer () {
		StartCoroutine ("TimePlayerController");
	}
	
	public IEnumerator TimePlayerController() {
		while (true) {
			yield return new WaitForSeconds(0.1f);
			timePlayerUsed += 0.1f;
			// Fill is the remaining fraction: with timePlayMax 60 and 15 seconds used it is 0.75.
			sTimerBar.fillAmount = (timePlayMax - timePlayerUsed) / timePlayMax;
			posXtimerYellow = trans_timerYellow.localPosition.x -  0.1f / timePlayMax * 438;
			trans_timerYellow.localPosition = new Vector3 (posXtimerYellow, 7.1f, 0);

			// Selection locks three seconds before the limit; the loss fires two seconds before it
			// unless a win already ended the loop.
			if(timePlayerUsed >= timePlayMax - 3){
				canSelect = false;
			}
			if(gameWin)
				break;
			if(timePlayerUsed >= timePlayMax - 2){
				gameWin = true;
				MainScene.Instance.popupGameLose.SetActive(true);
				break;
			}
		}
	}
	
	
	void OnApplicationPause(bool pauseStatus) {
		paused = pauseStatus;
	}

	void FixedUpdate1(){
		if (currentOrientation != Input.deviceOrientation) {
			currentOrientation = Input.deviceOrientation;
			
			switch (currentOrientation) {
			case DeviceOrientation.Portrait:
				RotateCard(0f);
				break;
			case DeviceOrientation.LandscapeLeft:
				RotateCard(-90f);
				break;
			case DeviceOrientation.LandscapeRight:
				RotateCard(90f);
				break;
			}
		}
	}
	
	private void genCard() {
		int cardAt = 0;
		for (int i = 1; i <= cardRow ; ++i) {
			for (int j = 1; j <= cardColumn; ++j) {
				// Cards sit 0.77 units apart in x and 0.79 in y: cell (3, 2) is at (2.31, 1.58).
				GameObject card = (GameObject)Instantiate(card_prefab, new Vector3((77 * j) / 100f, (79 * i) / 100f, 0), Quaternion.identity);
				// The pool holds capacity/2 pairs, so it covers every playable cell only when
				// cardRow * cardColumn is even.
				int spriteIndex = (int)cardPool[cardAt];
				card.GetComponent<CardScript>().imageAnimal.sprite = AllSprites[spriteIndex];
				card.GetComponent<SpriteRenderer>().sortingLayerName = "CardLayer";
				card.GetComponent<CardScript>().x = j;
				card.GetComponent<CardScript>().y = i;
				card.GetComponent<CardScript>().value = spriteIndex;
				card.GetComponent<CardScript>().enable = true;
				
				card.transform.parent = transform;
				cardMatrix[j, i] = card;
				cardAt++;
			}
		}
		
		// Every cell still null is border and gets a hidden, inactive, disabled card with no
		// collider.
		for (int i = 0; i <= cardRow + 1; ++i) {
			for (int j = 0; j <= cardColumn + 1; ++j) {
				if (cardMatrix[j, i] == null) {
					GameObject card = (GameObject)Instantiate(card_prefab, new Vector3((77 * j) / 100f, (79 * i) / 100f, 0), Quaternion.identity);
					
					cardMatrix[j, i] = card;
					card.SetActive(false);
					card.GetComponent<SpriteRenderer>().enabled = false;
					card.GetComponent<CardScript>().x = j;
					card.GetComponent<CardScript>().y = i;
					card.GetComponent<CardScript>().enable = false;
					card.transform.parent = transform;
					card.GetComponent<BoxCollider2D>().enabled = false;
				}
			}
		}
		
		Vector3 camPos = Vector3.Lerp (cardMatrix [1, 1].transform.position, cardMatrix [cardColumn, cardRow].transform.position, 0.5f);
		Camera.main.transform.position = new Vector3 (camPos.x, camPos.y, Camera.main.transform.position.z);
		gameObject.transform.localPosition = new Vector3(0, -0.36f, 0);
		StartCoroutine(StartValidate ());
	}
	
	private void RotateCard(float angle){
		for (int i = 1; i <= cardRow ; ++i) {
			for (int j = 1; j <= cardColumn ; ++j) {
				GameObject card = cardMatrix [j, i];
			}
		}
	}
	
	private void setCardVisible(bool visible, float time) {
		float value;
		if (visible){
			value = 1;
		}
		else{
			value = 0;
		}
		
		foreach (GameObject card in cardMatrix) {
		}
	}
    
	private void genCardPool(int capacity) {
		for (int i = 0; i < 51; ++i) {
			PlayerPrefs.DeleteKey("NumAnimal_OneType_Show" + i);
		}
		cardPool = new ArrayList();
		int Maxcopies = 1;
		int a = 0;
		// A drawn kind is accepted only while its stored count is below Maxcopies; otherwise the
		// draw repeats without advancing a.
		while (a < (capacity / 2)) {
			int value = UnityEngine.Random.Range (0, numKindAnimal);
			if (CacheGame.GetNumAnimalMax(value) < Maxcopies) {
				cardPool.Add (value);
				cardPool.Add (value);
				CacheGame.SetNumAnimalMax(value, CacheGame.GetNumAnimalMax(value)+1);
			} else {
				continue;
			}
			// After numKindAnimal - 1 pairs are placed the cap rises from 1 to 2, and only this
			// once.
			if (a == numKindAnimal-2) {
				Maxcopies++;
			}
			a++;
		}
		//xao tron
		for (int i = 0; i < cardPool.Count; ++i) {
			// The upper bound is exclusive; with 8 entries steps 0 and 1 move their own index to
			// the end, later steps a random one, keeping the count fixed.
			int random = UnityEngine.Random.Range (0, cardPool.Count - 1);
			int b = i;
			if (i >= cardPool.Count / 4f) {
				b = random;
			}
			cardPool.Add(cardPool[b]);
			cardPool.RemoveAt(b);
		}
	}

	void deselect() {
		selectCard = null;
		currentCard = null;
		sSelectItem.GetComponent<SpriteRenderer>().enabled = false;
	}
	
	IEnumerator process() {
		int value1 = currentCard.GetComponent<CardScript>().value;
		int value2 = selectCard.GetComponent<CardScript>().value;
		if (value1 == value2) {
			MapRoute map_route = new MapRoute(cardMatrix);
			map_route.process (currentCard, selectCard);
			if (map_route.havePath) {
				// An active hint is cleared on every cell by stopping animations and resetting
				// scale and colour.
				if(isHint){
					GameObject[,] array = cardMatrix;
					int lengthI = array.GetLength(0);
					int lengthJ = array.GetLength(1);
					for (int i = 0; i < lengthI; ++i) {
						for (int j = 0; j < lengthJ; ++j) {
							GameObject card = array[i, j];
							card.GetComponent<Animation>().Stop();
							card.transform.localScale = sizeAfterHint;
							card.GetComponent<SpriteRenderer>().color = Color.white;
						}
					}
					isHint = false;
				}
				canSelect = false;
				for (int i = 0; i < map_route.rCount - 1; ++i) {
					Vector3 pos1 = cardMatrix[map_route.rX[i], map_route.rY[i]].transform.position;
					Vector3 pos2 = cardMatrix[map_route.rX[i + 1], map_route.rY[i + 1]].transform.position;
					Vector3 pos = (pos1 + pos2) / 2;
					
					GameObject go = (GameObject)Instantiate(sLine, pos, Quaternion.identity);
					go.transform.parent = gameObject.transform;
					go.transform.position = pos;
					// Segments joining cells in the same column get the tall line scale, all
					// others the wide one.
					if(pos1.x == pos2.x)
					{	
						go.transform.localScale = lineLong;  	
					}
					else
					{
						go.transform.localScale = linewide;  
					}
				}
				// Score grows with route length: a route of 4 cells gives 12.
				int score = 8 + map_route.rCount;
				MainScene.Instance.numScoreLevel += score;
				MainScene.Instance.StartAddScore(score);
				yield return new WaitForSeconds(0.16f);
				TCore.SoundManager.SoundTrueAnimal();
				
				Doparticles (currentCard,selectCard);
				
				currentCard.GetComponent<CardScript>().enable = false;
				selectCard.GetComponent<CardScript>().enable = false;
				
				capacity = capacity - 2;
				
				currentCard.SetActive(false);
				selectCard.SetActive(false);
				int timeBonus;
				// Bonus is 2 seconds in the first third of the limit and 4 after; with limit 90
				// and 40 used, 36 remain.
				if(timePlayerUsed < timePlayMax / 3){
					timeBonus = 2;
				}
				else{
					timeBonus = 4;
				}
				// No bonus is given while less time has been used than the bonus, so
				// timePlayerUsed never goes negative.
				if(timePlayerUsed >= timeBonus){
					timePlayerUsed -= timeBonus;
					posXtimerYellow = trans_timerYellow.localPosition.x +  timeBonus / timePlayMax * 438;
					sTimerBar.fillAmount = (timePlayMax - timePlayerUsed) / timePlayMax;
					trans_timerYellow.localPosition = new Vector3 (posXtimerYellow, 7.1f, 0);
				}
				// Cards left trigger a new validity check; none left ends the round as a win and
				// stops play.
				if(capacity > 0){

					StartCoroutine(StartValidate ());
					canSelect = true;
				}
				//thắng game
				else {
					MainScene.Instance.popupGameWin.SetActive(true);
					gameWin = true;
					gameToggle = !gameToggle;
				}
				deselect();
				
			} else {
				currentCard = selectCard;
				selectCard = null;
				sSelectItem.GetComponent<SpriteRenderer>().enabled = true;
				sSelectItem.transform.position = currentCard.transform.position;
				
			}
		}
		else {
			currentCard = selectCard;
			selectCard = null;
			sSelectItem.GetComponent<SpriteRenderer>().enabled = true;
			sSelectItem.transform.position = currentCard.transform.position;
		}
	}
	
	void Doparticles(GameObject currentCard,GameObject selectCard) {
		if (currentCard != null && selectCard != null) {
			Instantiate (particles, currentCard.transform.position, Quaternion.identity);
			Instantiate (particles, selectCard.transform.position, Quaternion.identity);
		}
	}
	
	private IEnumerator StartValidate () {
		yield return new WaitForSeconds(0.56f);
		if (capacity > 0) {
			while (!DoValidate()) {
				// ResetMap does nothing while the game is paused, so the reshuffle waits for play.
				while (!gameToggle)
					yield return null;
				ResetMap ();
			}

		}
	}
	
	public bool DoValidate() {
		// Flattens the matrix, border included, and tries every pair of enabled equal-valued cards
		// until MapRoute finds a route.
		GameObject[] cards = new GameObject[(cardColumn + 2) * (cardRow + 2)];
		int index = 0;
		foreach (GameObject card in cardMatrix) {
			cards[index] = card;
			index++;
		}
		
		for (int i = 0; i < cards.Length - 1; ++i) {
			for (int j = i + 1; j < cards.Length; ++j) {
				// These are left on the last pair tried, which is the found pair when true is
				// returned and what DoFindCard animates.
				cardHint1 = cards[i];
				cardHint2 = cards[j];
				if (cardHint1.GetComponent<CardScript>().enable && cardHint2.GetComponent<CardScript>().enable) {
					if (cardHint1.GetComponent<CardScript>().value == cardHint2.GetComponent<CardScript>().value) {
						MapRoute map_route = new MapRoute(cardMatrix);
						map_route.process(cardHint1, cardHint2);
						if (map_route.havePath) {
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	
	public void ResetMap () {
		if (gameToggle) {
			// capacity equals the enabled cards left, so the new pool has one value for each of
			// them.
			genCardPool(capacity);
			
			int poolAt = 0;
			// Values are handed out in the array's enumeration order, skipping disabled cells.
			foreach (GameObject card in cardMatrix) {
				if (card.GetComponent<CardScript>().enable) {
					int index = (int)cardPool[poolAt];
					card.GetComponent<CardScript>().value = index;
					card.GetComponent<CardScript>().imageAnimal.sprite = AllSprites[index];
					card.GetComponent<Animation>().Stop();
					card.transform.rotation = Quaternion.identity;
					poolAt++;
				}
			}
			while (!DoValidate()) {
				ResetMap ();
			}
		}
	}

	public void DoFindCard ()
	{
		// One hint at a time, only during play; each use spends a find from CacheGame, and the
		// count display is refreshed either way.
		if (!isHint && gameToggle) {
			if(CacheGame.GetFindMax() > 0){
				isHint = true;
				CacheGame.SetFindMax(CacheGame.GetFindMax() - 1);
				MainScene.Instance.ChangeNumFind();
				
				cardHint1.GetComponent<Animation>().Play ();
				cardHint2.GetComponent<Animation>().Play ();
			}
			else{
				MainScene.Instance.ChangeNumFind();

			}
		}
	}
	
	public void DoStartLevel () {
		// genCard must run first so SetDirection receives a filled matrix.
		genCard ();
		gameToggle = true;
		levelscript.SetDirection (cardMatrix);
	}
	
	public void DoNewLevel () {
		Application.LoadLevel (Application.loadedLevel);
	}

	void DoEndGame (GameObject panel) {
		gameToggle = !gameToggle;
		setCardVisible(gameToggle, 0.3f);
		deselect ();
	}
	
	public void pauseGameToggle () {
		sSelectItem.GetComponent<SpriteRenderer>().enabled = false;
		gameToggle = !gameToggle;
		setCardVisible (gameToggle, 0.3f);
	}

	public void backToMenu () {
		Application.LoadLevel (0);
	}

	public void resetPlayScene () {
		Application.LoadLevel (Application.loadedLevel);
	}
}
