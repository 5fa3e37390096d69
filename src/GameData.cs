/*
 * Serializable snapshot of a game in progress: mode, level, score, ball count, active ball, ball
 * position and the list of blocks.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameData
{
    public string gameType;
    public int level;
    public int blockScore;
    public int numBalls;
    public string activeBall = "Ball00";
    public float ballPosX;
    public int version;
    public int numRewardsWatched;
    public List<BlockData> blockData;
}
