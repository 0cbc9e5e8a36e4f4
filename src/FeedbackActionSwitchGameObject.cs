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
		SetGameObjectActive (activeGameObjectOnStart);
		activeGameObject = activeGameObjectOnStart;

		// The random index only affects where the next tap starts cycling from; the object shown
		// at start stays activeGameObjectOnStart.
		if (randomGameObjectOnStart) {
			activeGameObject = UnityEngine.Random.Range (0, targets.Length);
		}
	}
}
