using UnityEngine;

public class Tutorial : MonoBehaviour {

	// A tap marks the tutorial seen, so later games start without it.
	void OnMouseDown() {
		PlayerPrefs.SetString("tutorialSeen_v1.1", "true");
		GameController.GetInstance().HideTutorial();
	}
}
