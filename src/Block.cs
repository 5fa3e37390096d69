/*
 * Runs a block whose health is shown as text on its first child and as a colour from ColourShift.
 * On every collision it plays a sound and subtracts the controller's currBlockHealth. At zero or
 * below, it shows particles, reports a score, destroys itself and asks BlockController to check
 * for hype. Otherwise it refreshes the display and reports the full hit value as the score.
 */
using UnityEngine;
using TMPro;

public class Block : MonoBehaviour
{
    [SerializeField] private int health;
    private TextMeshPro healthText;

    private void Awake()
    {
        healthText = transform.GetChild(0).GetComponent<TextMeshPro>();
        UpdateHealthDisplay();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // play sound whenever ball collides with a block
        MonoSingleton<AudioManager>.Instance.PlaySound("Block");

        health -= MonoSingleton<GameController>.Instance.currBlockHealth;
        if (health <= 0)
        {
            // show particles depending on size
            MonoSingleton<BlockController>.Instance.ShowBlockParticles(transform.position);
            // Adding the damage back gives the health the block had before the hit, so the score
            // is capped at what remained. For example, health 3 hit by 5 becomes -2, and the score
            // is 3.
            MonoSingleton<GameController>.Instance.BlockScore = health + MonoSingleton<GameController>.Instance.currBlockHealth;
            Destroy(gameObject);
			MonoSingleton<BlockController>.Instance.CheckForHype();
        }
        else
        {
            UpdateHealthDisplay();
			MonoSingleton<GameController>.Instance.BlockScore = MonoSingleton<GameController>.Instance.currBlockHealth;
        }
    }


    void UpdateHealthDisplay()
    {
        healthText.text = health.ToString();
        GetComponent<ColourShift>().GetColour(health);
    }

    public int Health
    {
        get { return health; }
        set
        {
            health = value;
            UpdateHealthDisplay();
        }
    }

    /// <summary>
    /// Turns on every direct child tagged Glow, leaving other children as they are.
    /// </summary>
    public void ShowGlow()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.CompareTag("Glow"))
            {
                child.gameObject.SetActive(true);
            }
        }
    }
}
