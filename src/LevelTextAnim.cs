/*
 * Clears the attached Animator's "pulse" flag when asked.
 */
using UnityEngine;

public class LevelTextAnim : MonoBehaviour
{
    public void ResetLevelTextAnim()
    {
        GetComponent<Animator>().SetBool("pulse", false);
    }

}
