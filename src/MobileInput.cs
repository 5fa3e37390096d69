using UnityEngine;

// reads the mouse, which a touch also drives
public class MobileInput : MonoBehaviour
{
    public Vector2 initialPosition;
    public Vector2 swipeDelta;
    public bool hold;
    public bool release;

    private void Update()
    {
        // release is true only on the frame the button comes up
        release = Input.GetMouseButtonUp(0);
        hold = Input.GetMouseButton(0);
        if (Input.GetMouseButtonDown(0))
        {
            initialPosition = Input.mousePosition;
        }
        swipeDelta = hold || release ? (Vector2)Input.mousePosition - initialPosition : Vector2.zero;
    }
}
