/*
 * Coordinates two sliding doors, each of which sits on side 0 or side 1. After every slide it
 * decides which doors accept taps. It then enables the storage colliders only on the side that
 * neither door covers.
 */
using UnityEngine;
using CalviLioKit;

public class SlidingDoorController : MonoBehaviour {

	public int controllerSide;
	public SlidingDoorTapReaction leftDoor;
	public SlidingDoorTapReaction rightDoor;
	public GameObject[] leftStorages;
	public GameObject[] rightStorages;
	public AudioClip onDoorSlidedClip;

	public void OnDoorSlided() {
		// controllerSide picks the door that always stays tappable. The other door is tappable
		// only when the two doors sit on different sides. For example, with controllerSide 0 and
		// both doors on side 0, only leftDoor can be tapped.
		if (controllerSide == 0) {
			leftDoor.SetTapDetector (true);
			if (leftDoor.side != rightDoor.side) {
				rightDoor.SetTapDetector (true);
			} else {
				rightDoor.SetTapDetector (false);
			}
		} else {
			if (leftDoor.side != rightDoor.side) {
				leftDoor.SetTapDetector (true);
			} else {
				leftDoor.SetTapDetector (false);
			}
			rightDoor.SetTapDetector (true);
		}

		if (onDoorSlidedClip != null) {
			GameManager.instance.soundKit.PlayClip (onDoorSlidedClip);
		}

		// Left storages become reachable only when both doors sit on side 1, and right storages
		// only when both sit on side 0.
		SetCollidersState (leftStorages, (leftDoor.side == 1 && rightDoor.side == 1));
		SetCollidersState (rightStorages, (leftDoor.side == 0 && rightDoor.side == 0));
	}

	void SetCollidersState(GameObject[] targetStorages, bool isColliderActive) {
		foreach (GameObject storage in targetStorages) {
			// Colliders on inactive children are not collected here.
			Collider[] colliders = storage.GetComponentsInChildren<Collider> ();
			foreach (Collider collider in colliders) {
				collider.enabled = isColliderActive;
			}
		}
	}

	void Start()
	{
		// All storages start out non-interactive until the first slide.
		SetCollidersState (leftStorages, false);
		SetCollidersState (rightStorages, false);
	}
}
