/*
 * A ball counts itself into GameController.NumLaunchBalls on Launch and out again when it enters
 * the dead zone, where a temporary ball is destroyed and any other is stopped and moved back to
 * the start point. Init sets velocity and the temporary flag without counting.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    private Rigidbody2D rb;
    // an extra ball is destroyed when it lands
    private bool temporary;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public void Launch(Vector3 velocity)
    {
        MonoSingleton<GameController>.Instance.NumLaunchBalls++;
        rb.velocity = velocity;
    }

    public void Init(bool temporary, Vector3 velocity)
    {
        this.temporary = temporary;
        rb.velocity = velocity;
    }

    public void InitClone()
    {
        // Straight down at BallSpeed: 20 gives velocity (0, -20).
        Launch(Vector3.down * MonoSingleton<GameController>.Instance.BallSpeed);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("DeadZone"))
        {
            MonoSingleton<GameController>.Instance.NumLaunchBalls--;
            if (temporary)
            {
                Destroy(gameObject);
            }
            else
            {
                // wait at the start point for the next pull
                rb.velocity = Vector2.zero;
                transform.position = MonoSingleton<GameController>.Instance.LevelStartPoint;
            }
        }
    }
}
