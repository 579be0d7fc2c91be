/*
 * Runs the menu screen: it shows the victim stored under "selectedVictim", and each tap on it
 * cycles to the next victim and saves that choice for GameController to read. On start it
 * activates Google Play Games and signs the user in on Android, which the leaderboard and
 * achievement buttons and the in-game reports need.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using System;

public class MenuController : MonoBehaviour {


	//Static
	private static MenuController s_instance;

	//Public Vars
	public FadeToBlack fade;
	public TextMesh tapToChangeMessage;

	public SpriteRenderer optionCar;
	public SpriteRenderer optionBus;
	public SpriteRenderer optionPlane;
	public SpriteRenderer optionTahir;
	
	//Private Vars
	private int curr;
	private string currentlySelectedVictim;
	public static MenuController GetInstance() {
		return s_instance;
	}
	
	
	void Awake() {
		// Each new instance replaces the registered one, unlike GameController.
		s_instance = this;
	}
	
	// Use this for initialization
	void Start () {
		InitializeScreen();
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
		// Activate the Google Play Games platform
		GooglePlayGames.PlayGamesPlatform.Activate();

		// Activate runs first so that the Social calls in LoginToGooglePlay go through Play Games.
		LoginToGooglePlay();
	}

	void InitializeScreen() {
		curr = 0;
		this.optionCar.gameObject.SetActive(false);
		this.optionBus.gameObject.SetActive(false);
		this.optionPlane.gameObject.SetActive(false);
		this.optionTahir.gameObject.SetActive(false);

		currentlySelectedVictim = PlayerPrefs.GetString("selectedVictim");
		if(currentlySelectedVictim.Equals("car")) {
			this.optionCar.gameObject.SetActive(true);
		} else if(currentlySelectedVictim.Equals("bus")) {
			this.optionBus.gameObject.SetActive(true);
		} else if(currentlySelectedVictim.Equals("plane")) {
			this.optionPlane.gameObject.SetActive(true);
		} else if(currentlySelectedVictim.Equals("tahir")) {
			this.optionTahir.gameObject.SetActive(true);
		} else {
			// An empty or unknown stored value shows car; the default is not written to
			// PlayerPrefs until the player taps.
			this.optionCar.gameObject.SetActive(true);
			currentlySelectedVictim = "car";
		}
	}

	public void CycleOptions() {
		if(this.tapToChangeMessage.gameObject.activeSelf) {
			this.tapToChangeMessage.gameObject.SetActive(false);
		}
		this.optionCar.gameObject.SetActive(false);
		this.optionBus.gameObject.SetActive(false);
		this.optionPlane.gameObject.SetActive(false);
		this.optionTahir.gameObject.SetActive(false);
		curr++;
		// curr modulo 4 cycles car, bus, plane, tahir, and each choice is written straight to
		// PlayerPrefs.
		if(curr%4 == 0) {
			this.optionCar.gameObject.SetActive(true);
			currentlySelectedVictim = "car";
			PlayerPrefs.SetString("selectedVictim", "car");
		} else if(curr%4 == 1) {
			this.optionBus.gameObject.SetActive(true);
			currentlySelectedVictim = "bus";
			PlayerPrefs.SetString("selectedVictim", "bus");
		} else if(curr%4 == 2) {
			this.optionPlane.gameObject.SetActive(true);
			currentlySelectedVictim = "plane";
			PlayerPrefs.SetString("selectedVictim", "plane");
		} else if(curr%4 == 3) {
			this.optionTahir.gameObject.SetActive(true);
			currentlySelectedVictim = "tahir";
			PlayerPrefs.SetString("selectedVictim", "tahir");
		}
	}

	// The object is the tap area over the victim choice.
	void OnMouseDown() {
		CycleOptions();
	}

	void LoginToGooglePlay () {
		if (Application.platform == RuntimePlatform.Android && !Social.localUser.authenticated) {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
						// handle success or failure
						Debug.Log ("User Authenticated");
				} else {
						Debug.Log ("User Authentication Failed");
				}
			});
		}
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// On other platforms, or before sign-in, this does nothing and shows no message.
	/// </summary>
	public void ShowLeaderboard() {
		if (Application.platform == RuntimePlatform.Android && Social.localUser.authenticated) {
				Social.ShowLeaderboardUI ();
		}
	}

	public void ShowAchievements() {
		if (Application.platform == RuntimePlatform.Android && Social.localUser.authenticated) {
			Social.ShowAchievementsUI();
		}
	}

}
