using UnityEngine;

/// <summary>
/// One-shot pickup: the first non-DeadZone trigger spawns one extra ball here and removes the
/// pickup.
/// </summary>
public class CloneBall : MonoBehaviour
{
    private Transform cloneWrapper;
    private bool isHit;

    void Awake()
    {
        // Needs an object tagged BallWrapper in the scene when this wakes.
        cloneWrapper = GameObject.FindGameObjectWithTag("BallWrapper").transform;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // handle if the ball falls off screen
        if (other.gameObject.CompareTag("DeadZone"))
        {
            Destroy(gameObject);
        }
        // only fire once
        else if (!isHit)
        {
            // Set before spawning, since Destroy takes effect only at the end of the frame and
            // another trigger could arrive first.
            isHit = true;

            MonoSingleton<AudioManager>.Instance.PlaySound("Clone");

            ReleaseClone();
        }   
    }

    void ReleaseClone()
    {
        // make the nodes shrink
        for (int i = 0; i < transform.childCount; i++)
        {
            // Every child must carry an Animator with an "end" bool.
            Animator animator = transform.GetChild(i).GetComponent<Animator>();
            animator.SetBool("end", true);
        }

        // spawn a new ball at this location
        GameObject newBall = Instantiate(MonoSingleton<GameController>.Instance.BallPrefab, transform.position, Quaternion.identity, cloneWrapper);
        newBall.GetComponent<Ball>().InitClone();

        // destroy this ball
        Destroy(gameObject);
    }
}
