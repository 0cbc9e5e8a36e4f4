/*
 * Toggles target on each tap, like the plain version, but applies the change after a separate
 * delay for enabling and for disabling.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionToggleGameObjectWithDelay : MonoBehaviour, IFeedbackAction {

	public GameObject target;
	public bool activeOnStart;
	public float delayToEnable;
	public float delayToDisable;

	private bool isGameObjectActive;

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
		ToggleGameObject ();
    }

	void ToggleGameObject() {
		isGameObjectActive = !isGameObjectActive;
		if (isGameObjectActive) {
			// The call ignores time scale. SetTargetActive reads the flag when it fires, so if the
			// target is tapped again before then, pending calls apply the latest state.
			DOVirtual.DelayedCall (delayToEnable, SetTargetActive, true);
		} else {
			DOVirtual.DelayedCall (delayToDisable, SetTargetActive, true);
		}
	}

	void SetTargetActive() {
		target.SetActive (isGameObjectActive);
	}

	void Start()
	{
		isGameObjectActive = !activeOnStart;
		ToggleGameObject ();
	}
}
