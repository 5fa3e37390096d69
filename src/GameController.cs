using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoSingleton<GameController>
{
    // damage of one hit
    public int currBlockHealth = 1;
    [SerializeField] private GameObject ballPrefab;
    [SerializeField] private GameObject ballWrapper;
    [SerializeField] private Transform levelStartPoint;
    [SerializeField] private float ballSpeed;
    [SerializeField] private SpeedUpController speedUpController;

    private int numLaunchBalls;
    private int blockScore;
    private bool isGameOver;

    public Vector3 LevelStartPoint
    {
        get { return levelStartPoint.position; }
    }

    // a fresh array each call, so a clone can join while a volley is still launching
    public Ball[] Ballz
    {
        get
        {
            List<Ball> balls = new List<Ball>();
            foreach (Transform child in ballWrapper.transform)
            {
                balls.Add(child.GetComponent<Ball>());
            }
            return balls.ToArray();
        }
    }

    public float BallSpeed
    {
        get { return ballSpeed; }
    }

    public GameObject BallPrefab
    {
        get { return ballPrefab; }
    }

    // balls in flight
    public int NumLaunchBalls
    {
        get { return numLaunchBalls; }
        set
        {
            numLaunchBalls = value;
            // the turn ends when the last ball lands
            if (numLaunchBalls == 0)
            {
                speedUpController.ResetTimescale();
            }
        }
    }

    public bool BallLaunched
    {
        get { return numLaunchBalls > 0; }
    }

    public bool IsGameOver
    {
        get { return isGameOver; }
        set { isGameOver = value; }
    }

    // setting adds to the running block score
    public int BlockScore
    {
        get { return blockScore; }
        set { blockScore += value; }
    }
}
