/*
 * Drives a damageable bus that breaks apart under hits. Each TakeHit raises a hit counter, passes
 * it to the animator's damage parameter, replays a smash effect and throws off one random piece.
 * Which pieces can come off depends on the damage state the animator is playing, glass shrinks as
 * the game score grows, and each piece is kicked upward to the left or right. Update hides the
 * smash effect once its animation completes, and Reset returns the bus to damage 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bus : MonoBehaviour
{
    public Animator animator;
    public Animator smash;

    public Piece body0;
    public Piece body1;

    public Piece glass0;
    public Piece glass1;
    public Piece glass2;

    public Piece mirror;
    public Piece tire;
    /// <summary>
    /// Collects launched pieces that have a Rigidbody2D. It is created in Start, so TakeHit must
    /// not run before Start.
    /// </summary>
    private List<Piece> pieces;

    /// <summary>
    /// Counts tires spawned so far; once it reaches 4, rolls that would give a tire give a body
    /// piece instead.
    /// </summary>
    private int tireCount = 0;

    private int hitCount = 0;

    private void Start()
    {
        pieces = new List<Piece>();
    }

    private void Update()
    {
        if (smash.GetCurrentAnimatorStateInfo(0).IsName("Hit_Complete"))
        {
            smash.gameObject.SetActive(false);
        }

        // Pins the smash effect to z = -6 every frame, the same depth used for spawned pieces.
        smash.transform.position = new Vector3(smash.transform.position.x, smash.transform.position.y, -6f);
    }

    /// <summary>
    /// Maps the score to a uniform scale in bands 1000 points wide starting at 1500. For example,
    /// 3000 falls in 2500 to 3499 and gives 2.5, and 6000 gives 1.5.
    /// </summary>
    private float GetScaleForScore(int score)
    {
        if (score < 1500)
        {
            return 3f;
        }
        else if (score >= 1500 && score < 2500)
        {
            return 2.75f;
        }
        else if (score >= 2500 && score < 3500)
        {
            return 2.5f;
        }
        else if (score >= 3500 && score < 4500)
        {
            return 2f;
        }
        else if (score >= 4500 && score < 5500)
        {
            return 1.75f;
        }
        else if (score >= 5500)
        {
            return 1.5f;
        }

        return 3f;
    }

    public void TakeHit()
    {
        hitCount++;

        // The animator reads this integer to change damage state. BreakOffRandomPiece then checks
        // the current state, which may still be the earlier one until the animator evaluates the
        // change.
        animator.SetInteger("damage", hitCount);

        smash.gameObject.SetActive(true);
        smash.Play("Hit");

        BreakOffRandomPiece();
    }

    private void BreakOffRandomPiece()
    {
        // The integer overload excludes the upper bound, so the roll is 0 to 99 and each range
        // below is a percent chance. For example, in Bus_Damage_2, a roll of 40 to 64 gives
        // glass0, a 25% chance.
        int pieceChoice = Random.Range(0, 100);

        Piece piece = null;

        Vector3 pieceSpawn = new Vector3(0f, 0f, -6f);

        int score = GameController.GetInstance().score;

        float pieceScale = GetScaleForScore(score);

        // The first two states only drop glass: 45% glass0, 10% glass1 and 45% glass2, all sized
        // by the score.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Bus_Damage_0") || animator.GetCurrentAnimatorStateInfo(0).IsName("Bus_Damage_1"))
        {
            if (pieceChoice >= 0 && pieceChoice < 45)
            {
                piece = (Piece)Instantiate(glass0, pieceSpawn, Quaternion.identity);
            }
            else if (pieceChoice >= 45 && pieceChoice < 55)
            {
                piece = (Piece)Instantiate(glass1, pieceSpawn, Quaternion.identity);
            }
            else if (pieceChoice >= 55 && pieceChoice < 100)
            {
                piece = (Piece)Instantiate(glass2, pieceSpawn, Quaternion.identity);
            }
            piece.transform.localScale = new Vector3(pieceScale, pieceScale, pieceScale);
        }
        else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Bus_Damage_2"))
        {
            if (pieceChoice >= 0 && pieceChoice < 20)
            {
                piece = (Piece)Instantiate(body0, pieceSpawn, Quaternion.identity);
                piece.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else if (pieceChoice >= 20 && pieceChoice < 40)
            {
                piece = (Piece)Instantiate(body1, pieceSpawn, Quaternion.identity);
                piece.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else if (pieceChoice >= 40 && pieceChoice < 65)
            {
                piece = (Piece)Instantiate(glass0, pieceSpawn, Quaternion.identity);
                piece.transform.localScale = new Vector3(pieceScale, pieceScale, pieceScale);
            }
            else if (pieceChoice >= 65 && pieceChoice < 75)
            {
                piece = (Piece)Instantiate(glass1, pieceSpawn, Quaternion.identity);
                piece.transform.localScale = new Vector3(pieceScale, pieceScale, pieceScale);
            }
            else if (pieceChoice >= 75 && pieceChoice < 100)
            {
                piece = (Piece)Instantiate(glass2, pieceSpawn, Quaternion.identity);
                piece.transform.localScale = new Vector3(pieceScale, pieceScale, pieceScale);
            }
        }
        else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Bus_Damage_3"))
        {
            if (pieceChoice >= 0 && pieceChoice < 40)
            {
                piece = (Piece)Instantiate(body0, pieceSpawn, Quaternion.identity);
                piece.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
            }
            else if (pieceChoice >= 40 && pieceChoice < 80)
            {
                piece = (Piece)Instantiate(body1, pieceSpawn, Quaternion.identity);
                piece.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
            }
            else if (pieceChoice >= 80 && pieceChoice < 85)
            {
                piece = (Piece)Instantiate(mirror, pieceSpawn, Quaternion.identity);
                // Below 2000 points the mirror keeps its prefab scale.
                if (score >= 2000 && score < 4000)
                {
                    piece.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
                else if (score >= 4000)
                {
                    piece.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
                }
            }
            else if (pieceChoice >= 85 && pieceChoice < 100)
            {
                // Tires keep their prefab scale; a tire roll after four tires yields body1 at
                // scale 1 instead.
                if (tireCount < 4)
                {
                    piece = (Piece)Instantiate(tire, pieceSpawn, Quaternion.identity);
                    tireCount++;
                }
                else
                {
                    piece = (Piece)Instantiate(body1, pieceSpawn, Quaternion.identity);
                    piece.transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }
        }
        else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Bus_Damage_4"))
        {
            if (pieceChoice >= 0 && pieceChoice < 40)
            {
                piece = (Piece)Instantiate(body0, pieceSpawn, Quaternion.identity);
                piece.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else if (pieceChoice >= 40 && pieceChoice < 80)
            {
                piece = (Piece)Instantiate(body1, pieceSpawn, Quaternion.identity);
                piece.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else if (pieceChoice >= 85 && pieceChoice < 100)
            {
                if (tireCount < 4)
                {
                    piece = (Piece)Instantiate(tire, pieceSpawn, Quaternion.identity);
                    tireCount++;
                }
                else
                {
                    piece = (Piece)Instantiate(body1, pieceSpawn, Quaternion.identity);
                    piece.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }
            }
        }

        // No piece exists when the animator is in none of the listed states or the roll falls in
        // no branch, so nothing is launched.
        if (piece == null)
        {
            return;
        }

        // Both magnitudes are drawn, then a second 0 to 99 roll picks one with even odds, which
        // decides left or right.
        float negativeMiddleAngle = Random.Range(-1f, -0.8f);
        float positiveMiddleAngle = Random.Range(0.8f, 1f);

        float middleAngle = 0f;

        int angleType = Random.Range(0, 100);

        if (angleType >= 0 && angleType < 50)
        {
            middleAngle = negativeMiddleAngle;
        }
        else
        {
            middleAngle = positiveMiddleAngle;
        }

        int force = 80;

        // Reflects (-m, -1) about the unnormalized normal (m, 1.1). For m = 0.9 the dot product is
        // -1.91, giving (2.538, 3.202); for m = -0.9 it gives (-2.538, 3.202). The path therefore
        // always points up and takes its side from the sign of m, and the force of 80 makes it
        // about (203, 256).
        Vector2 flyPath = Vector3.Reflect(new Vector2(-middleAngle, -1f), new Vector2(middleAngle, 1.1f));

        piece.gameObject.SetActive(true);

        Rigidbody2D body = piece.GetComponent<Rigidbody2D>();

        // Only pieces carrying a Rigidbody2D are tracked and pushed.
        if (body != null)
        {
            pieces.Add(piece);
            body.AddForce(flyPath * force);
        }
        else
        {
            Destroy(piece);
        }
    }

    /// <summary>
    /// Clears the hit counter and sets the damage parameter back to 0, so the next TakeHit starts
    /// again from level 1.
    /// </summary>
    public void Reset()
    {
        hitCount = 0;

        animator.SetInteger("damage", 0);
    }
}
