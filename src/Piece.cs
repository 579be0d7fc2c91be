/*
 * Governs one broken-off fragment. A tap catches it, adds 100 points, then grows it until it
 * passes a size limit chosen from its object name and destroys it. Its first collision counts one
 * miss, and after half a second it shrinks every frame until it is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Piece : MonoBehaviour {

	private bool hasCollided;
	private bool freeToDestroy;
	private bool hasBeenCaught;
	// Use this for initialization
	void Start () {
		hasCollided = false;
		hasBeenCaught = false;
		freeToDestroy = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(hasBeenCaught) {
			// Growth is 5% per frame; a "Tire" piece at scale 1 passes 1.5 on the ninth frame
			// (1.05^9 ≈ 1.55).
			gameObject.transform.localScale = new Vector3(1.05f*transform.localScale.x , 1.05f*transform.localScale.y , 1.05f*transform.localScale.z);
			// Matching is by substring of the object name, so names are checked in this order and
			// anything unmatched gets the 4.5 limit.
			if(gameObject.name.Contains("Tire")) {
				if(gameObject.transform.localScale.x>1.5f) {
					Destroy(gameObject);
				}
			} else if(gameObject.name.Contains("Tahir")) {
				if(gameObject.transform.localScale.x>1.25f) {
					Destroy(gameObject);
				}
			} else if(gameObject.name.Contains("Plane")) {
				if(gameObject.transform.localScale.x>2.0f) {
					Destroy(gameObject);
				}
			} else if(gameObject.name.Contains("Bus")) {
				if(gameObject.transform.localScale.x>2.5f) {
					Destroy(gameObject);
				}
			} else {
				if(gameObject.transform.localScale.x>4.5f) {
					Destroy(gameObject);
				}
			}
		}

		if(hasCollided && freeToDestroy) {
			// Shrinking by 5% per frame takes scale 1 below 0.3 on the 24th frame (0.95^24 ≈
			// 0.29).
			gameObject.transform.localScale = new Vector3(0.95f*transform.localScale.x , 0.95f*transform.localScale.y , 0.95f*transform.localScale.z);
			if(gameObject.transform.localScale.x<0.3f) {
				Destroy(gameObject);
			}
		}
	}

	public void Caught() {
		GameController.GetInstance().AddScore(100);
		hasBeenCaught = true;
		AudioManager.GetInstance().PlaySound("collect");
	}

	void OnMouseDown() {
		Caught();
	}

	void OnCollisionEnter2D(Collision2D collision) {
		// Only the first collision counts, so a piece that bounces adds one miss at most.
		if(hasCollided) {
			return;
		}
		hasCollided = true;
		GameController.GetInstance().AddMissedPiece(1);
		AudioManager.GetInstance().PlaySound("drop");
		StartCoroutine(CR_RollAndDie());		
	}

	IEnumerator CR_RollAndDie() {
		yield return new WaitForSeconds(0.5f);
		freeToDestroy = true;
	}
}
