/*
 * Shows the score text and one cross per missed piece.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUD : MonoBehaviour {

	public TextMesh score;
	public List<SpriteRenderer> crosses;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetScore(int val) {
		this.score.text = val.ToString();
	}
	
	/// <summary>
	/// A count of n turns on only cross n-1 and leaves earlier ones as they are; 0 hides all;
	/// counts beyond the list are ignored.
	/// </summary>
	public void SetMisses(int val) {
		if(val == 0) {
			for(int i = 0, count = this.crosses.Count; i<count; i++) {
				SpriteRenderer sprite = this.crosses[i];
				sprite.gameObject.SetActive(false);
			}
		} else if(val>0) {
			int index = val-1;
			if(index >= 0 && index < this.crosses.Count) {
				SpriteRenderer sprite = this.crosses[index];
				if(sprite!=null) {
					sprite.gameObject.SetActive(true);
				}
			}
		}
	}
}
