/*
 * On each tap, enables or disables every collider under target, including those on inactive
 * children. Start stores the opposite state and toggles once, so the colliders begin matching
 * activeOnStart.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionToggleColliders : MonoBehaviour, IFeedbackAction {

	public GameObject target;
	public bool activeOnStart;

	private bool isColliderActive;

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
		ToggleColliders ();
    }

	void ToggleColliders() {
		isColliderActive = !isColliderActive;

		Collider[] colliders = target.GetComponentsInChildren<Collider> (true);
		foreach (Collider collider in colliders) {
			collider.enabled = isColliderActive;
		}
	}

	void Start()
	{
		isColliderActive = !activeOnStart;
		ToggleColliders ();
	}
}
