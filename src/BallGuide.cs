/*
 * Draws an aiming guide as a row of pooled guide balls, which are laid along the player's drag and
 * hidden again once the drag ends. Awake creates the pool and the arrow, hidden, and gets the
 * sibling MobileInput, so Awake must run before DrawGuides or HideGuides are called. DrawGuides
 * moves, turns and scales every pooled ball on each call, and shows them the first time.
 * HideGuides turns off the balls and the arrow. The showingGuides flag links the two methods, so
 * each one only toggles renderers when the state actually changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallGuide : MonoBehaviour
{
    public bool floating;
    [SerializeField] private GameObject guidePrefab;
    [SerializeField] private GameObject guideArrowPrefab;
    [SerializeField] private int numGuideBalls = 15;
    [SerializeField] private Transform guideWrapper;

    private bool showingGuides;
    private GameObject guideArrow;
    private List<GameObject> guides;
    private MobileInput mobileInput;


    private const float MAXIMUM_PULL = 95f;


    private void Awake()
    {
        guideArrow = Instantiate(guideArrowPrefab);
        guideArrow.transform.SetParent(guideWrapper);
        guideArrow.GetComponent<Renderer>().enabled = false;
        mobileInput = GetComponent<MobileInput>();
        SetGuides();
    }


    // draws the balls that guide the player where the ball is going to move
    public void DrawGuides(Vector3 sd)
    {
        Vector3 initialPos = floating ? Camera.main.ScreenToWorldPoint(mobileInput.initialPosition) : MonoSingleton<GameController>.Instance.LevelStartPoint;
        initialPos.z = 0;

        // calculate angle to pull back guide
        float angle = Mathf.Atan2(sd.y, sd.x) * Mathf.Rad2Deg;
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        // limit length of guide
        Vector3 clampedSwipeDelta = Vector3.ClampMagnitude(sd, MAXIMUM_PULL);

        // show swipe guides
        for (int i = 0; i < numGuideBalls; i++)
        {
            // Ball i sits at (i + 1) / numGuideBalls of the clamped drag: with 15 balls, the first
            // is at 1/15 and the last at exactly 1. After the divide by 10, a full 95 pull puts
            // the last ball 9.5 units from the start point.
            float lerpValue = (float)(i + 1) / numGuideBalls;
            Vector3 position = initialPos + (clampedSwipeDelta * lerpValue) / 10;
            // Indexing the pool relies on numGuideBalls still matching the count that SetGuides
            // built in Awake.
            GameObject guide = guides[i];
            guide.transform.position = position;
            guide.transform.rotation = rotation;
            // The balls grow with drag length. A full 95 pull gives a scale of 0.1 × 9.5 = 0.95.
            guide.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f) * (clampedSwipeDelta.magnitude / 10);
            if (!showingGuides)
            {
                guide.GetComponent<Renderer>().enabled = true; // looks like we only need to show them once    
            }
        }
        showingGuides = true;
    }


    private void SetGuides()
    {
        guides = new List<GameObject>();
        for (int i = 0; i < numGuideBalls; i++)
        {
            GameObject guide = Instantiate(guidePrefab);
            guide.transform.SetParent(guideWrapper);
            guide.GetComponent<Renderer>().enabled = false;
            guides.Add(guide);
        }
    }


    public void HideGuides()
    {
        // Because of this guard, repeated calls while already hidden do nothing. The next
        // DrawGuides turns the renderers back on.
        if (showingGuides)
        {
            for (int i = 0; i < numGuideBalls; i++)
            {
                GameObject guide = guides[i];
                SpriteRenderer renderer = guide.GetComponent<SpriteRenderer>();
                renderer.enabled = false;
            }


            // hide arrow guide
            guideArrow.GetComponent<Renderer>().enabled = false;
            showingGuides = false;
        }
    }



}
