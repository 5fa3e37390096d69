/*
 * Spawns particles where a block breaks and fires the hype trigger when hypeCount breaks fall each
 * within hypeWindow seconds of the previous one.
 */
using UnityEngine;

public class BlockController : MonoSingleton<BlockController>
{
    [SerializeField] private GameObject blockParticles;
    [SerializeField] private Animator hypeAnimator;
    [SerializeField] private float hypeWindow = 0.5f;
    [SerializeField] private int hypeCount = 3;

    private int brokenInRow;
    private float lastBreakTime;

    public void ShowBlockParticles(Vector3 position)
    {
        Instantiate(blockParticles, position, Quaternion.identity);
    }

    /// <summary>
    /// Breaks at times 1.0, 1.3 and 1.7 count 1, 2, 3 and fire the trigger once; a fourth at 1.9
    /// counts 4 and fires nothing.
    /// </summary>
    public void CheckForHype()
    {
        // count blocks broken within hypeWindow of the previous one
        brokenInRow = Time.time - lastBreakTime <= hypeWindow ? brokenInRow + 1 : 1;
        lastBreakTime = Time.time;
        if (brokenInRow == hypeCount)
        {
            hypeAnimator.SetTrigger("hype");
        }
    }
}
