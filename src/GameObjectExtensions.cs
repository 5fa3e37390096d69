/*
 * Detects a destroyed Unity object: equals null, yet the reference isn't null.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static bool IsDestroyed(this GameObject gameObject)
    {
        return gameObject == null && !ReferenceEquals(gameObject, null);
    }
}
