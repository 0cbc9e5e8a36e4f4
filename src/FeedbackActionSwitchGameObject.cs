using UnityEngine;
using UnityEngine.EventSystems;

public class FeedbackActionSwitchGameObject : MonoBehaviour, IFeedbackAction {

	public GameObject[] targets;
	public int activeGameObjectOnStart;
	public bool randomGameObjectOnStart;

	private int activeGameObject;

	void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
		// Advances cyclically; with three targets the index goes 0, 1, 2, 0.
		activeGameObject++;
		if (activeGameObject >= targets.Length) {
			activeGameObject = 0;
		}
		SetGameObjectActive (activeGameObject);
    }

	/// <summary>
	/// Exactly one target ends up active; an index outside the array deactivates them all.
	/// </summary>
	void SetGameObjectActive(int numObject) {
		for (int i = 0; i < targets.Length; i++) {
			targets [i].SetActive (numObject == i);
		}
	}

	void Start()
	{
		activeGameObject = activeGameObjectOnStart;

		// The random index is the object shown at start, and the next tap cycles on from it.
		if (randomGameObjectOnStart) {
			activeGameObject = UnityEngine.Random.Range (0, targets.Length);
		}
		SetGameObjectActive (activeGameObject);
	}
}
