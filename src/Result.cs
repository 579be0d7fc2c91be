using UnityEngine;

/// <summary>
/// The result screen: GameController fills the scores and shows it.
/// </summary>
public class Result : MonoBehaviour {

	public TextMesh scoreNow;
	public TextMesh scoreBest;

	public bool IsShowing() {
		return gameObject.activeSelf;
	}

	public void Dismiss() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The play-again button: an interstitial, then a new game.
	/// </summary>
	public void ShowInterstitial() {
		Ads.Interstitial.Show();
		GameController.GetInstance().RestartGame();
	}
}
