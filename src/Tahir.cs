using UnityEngine;

public class Tahir : MonoBehaviour {

	public Animator animator;

	public Animator smash;

	//pieces
	public Piece body0;
	public Piece body1;

	int hitCount;

	// Update is called once per frame
	void Update () {
		if(smash.GetCurrentAnimatorStateInfo(0).IsName("Hit_Complete")) {
			smash.gameObject.SetActive(false);
		}
	}

	public void TakeHit() {
		hitCount++;
		// The animator shows the damage stage, Tahir_Damage_0 to Tahir_Damage_4, from the hit count.
		animator.SetInteger("damage", hitCount);
		smash.gameObject.SetActive(true);
		smash.Play("Hit");
		BreakOffRandomPiece();
	}

	/// <summary>
	/// One of the two pieces, with even odds, flies off as the other victims' pieces do.
	/// </summary>
	private void BreakOffRandomPiece() {
		int rand = Random.Range(0, 100);
		Piece piece = (Piece)Instantiate(rand < 50 ? body0 : body1, new Vector3(0, 0, -6.0f), Quaternion.identity);
		float flickX = Random.Range(0, 100) < 50 ? Random.Range(-1.0f, -0.8f) : Random.Range(0.8f, 1.0f);
		Vector2 flickDirection = Vector3.Reflect(new Vector2(-flickX, 1.0f), new Vector2(flickX, 1.1f));
		piece.gameObject.SetActive(true);
		Rigidbody2D rigidBody = piece.GetComponent<Rigidbody2D>();
		if(rigidBody!=null) {
			rigidBody.AddForce(flickDirection * 80);
		} else {
			Destroy(piece);
		}
	}

	public void Reset() {
		hitCount = 0;
		animator.SetInteger("damage", 0);
	}
}
