using UnityEngine;

/// <summary>
/// Same logic as PayScaleAnimatorController: it restarts the current animation when activated and
/// restores the saved position when deactivated.
/// </summary>
public class TimeAnimatorController : MonoBehaviour
{
    private Animator textAnimator;
    private RectTransform rectTransform;
    private Vector2 initialAnchoredPosition;

    void Start()
    {
        // Get the Animator component
        textAnimator = GetComponent<Animator>();
        rectTransform = GetComponent<RectTransform>();
        // Saved before the animator is turned off, so this is the layout position.
        initialAnchoredPosition = rectTransform.anchoredPosition;

        // By default, deactivate the Animator initially
        DeactivateAnimator();
    }

    public void ActivateAnimator()
    {
        // Enable the animator
        textAnimator.enabled = true;
        ResetAnimatorState();

    }

    public void DeactivateAnimator()
    {
        // Disable the animator
        textAnimator.enabled = false;
        rectTransform.anchoredPosition = initialAnchoredPosition;
    }
    private void ResetAnimatorState()
    {
        // Reset the animator state by replaying the current state from the beginning
        textAnimator.Play(textAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash, -1, 0f);
        textAnimator.Update(0f);
    }
}
