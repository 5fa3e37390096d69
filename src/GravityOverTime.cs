/*
 * Frees a ball caught bouncing between walls at one height. A wall hit whose y lies within 0.1 of
 * the previous wall hit, once three or more wall hits have come in a row, gives the ball a small
 * gravity for 0.5 seconds and then sets gravity back to zero. Any non-wall collision resets the
 * streak.
 */
using System.Collections;
using UnityEngine;

public class GravityOverTime : MonoBehaviour
{
    private Rigidbody2D rb;
    [SerializeField] private float gravityScale = 0.01f;
    private float ballEpsilon = 0.1f;

    private float currY;
    private int wallHitCount;
    private float lastHitY;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }



    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Wall"))
        {
            wallHitCount++;

            if (wallHitCount > 2) // some leniency
            {
                if (Mathf.Abs(lastHitY - transform.position.y) < ballEpsilon) // hit the same heigh
                {
                    rb.gravityScale = gravityScale;
                    StartCoroutine(DisableGravity());
                    wallHitCount = 0;
                }
            }

            // This is recorded after the comparison, so each hit is measured against the one
            // before it.
            lastHitY = transform.position.y;
        }
        // reset the counter 
        else
        {
            wallHitCount = 0;
        }
    }


    IEnumerator DisableGravity()
    {
        yield return new WaitForSeconds(0.5f);
        rb.gravityScale = 0;
    }

}
