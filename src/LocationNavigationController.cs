using UnityEngine;

/// <summary>
/// A room: where its interactables lie, where the camera stands in it, and the rooms seen from
/// it. A room is shown by activating it; its touch, each LogicLockerCollider in it, is on only
/// while the room is entered.
/// </summary>
public class LocationNavigationController : MonoBehaviour
{
    public Transform interactablesGroup;
    public Vector3 locationCameraPosition;
    public Vector3 locationCameraRotation;
    public Transform transferCharacterBackGroup;
    public LocationNavigationController[] visibleLocations = new LocationNavigationController[0];

    public void SetLocationVisible()
    {
        gameObject.SetActive(true);
    }

    public void EnterLocation()
    {
        SetTouchLocked(false);
    }

    public void ExitLocation()
    {
        SetTouchLocked(true);
    }

    private void SetTouchLocked(bool isLocked)
    {
        foreach (LogicLockerCollider touch in GetComponentsInChildren<LogicLockerCollider>(true))
        {
            if (isLocked)
            {
                touch.AddLock();
            }
            else
            {
                touch.RemoveLock();
            }
        }
    }

    /// <summary>
    /// A room is not entered when it first shows.
    /// </summary>
    void Awake()
    {
        ExitLocation();
    }
}
