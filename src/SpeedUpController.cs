/*
 * Shows a speed-up button once the ball has been in play longer than a delay, and cycles
 * Time.timeScale through 1, 1.5 and 2.25 with a matching sprite for each step. A sticky setting,
 * saved in PlayerPrefs, keeps the chosen speed across ResetTimescale calls, but NewGameReset
 * ignores it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SpeedUpController : MonoBehaviour
{

    [SerializeField]
    private GameObject speedUpButton;
    [SerializeField]
    private Sprite[] speedUpSprites;
    [SerializeField]
    private float timeBeforeSpeedUpAllowed = 10;

    private bool timerStarted;
    private float timeLevelStarted;
    private int currSpeedUpSpriteIndex;
    private float currTimescale = 1f;
    [SerializeField]
    private Toggle stickySpeedToggle;
    private bool stickySpeed;


    private void Awake()
    {
        // Restores the saved sticky setting into both the field and the toggle, so the two agree
        // at start.
        if (PlayerPrefs.GetInt("StickySpeed", 0) == 0)
        {
            stickySpeed = false;
            stickySpeedToggle.isOn = false;
        }
        else
        {
            stickySpeed = true;
            stickySpeedToggle.isOn = true;
        }
    }

    private void Update()
    {
        // The first frame with the ball launched records the start time, and later frames check
        // whether the delay has passed.
        if (GameController.Instance.BallLaunched && !timerStarted)
        {
            timeLevelStarted = Time.time;
            timerStarted = true;
        }
        else if (GameController.Instance.BallLaunched && timerStarted)
        {
            PollTime();
        }
    }

    private void PollTime()
    {
        if (Time.time - timeLevelStarted > timeBeforeSpeedUpAllowed)
        {
            speedUpButton.SetActive(true);
        }
    }


    //Set time scale
    public void IncreaseTimescale()
    {
        // Index 2 is the fastest step (1 × 1.5 × 1.5 = 2.25), so the next press wraps back to 1
        // and sprite 0; speedUpSprites needs at least three entries.
        if (currSpeedUpSpriteIndex == 2)
        {
            Time.timeScale = currTimescale = 1f;
            currSpeedUpSpriteIndex = 0;
        }
        else
        {
            Time.timeScale = currTimescale = currTimescale * 1.5f;
            currSpeedUpSpriteIndex++;
        }
        speedUpButton.GetComponent<Image>().sprite = speedUpSprites[currSpeedUpSpriteIndex];

    }

    public void ResetTimescale(bool resetTimer = true)
    {
        if (!stickySpeed)
        {

            Time.timeScale = currTimescale = 1f;
            currSpeedUpSpriteIndex = 0;
            speedUpButton.GetComponent<Image>().sprite = speedUpSprites[currSpeedUpSpriteIndex];
            speedUpButton.SetActive(false);

            // Passing false keeps the recorded start time, so polling can show the button again
            // without waiting through the delay.
            if (resetTimer) { timerStarted = false; }
        }
    }

    public void NewGameReset()
    {
        Time.timeScale = currTimescale = 1f;
        currSpeedUpSpriteIndex = 0;
        speedUpButton.GetComponent<Image>().sprite = speedUpSprites[currSpeedUpSpriteIndex];
        speedUpButton.SetActive(false);
        timerStarted = false;
    }

    public void StickySpeed(bool value)
    {
        if (value)
        {
            PlayerPrefs.SetInt("StickySpeed", 1);
            stickySpeed = true;
        }
        else
        {
            PlayerPrefs.SetInt("StickySpeed", 0);
            stickySpeed = false;
        }
    }

}
