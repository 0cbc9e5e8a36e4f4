/*
 * On each tap, toggles the target between two scales, each with its own duration, delay and ease.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionScaleTransform : MonoBehaviour, IFeedbackAction {

	public Transform target;

	[Space (12), Header("On Switch Enabled")]
	public Vector3 scaleOnEnabled = Vector3.one;
	public float tweenerTimeOnEnabled = 0.5f;
	public Ease tweenerEaseOnEnabled;
	public float tweenerDelayOnEnabled;

	[Space (12), Header("On Switch Disabled")]
	public Vector3 scaleOnDisabled = Vector3.one;
	public float tweenerTimeOnDisabled = 0.5f;
	public Ease tweenerEaseOnDisabled;
	public float tweenerDelayOnDisabled;

	[Space (12), Header("Is Enabled On Start")]
	public bool isEnabledOnStart;

	private Tweener targetTweener;
	private bool isEnabled;

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
		ToggleTransformScale();
    }

	void ToggleTransformScale() {
		// Killing the running tween lets a quick second tap reverse from the current scale, so two
		// tweens never compete.
		if (targetTweener != null) {
			targetTweener.Kill();
			targetTweener = null;
		}

		isEnabled = !isEnabled;
		if (isEnabled)
		{
			targetTweener = target.DOScale (scaleOnEnabled, tweenerTimeOnEnabled).SetDelay(tweenerDelayOnEnabled).SetEase (tweenerEaseOnEnabled);
		}
		else
		{
			targetTweener = target.DOScale (scaleOnDisabled, tweenerTimeOnDisabled).SetDelay(tweenerDelayOnDisabled).SetEase (tweenerEaseOnDisabled);
		}
	}

	void Start()
	{
		// Start stores the opposite state and then toggles. The state ends up equal to
		// isEnabledOnStart, and the target tweens into that state's scale.
		isEnabled = !isEnabledOnStart;
		ToggleTransformScale ();
	}
}
