/*
 * Runs one round of the game: it holds the score, the count of missed pieces and the selected
 * victim. Gullu's hits reach the victim through HitVictim and AddScore, and falling pieces report
 * through AddMissedPiece. The fifth miss shows the result panel, and RestartGame resets
 * everything. PlayerPrefs supplies the best score, the victim chosen in the menu and the tutorial
 * flag. New best scores also go to the leaderboard and achievements on Android.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using System;

public class GameController : MonoBehaviour {


	//Static
	private static GameController s_instance;

	//Public Vars
	public int score;
	public int missedPieces;
	public int playCount;

	public Gullu character;
	public Car car;
	public Bus bus;
	public Plane plane;
	public Tahir tahir;

	public HUD hud;
	public Result result;
	public Tutorial tutorial;
	public FadeToBlack fadeToBlack;

	public string victim;

	[HideInInspector] public bool tutorialActive;

	public static GameController GetInstance() {
		return s_instance;
	}


	/// <summary>
	/// The first instance to wake stays registered, and any later instance leaves s_instance
	/// unchanged.
	/// </summary>
	void Awake() {
		if(s_instance != null) {
			//Already have an instance
			return;
		}

		s_instance = this;
    }

	// Use this for initialization
	void Start () {
		// PlayerPrefs.GetString returns an empty string for a missing key, so a first run with no
		// menu choice falls back to "car".
		victim = PlayerPrefs.GetString("selectedVictim");
		if(victim.Equals(string.Empty)) {
			victim = "car";
		}

		tutorialActive = false;
		this.playCount = 0;
		this.score = 0;
		this.missedPieces = 0;
		hud.SetScore(this.score);

		CheckAndShowTutorial();
		ShowVictim();
	}

	/// <summary>
	/// Only the matching victim object is switched on; a name that matches none of these leaves
	/// every victim inactive.
	/// </summary>
	void ShowVictim() {
		if(victim.Equals("car")) {
			car.gameObject.SetActive(true);
		} else if(victim.Equals("bus")) {
			bus.gameObject.SetActive(true);
		} else if(victim.Equals("plane")) {
			plane.gameObject.SetActive(true);
		} else if(victim.Equals("tahir")) {
			tahir.gameObject.SetActive(true);
		}
	}
	
	void OnEnable () {
	}

	void Update() {
	}


	void CheckAndShowTutorial() {
		// Only the exact string "true" counts as seen; a missing key returns an empty string and
		// shows the tutorial.
		string isTutorialSeenString = PlayerPrefs.GetString("tutorialSeen_v1.1");
		if(isTutorialSeenString != null && isTutorialSeenString.Equals("true")) {
			HideTutorial();
		} else {
			ShowTutorial();
		}
	}

	public void HitVictim() {
		if(this.victim.Equals("car")) {
			car.TakeHit();
		} else if(this.victim.Equals("bus")) {
			bus.TakeHit();
		} else if(this.victim.Equals("tahir")) {
			tahir.TakeHit();
		} else if(this.victim.Equals("plane")) {
			plane.TakeHit();
		}
	}

	/// <summary>
	/// The stored best is overwritten only when this round beats it, and only then are the
	/// leaderboard and achievements contacted; e.g. a stored 500 and a new score of 500 write
	/// nothing.
	/// </summary>
	public void AddScore(int val) {
		this.score+=val;
		//store score
		int prev = PlayerPrefs.GetInt("score");
		if(prev<this.score) {
			PlayerPrefs.SetInt("score", this.score);
			ReportScoreToLeaderboard();
			CheckForAchievement();
		}
		hud.SetScore(this.score);
	}

	public void AddMissedPiece(int val) {
		this.missedPieces+=val;
		hud.SetMisses(this.missedPieces);
		// An exact match means the result panel opens once, when the count reaches 5; further
		// misses raise the count without reopening it.
		if(this.missedPieces == 5) {
			this.ShowResult();
		}
	}

	public void ShowTutorial() {
		if(!tutorialActive) {
			this.tutorial.gameObject.SetActive(true);
			tutorialActive = true;
		}
	}

	public void HideTutorial() {
		if(tutorialActive) {
			this.tutorial.gameObject.SetActive(false);
			tutorialActive = false;
		}
	}

	private void ShowResult() {
		this.playCount++;
		AudioManager.GetInstance().PlaySound("gulluOye");
		this.result.scoreNow.text = this.score.ToString();
		// AddScore already stores each new best, so this maximum mostly guards the case where the
		// stored value lags behind.
		int highscore = PlayerPrefs.GetInt("score");
		if(highscore < score) {
			highscore = score;
		}
		this.result.scoreBest.text = "Best: " + highscore.ToString();
		this.result.gameObject.SetActive(true);
	}

	private void HideResult() {
	}

	/// <summary>
	/// Setting misses to 0 makes the HUD hide every cross; playCount is left to keep counting
	/// rounds.
	/// </summary>
	public void ResetGame() {
		this.score = 0;
		this.missedPieces = 0;
		hud.SetScore(this.score);
		hud.SetMisses(this.missedPieces);
		if (this.victim.Equals ("car")) {
			this.car.Reset ();
		} else if (this.victim.Equals ("bus")) {
			this.bus.Reset ();
		} else if (this.victim.Equals ("tahir")) {
			this.tahir.Reset ();
		} else if (this.victim.Equals ("plane")) {
			this.plane.Reset ();
		}
	}

	public void RestartGame() {
		this.ResetGame();
		result.Dismiss();
	}

	/// <summary>
	/// Reporting happens only on Android with a signed-in user; the callback just logs the outcome.
	/// </summary>
	void ReportScoreToLeaderboard () {
		if (Application.platform == RuntimePlatform.Android && Social.localUser.authenticated) {
				Social.ReportScore(score, "LEADERBOARD_ID",(bool success)=>{ if(success) {
					Debug.Log("Reported Score of " + this.score + " to Leaderboard");
				} else {
					Debug.Log("Score reporting failed");
				}
			});
		}
	}

	/// <summary>
	/// Only the tier containing the current score is reported on each call; e.g. 6500 reports
	/// ACHIEVEMENT_ID_2 and nothing else.
	/// </summary>
	void CheckForAchievement() {
		if(score>=3000 && score<6000) {
			UnlockAchievement("ACHIEVEMENT_ID_1");
		} else if(score>=6000 && score<9000) {
			UnlockAchievement("ACHIEVEMENT_ID_2");
		} else if(score>=9000 && score<12000) {
			UnlockAchievement("ACHIEVEMENT_ID_3");
		} else if(score>=12000 && score<15000) {
			UnlockAchievement("ACHIEVEMENT_ID_4");
		} else if(score>=15000) {
			UnlockAchievement("ACHIEVEMENT_ID_5");
		}
	}

	void UnlockAchievement (string achievementID) {
		if (Application.platform == RuntimePlatform.Android && Social.localUser.authenticated) {
				// A progress of 100 marks the achievement complete; the callback logs the same
				// message whether or not it succeeded.
				Social.ReportProgress (achievementID, 100.0f, (bool success) => {
					Debug.Log("Unlocked Achievement");
				});
		}
	}



	/// <summary>
	/// Activating the fader starts its fade-in, and the fader then loads its fadeToLevel scene.
	/// </summary>
	public void GotoMenu() {
		fadeToBlack.gameObject.SetActive(true);
	}

}
