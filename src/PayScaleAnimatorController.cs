using UnityEngine;

/// <summary>
/// Plays its animation from the start when activated. When deactivated it puts the text back at its
/// saved anchored position.
/// </summary>
public class PayScaleAnimatorController : MonoBehaviour
{
    private Animator textAnimator;
    private RectTransform rectTransform;
    private Vector2 initialAnchoredPosition;

    void Start()
    {
        // Get the Animator component
        textAnimator = GetComponent<Animator>();
        rectTransform = GetComponent<RectTransform>();
        // The position is saved before the animator is turned off, so deactivating always restores
        // the layout position.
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
        // Update(0) applies the first frame at once instead of waiting for the next frame.
        textAnimator.Update(0f);
    }

}
