/*
 * Colours the sprite from the gradient at health over maxHealth, a float division: health 3 of 10
 * reads 0.3.
 */
using UnityEngine;

public class ColourShift : MonoBehaviour
{
    [SerializeField] private Gradient gradient;
    [SerializeField] private float maxHealth = 1;

    public void GetColour(int health)
    {
        GetComponent<SpriteRenderer>().color = gradient.Evaluate(health / maxHealth);
    }
}
