/*
 * The plane victim: each TakeHit raises the animator's "damage" value, replays the smash effect
 * and breaks off one piece. The piece is chosen from the current damage animation state and a 0–99
 * roll, and glass is sized by the current score. The spawned piece is then knocked sideways with a
 * force. Piece takes over from there, counting a catch or a miss.
 */
using UnityEngine;

public class Plane : MonoBehaviour {

	public Animator animator;

	public Animator smash;
	
	//pieces
	public Piece body0;
	public Piece body1;
	public Piece glass0;
	public Piece glass1;
	public Piece glass2;
	public Piece mirror;
	public Piece tire;


	/// <summary>
	/// tireCount caps spawned tires at 4; Reset does not clear it, so the cap holds across rounds.
	/// </summary>
	int tireCount;
	int hitCount;
	// Use this for initialization
	void Start () {
		// pieces is created here, and each spawned piece that has a Rigidbody2D is added to it.
		this.pieces = new System.Collections.Generic.List<Piece>();  
	}
	
	// Update is called once per frame
	void Update () {
		// The smash effect hides itself once its animation reaches "Hit_Complete", and TakeHit
		// switches it back on.
		if(smash.GetCurrentAnimatorStateInfo(0).IsName("Hit_Complete")) {
			smash.gameObject.SetActive(false);
		}

		// z is held at -6 every frame, the same depth as spawned pieces.
		smash.transform.position = new Vector3(
			smash.transform.position.x,
			smash.transform.position.y,
			-6.0f
			);
	}
	
	/// <summary>
	/// Higher scores give smaller glass pieces; e.g. 2600 falls in the 2500–3499 band and returns
	/// 2.5.
	/// </summary>
	float GetScaleForScore(int score) {
		if(score<1500) {
			return 3.0f;
		} else if(score>=1500 && score<2500) {
			return 2.75f;
		} else if(score>=2500 && score<3500) {
			return 2.5f;
		} else if(score>=3500 && score<4500) {
			return 2.0f;
		} else if(score>=4500 && score<5500) {
			return 1.75f;
		} else if(score>=5500) {
			return 1.5f;
		}
		return 3.0f;
	}

	private System.Collections.Generic.List<Piece> pieces;

	public void TakeHit() {
		hitCount++;
		animator.SetInteger("damage", hitCount);
		smash.gameObject.SetActive(true);
		smash.Play("Hit");
		BreakOffRandomPiece();
	}
	private void BreakOffRandomPiece() {
		int rand = Random.Range( 0, 100);
		Piece piece = null;
		Vector3 pos = new Vector3(0, 0, -6.0f);
		int currentScore = GameController.GetInstance().score;
		float scaleForScore = GetScaleForScore(currentScore);
		// The piece pool depends on the damage state the animator is playing when this runs, which
		// follows the "damage" value set in TakeHit.
		if(animator.GetCurrentAnimatorStateInfo(0).IsName("Plane_Damage_0")||animator.GetCurrentAnimatorStateInfo(0).IsName("Plane_Damage_1")) {
			// Rolls 0–44 give glass0 (45%), 45–54 glass1 (10%) and 55–99 glass2 (45%).
			if(rand >= 0 && rand < 45) {
				piece = (Piece)Instantiate(glass0, pos, Quaternion.identity);
			} else if(rand >= 45 && rand < 55) {
				piece = (Piece)Instantiate(glass1, pos, Quaternion.identity);
			} else if(rand >= 55 && rand < 100) {
				piece = (Piece)Instantiate(glass2, pos, Quaternion.identity);
			}
			piece.transform.localScale = new Vector3(scaleForScore, scaleForScore, scaleForScore);
		} else if(animator.GetCurrentAnimatorStateInfo(0).IsName("Plane_Damage_2")) {
			if(rand >= 0 && rand < 20) {
				piece = (Piece)Instantiate(body0, pos, Quaternion.identity);
				piece.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			} else if(rand >= 20 && rand < 40) {
				piece = (Piece)Instantiate(body1, pos, Quaternion.identity);
				piece.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			} else if(rand >= 40 && rand < 65) {
				piece = (Piece)Instantiate(glass0, pos, Quaternion.identity);
				piece.transform.localScale = new Vector3(scaleForScore, scaleForScore, scaleForScore);
			} else if(rand >= 65 && rand < 75) {
				piece = (Piece)Instantiate(glass1, pos, Quaternion.identity);
				piece.transform.localScale = new Vector3(scaleForScore, scaleForScore, scaleForScore);
			} else if(rand >= 75 && rand < 100) {
				piece = (Piece)Instantiate(glass2, pos, Quaternion.identity);
				piece.transform.localScale = new Vector3(scaleForScore, scaleForScore, scaleForScore);
			}
		} else if(animator.GetCurrentAnimatorStateInfo(0).IsName("Plane_Damage_3")) {
			if(rand >= 0 && rand < 40) {
				piece = (Piece)Instantiate(body0, pos, Quaternion.identity);
				piece.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
			} else if(rand >= 40 && rand < 80) {
				piece = (Piece)Instantiate(body1, pos, Quaternion.identity);
				piece.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
			} else if(rand >= 80 && rand < 85) {
				piece = (Piece)Instantiate(mirror, pos, Quaternion.identity);
				// Below a score of 1000 the mirror keeps the prefab's own scale.
				if(currentScore>=1000 && currentScore<2000) {
					piece.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
				} else if(currentScore>=2000) {
					piece.transform.localScale = new Vector3(1f, 1f, 1f);
				}
			} else if(rand >= 85 && rand < 100) {
				// The fifth and later tire rolls spawn a body piece at scale 1 instead.
				if(tireCount < 4) {
					piece = (Piece)Instantiate(tire, pos, Quaternion.identity);
					tireCount++;
				} else {
					piece = (Piece)Instantiate(body1, pos, Quaternion.identity);
					piece.transform.localScale = new Vector3(1f, 1f, 1f);
				}
			}
		} else if(animator.GetCurrentAnimatorStateInfo(0).IsName("Plane_Damage_4")) {
			if(rand >= 0 && rand < 40) {
				piece = (Piece)Instantiate(body0, pos, Quaternion.identity);
				piece.transform.localScale = new Vector3(1f, 1f, 1f);
			} else if(rand >= 40 && rand < 80) {
				piece = (Piece)Instantiate(body1, pos, Quaternion.identity);
				piece.transform.localScale = new Vector3(1f, 1f, 1f);
			} else if(rand >= 85 && rand < 100) {
				if(tireCount < 4) {
					piece = (Piece)Instantiate(tire, pos, Quaternion.identity);
					tireCount++;
				} else {
					piece = (Piece)Instantiate(body1, pos, Quaternion.identity);
					piece.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				}
			}
		}

		if(piece == null) {
			return;
		}

		float flickMinX = -1.0f;
		float flickMaxX = 1.0f;
		// The sideways part has a size between 0.8 and 1.0 and a random sign, with even odds for
		// each side.
		float flickLeftX = Random.Range(flickMinX, -0.8f);
		float flickRightX = Random.Range(0.8f, flickMaxX);
		float flickX = 0.0f;
		float flickY = -1.0f;
		int randFlick = Random.Range(0, 100);
		if(randFlick>= 0 && randFlick < 50) {
			flickX = flickLeftX;
		} else {
			flickX = flickRightX;
		}
		int flickStrength = 80;
		// Vector3.Reflect uses the normal as given, without normalising it; e.g. flickX -0.9
		// reflects (0.9,1) off (-0.9,1.1), giving about (1.42,0.36), and the force of 80 gives
		// about (114,29).
		Vector2 flickDirection = Vector3.Reflect(new Vector2(-flickX, -flickY), new Vector2(flickX, 1.1f));
		piece.gameObject.SetActive(true);
		Rigidbody2D rigidBody = piece.GetComponent<Rigidbody2D>();
		// Only pieces with a Rigidbody2D are tracked and pushed; otherwise Destroy is called on
		// the Piece component.
		if(rigidBody!=null) {
			pieces.Add(piece); 
			rigidBody.AddForce(flickDirection * flickStrength);
		} else {
			Destroy(piece);
		}

	}

	/// <summary>
	/// Only the hit count and the animator's damage value are cleared; tireCount and the pieces
	/// list stay as they are.
	/// </summary>
	public void Reset() {
		hitCount = 0;
		animator.SetInteger("damage", 0);
	}
}
