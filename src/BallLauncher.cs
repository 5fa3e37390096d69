using System.Collections;
using UnityEngine;

/// <summary>
/// Turns a swipe that began on inputTarget into a launch, either of the level's balls or, in
/// floating mode, of new balls at the touch point.
/// </summary>
public class BallLauncher : MonoBehaviour
{
    public bool floating;
    public GameObject ballPrefab;
    public Gradient ballGradient;

    /// <summary>
    /// Only floating mode checks this cap.
    /// </summary>
    private int maxLaunched = 50;
    private int numLaunched;
    BallGuide ballGuide;
    Vector3 sd;

    MobileInput mobileInput;


    #region desktop variables
    [SerializeField] private GameObject inputTarget;
    [SerializeField] private Vector3 mousePos;
    private Vector2 mousePos2D;
    private RaycastHit2D hit;
    #endregion


    [SerializeField] private bool validStart;

    // tutorial
    [SerializeField] GameObject swipeTutorial;


    void Awake()
    {
        ballGuide = GetComponent<BallGuide>();
        mobileInput = GetComponent<MobileInput>();
    }


    void FixedUpdate()
    {
        // to avoid the swipe start on top of blocks, only register the stroke input if it started outside of the target
        if (!validStart && inputTarget != null)
        {
            if (mobileInput.hold) // touch input
            {
                mousePos = Camera.main.ScreenToWorldPoint(mobileInput.initialPosition);
                mousePos2D = new Vector2(mousePos.x, mousePos.y);
                hit = Physics2D.Raycast(mousePos2D, Vector2.zero);
                // A zero-direction raycast tests only the touch's start point, so the start is
                // valid only when it lands on inputTarget's own collider.
                validStart = hit.collider != null && inputTarget == hit.collider.gameObject;
            }
        }
        if (validStart)
        {
            // only launch if none of the balls is moving
            if (floating || (!MonoSingleton<GameController>.Instance.BallLaunched && !MonoSingleton<GameController>.Instance.IsGameOver))
            {
                PollInput();
            }
        }
    }


    void PollInput()
    {
        if (floating)
        {
            if (numLaunched >= maxLaunched)
            {
                return;
            }
        }

        sd = mobileInput.swipeDelta;

        // flip x and y
        sd.Set(-sd.x, -sd.y, sd.z);

        // some input
        if (sd != Vector3.zero)
        {
            // guard for downarows
            if (!floating && sd.y < 0.5f)
            {
                ballGuide.HideGuides();
            }
            else
            {
                ballGuide.DrawGuides(sd);
                if (mobileInput.release)
                {
                    ballGuide.HideGuides();
                    // Only the direction is kept; the speed comes from BallSpeed, or 15 in
                    // floating mode, whatever the pull length.
                    StartCoroutine(LaunchBalls(sd.normalized));
                }
            }
        }


        // you can actuallly get the coroutine to run twice. need this
        if (mobileInput.release)
        {
            // A release also clears the start when the drag was zero or pointed down, so every
            // launch needs a new valid start.
            validStart = false;
        }
    }


    IEnumerator LaunchBalls(Vector3 dir)
    {
        if (swipeTutorial != null)
        {
            swipeTutorial.SetActive(false);
        }

        // the tutorial balls are floating
        if (floating)
        {
            // move the ball towards the intended direction intended by the swipe
            Vector2 initialPos = Camera.main.ScreenToWorldPoint(mobileInput.initialPosition);
            GameObject obj = Instantiate(ballPrefab, initialPos, Quaternion.identity, transform);
            obj.AddComponent<ColourShiftOverTime>().SetGradient(ballGradient);
            obj.GetComponent<Rigidbody2D>().velocity = dir * 15;
            numLaunched++;
        }
        else
        {
            Vector3 velocity = dir * MonoSingleton<GameController>.Instance.BallSpeed;
            foreach (Ball ball in MonoSingleton<GameController>.Instance.Ballz)
            {
                ball.Launch(velocity);
                // Balls leave 0.1 s apart, so the tenth ball launches 0.9 s after the first.
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

}
