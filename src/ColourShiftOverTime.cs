using UnityEngine;

public class ColourShiftOverTime : MonoBehaviour
{
    private Gradient gradient;

    public void SetGradient(Gradient gradient)
    {
        this.gradient = gradient;
    }

    private void Update()
    {
        // runs along the gradient once a second, then starts again
        GetComponent<SpriteRenderer>().color = gradient.Evaluate(Time.time % 1f);
    }
}
