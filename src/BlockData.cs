/*
 * Serializable record of one block's type, X and Y position and health; the constructor copies
 * each argument into its matching field.
 */
using UnityEngine;

[System.Serializable]
public class BlockData
{
    public int blockType;
    public float positionX;
    public float positionY;
    public int health;

    public BlockData(int _blockType, float _positionX, float _positionY, int _health)
    {
        blockType = _blockType;
        positionX = _positionX;
        positionY = _positionY;
        health = _health;
    }
}
