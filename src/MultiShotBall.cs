/*
 * Acts as a trigger pickup that, on its first non-DeadZone contact, plays a sound and sets each
 * child Animator's "end" flag. It then spawns extra balls in the wrapper and destroys itself.
 * Touching the DeadZone destroys it with no spawn.
 */
using UnityEngine;

public class MultiShotBall : MonoBehaviour
{
    [SerializeField] private ShotType shotType;
    private Transform cloneWrapper;
    private bool isHit;

    [System.Flags]
    private enum ShotType
    {
        /// <summary>
        /// These values are ball counts, not bit positions. Double fires left and right, and Multi
        /// fires all four directions.
        /// </summary>
        Double = 2,
        Multi = 4
    };


    Vector3[] directions = new Vector3[] { Vector3.left, Vector3.right, Vector3.up, Vector3.down };


    void Awake()
    {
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
        else if(!isHit) 
        {
            isHit = true;

            MonoSingleton<AudioManager>.Instance.PlaySound("Clone");

            FireMultiBalls();
        }
    }



    void FireMultiBalls()
    {
        // make the nodes shrink
        for (int i = 0; i < transform.childCount; i++)
        {
            Animator animator = transform.GetChild(i).GetComponent<Animator>();
            animator.SetBool("end", true);
        }
        // The numeric value of shotType both counts the spawns and indexes directions, so it must
        // stay within the four entries there.
        for (int i = 0; i < (int)shotType; i++)
        {
            // spawn a new ball at this location
            GameObject newBall = Instantiate(MonoSingleton<GameController>.Instance.BallPrefab, transform.position, Quaternion.identity, cloneWrapper);
            // Each direction is rotated by this object's rotation and scaled by the controller's
            // ball speed.
            newBall.GetComponent<Ball>().Init(true, transform.rotation * directions[i] * MonoSingleton<GameController>.Instance.BallSpeed);
            // The launch count goes up once for each spawned ball.
            MonoSingleton<GameController>.Instance.NumLaunchBalls++;
        }

        // destroy this ball
        Destroy(gameObject);
    }

}
