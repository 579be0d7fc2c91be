using UnityEngine;

/// <summary>
/// Empty behaviour; it only tags the ground object.
/// </summary>
public class Ground : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
