/*
 * Serializable pair of integer scores: the high score and a block score.
 */
using UnityEngine;

[System.Serializable]
public class HighScore
{
    public int highScore;
    public int blockScore;
}
