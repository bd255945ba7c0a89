/*
 * Runs the character selection screen. It holds the static selectedCharacter that SetCharacter
 * saves. Awake gathers one ownership check mark per slot. Start restores the saved choice, where a
 * negative value means random. Space or a horizontal swipe flips between two pages. Choosing a
 * slot shows its model and name along with either the start button or prices from CharDetails and
 * IAPmanager. Choosing random cycles the models in a coroutine until a real choice ends it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacter : MonoBehaviour {

	public static SelectCharacter manager;

	[Header ("UI elements")]
	public Transform randomButton;
	public Text pageNumber;
	public Transform selectionBox;
	public Transform characterModels;
	public GameObject startButton;
	public GameObject purchaseButtons;
	public Text characterPrice, characterGoldPrice;

	[Header ("Character Information")]
	public Text characterName;
	[Header ("Attributes")]
	public Text weaponPower;
	public Text weaponRange, lifeCount;

	public static int selectedCharacter;
	int lastSelectedCharacter;

	public List<GameObject> characterChecks;

	float swipeDistance;
	public Vector2 startPos;
	public Vector2 direction;
	public bool directionChosen;
	int currentPage;

	public GameObject btNext, btBack;

	bool isRandom;
	bool alreadyChoseRandom;

	void Awake () {

		manager = this;

		// Each child slot's first child is its check mark, and slot order matches the CharDetails
		// arrays.
		for(int i = 0; i < transform.childCount; i++) {
			characterChecks.Add(transform.GetChild (i).GetChild (0).gameObject);
		}

		// A saved choice equal to either devNumber entry is reset to the first character.
		if(PlayerPrefs.GetInt ("chosenChar") == CharDetails.devNumber[0] || PlayerPrefs.GetInt ("chosenChar") == CharDetails.devNumber[1]) {
			PlayerPrefs.SetInt ("chosenChar", 0);
		}
	}

	void Start () {

		pageNumber.text = LanguageDictionary.stringList [ "Page"] + " " + 1; 
		// The swipe threshold is 5% of screen height, for example 96 pixels on a 1920-pixel-high
		// screen.
		swipeDistance = ((5f * Screen.height) / 100f);
		selectedCharacter = PlayerPrefs.GetInt ("chosenChar");

		if(selectedCharacter >= 0) {
			SelectThis (selectedCharacter);
		} else {
			RandomChar ();
		}

		transform.GetChild (0).GetChild (0).gameObject.SetActive(true);


		for(int i = 0; i < transform.childCount; i++) {
			// A lock pref of 1 marks an owned character and turns its check mark on.
			if(PlayerPrefs.GetInt (CharDetails.charLockName[i]) == 1) {
				characterChecks[i].SetActive (true);
			}
		}
	}

	void Update () {

		if(Input.GetKeyDown(KeyCode.Space)) {
			ChangePage ();
		}

		if(Input.touchCount==1)
		{
			Touch touch = Input.GetTouch(0);

			// Touches in the bottom sixth of the screen neither start nor update a swipe.
			if(Input.GetTouch(0).position.y > Screen.height/6) {
				switch (touch.phase)
				{
				case TouchPhase.Began:
					startPos = touch.position;
					directionChosen = false;
					break;

				case TouchPhase.Moved:
					direction = touch.position - startPos;
					break;

				case TouchPhase.Ended:
					directionChosen = true;
					break;
				}
			}

			// A right swipe works only on page 1, and ChangePage then moves to page 0. A left
			// swipe works only on page 0 and moves to page 1.
			if(directionChosen) {
				if(Mathf.Abs(direction.x) > swipeDistance) {
					if(direction.x > 0 && currentPage != 0) {
						currentPage = 1;
						ChangePage ();
					} else if(direction.x < 0 && currentPage != 1) {
						currentPage = 0;
						ChangePage ();
					}
				}
			}
		}

	}

	/// <summary>
	/// Going to page 1 shifts the grid by -750 and selects character 12. Going back to page 0
	/// restores the position and switches to random.
	/// </summary>
	public void ChangePage () {
		Audio.manager.Play ("pageTurn");

		if(currentPage == 0) {
			btBack.SetActive (true);
			btNext.SetActive (false);
			pageNumber.text = LanguageDictionary.stringList [ "Page"] + " " + 2; 
			transform.localPosition = new Vector3 (0, -750, 0);
			SelectThis (12);
			currentPage = 1;
		} else {
			btBack.SetActive (false);
			btNext.SetActive (true);
			pageNumber.text = LanguageDictionary.stringList [ "Page"] + " " + 1; 
			transform.localPosition = new Vector3 (0, 0, 0);
			RandomChar ();
			currentPage = 0;
		}
	}

	public void RandomChar () {
		// -1 stands for random and is saved as is by SetCharacter, which makes Start choose random
		// again next time.
		selectedCharacter = -1;

		if (randomButton != null) {
			selectionBox.position = randomButton.position + new Vector3 (0f, .42f, 0f);
		}

		characterName.text = LanguageDictionary.GetTranslation("Random");
		Debug.Log ("Random character");

		startButton.SetActive (true);
		purchaseButtons.SetActive (false);

		// isRandom keeps a second call from restarting the cycle. The string form of StopCoroutine
		// matches the string-started coroutine.
		if(!isRandom) {
			isRandom = true;
			StopCoroutine ("RandomModel");
			StartCoroutine ("RandomModel");
		}
	}

	/// <summary>
	/// Hides the last shown model and starts at a random index from 0 to 9. Every 0.1 seconds it
	/// hides the current model, advances, wraps at charQuantity and shows the next one. Example:
	/// with 15 names, models 0 to 11 cycle. It stops once SelectThis clears isRandom, leaving
	/// lastSelectedCharacter on the last shown model.
	/// </summary>
	IEnumerator RandomModel () {
		alreadyChoseRandom = true;
		characterModels.GetChild (lastSelectedCharacter).gameObject.SetActive (false);
		int charQuantity = CharDetails.names.Length - 3;
		int randomNumber = Random.Range (0, 10);

		while(randomNumber < charQuantity && isRandom) {
			characterModels.GetChild (randomNumber).gameObject.SetActive (false);
			randomNumber++;

			if(randomNumber >= charQuantity) {
				randomNumber = 0;
			}
			characterModels.GetChild (randomNumber).gameObject.SetActive (true);
			lastSelectedCharacter = randomNumber;
			yield return new WaitForSeconds (.1f);
		}
	}

	/// <summary>
	/// Clears isRandom to end any random cycle, then swaps the shown model. Character 0 and owned
	/// characters get the start button. Any other character gets purchase buttons priced from
	/// CharDetails and IAPmanager, with promo prices and product id replacing the normal ones when
	/// a promo applies.
	/// </summary>
	public void SelectThis (int characterNumber) {
		isRandom = false;
		string lockName = CharDetails.charLockName[characterNumber];
		int isLocked = PlayerPrefs.GetInt (lockName);
		selectedCharacter = characterNumber;
		characterModels.GetChild (lastSelectedCharacter).gameObject.SetActive (false);
		characterModels.GetChild (selectedCharacter).gameObject.SetActive(true);

		lastSelectedCharacter = selectedCharacter;
		selectionBox.position = transform.GetChild (characterNumber).position + new Vector3 (0f, .42f, 0f);
		characterName.text = LanguageDictionary.GetTranslation (CharDetails.names [characterNumber]);
		Debug.Log ("Selected character: " + (characterNumber + 1) + " " + CharDetails.names [characterNumber]);

		if(characterNumber != 0 && isLocked == 0) { 
			startButton.SetActive (false);
			purchaseButtons.SetActive (true);
			string price = IAPmanager.CharacterPrice (characterNumber);
			int goldPrice = CharDetails.characterPrices [selectedCharacter];
			string productString = IAPmanager.characters [characterNumber];
		
			if(IAPmanager.isCharacterPromo (selectedCharacter)) {
				goldPrice = CharDetails.promoPrice;
				price = IAPmanager.PromoCharacterPrice (characterNumber);
				productString = IAPmanager.promo + IAPmanager.characters [characterNumber];
			}

			characterGoldPrice.text = "$" + goldPrice;
			// The purchase button buys whatever product id is stored here, so it follows the
			// latest selection.
			IAPmanager.characterToPurchase = productString;
			characterPrice.text = price;
		} else {
			startButton.SetActive (true);
			purchaseButtons.SetActive (false);
		}
				

	}

	void Attack () {
		// Plays the selected model's attack animation with a pistol sound.
		characterModels.GetChild (selectedCharacter).GetChild(0).GetComponent<Animator> ().SetTrigger ("attack");
		Audio.manager.Play ("pistol01");
	}
	

}
