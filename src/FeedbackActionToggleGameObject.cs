/*
 * On each tap, shows or hides target and exposes the current state as a read-only property. Start
 * stores the opposite state and toggles once, so the target begins matching activeOnStart.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionToggleGameObject : MonoBehaviour, IFeedbackAction {

	public GameObject target;
	public bool activeOnStart;

	public bool isGameObjectActive { get; private set; }

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
		ToggleGameObject ();
    }

	void ToggleGameObject() {
		isGameObjectActive = !isGameObjectActive;
		target.SetActive (isGameObjectActive);
	}

	void Start()
	{
		isGameObjectActive = !activeOnStart;
		ToggleGameObject ();
	}
}
