/*
 * Rewinds the Animator to time zero each time the object is enabled, so a reused object plays from
 * the start.
 */
using UnityEngine;

public class ResetAnimation : MonoBehaviour
{
    private Animator myAnimator;

    private void Awake()
    {
        myAnimator = GetComponent<Animator>();
    }
    private void OnEnable()
    {
        myAnimator.SetTime(0);
    }
}
