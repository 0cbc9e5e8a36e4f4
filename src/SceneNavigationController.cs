/*
 * Moves the camera between locations and tracks the previous, current and next location.
 * NavigationMovementStart locks input, returns the back-to-location detector to the current
 * location's transfer group, exits that location and raises navigationMovementStarted.
 * NavigationMovementEnd must follow: it promotes nextLocation to actualLocation, enters it and
 * tweens the camera. When the tween completes, ActualLocationEntered unlocks input and posts the
 * time spent. Start waits three end-of-frame yields before showing the starting location.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CalviLioKit;

public class SceneNavigationController : Singleton<SceneNavigationController>
{
    // Inpector References
    [Space(12.0f)]
    [Header("Camera References")]
    public Transform cameraTransform;

    [Space(12.0f)]
    [Header("Starting Conditions")]
    public LocationNavigationController startingLocation;

    [Header("Scene Common Group")]
    [Space(12.0f)]
    public SceneCommonGroup sceneCommonGroup;

    [Header("Back To Location Detector")]
    [Space(12.0f)]
    public Transform backToLocationGlobalDetector;

    // Private Properties
    private Transform backToLocationDetector;
    /// <summary>
    /// Set by UseHorizontalDestinationOnNextMovement and consumed by the next
    /// NavigationMovementEnd, which resets it.
    /// </summary>
    private bool useHorizontalDestination;
    private float horizontalDestination;
    /// <summary>
    /// Time.time of the last analytics post; the difference to the next post is reported as the
    /// time spent in a room.
    /// </summary>
    private float lastPlayingTimestamp;

    // Properties
    public LocationNavigationController previousLocation { get; private set; }
    public LocationNavigationController actualLocation { get; private set; }
    public LocationNavigationController nextLocation { get; private set; }

    /// <summary>
    /// True from NavigationMovementStart until ActualLocationEntered.
    /// </summary>
    public bool isNavigating { get; private set; }

    // Events
    public System.Action< float > navigationMovementStarted;
    public System.Action navigationMovementCameraMoving;
    public System.Action navigationMovementEnded;

    /// <summary>
    /// transitionsDuration only reaches navigationMovementStarted listeners. actualLocation must
    /// already be set, because ExitLocation is called on it without a check.
    /// </summary>
    public void NavigationMovementStart(LocationNavigationController nextLocation, float transitionsDuration = 0.0f)
    {
        // Disable raycasters
        GameDelegate.instance.touchRaycaster.enabled = false;
        GameDelegate.instance.touchRaycaster2D.enabled = false;
        // Block dragging
        GameDelegate.instance.allowDrag = false;

        // Change the Back-To-Location detector parent
        // Then set it to null cuz it not have to
        // be managed on the next location navigation
        if(backToLocationDetector != null
            && actualLocation.transferCharacterBackGroup != null)
        {
            backToLocationDetector.SetParent(actualLocation.transferCharacterBackGroup);
            backToLocationDetector.localPosition = Vector3.zero;
            backToLocationDetector.localRotation = Quaternion.identity;
            backToLocationDetector = null;
        }

        actualLocation.ExitLocation();

        // Selects the next location and start navigation
        this.nextLocation = nextLocation;
        isNavigating = true;

        if(navigationMovementStarted != null)
            navigationMovementStarted.Invoke(transitionsDuration);

        GameUIManager.instance.HideBackLocationButton();
        GameUIManager.instance.characterSelectionDock.slider.CloseDock(false);
    }

    public void NavigationMovementEnd()
    {
        // Save the location back to be used on the TransferCharacterToLocation
        previousLocation = actualLocation;

        actualLocation = nextLocation;
        nextLocation = null;

        // Communicate it to the higher instances
        if(navigationMovementCameraMoving != null)
            navigationMovementCameraMoving.Invoke();

        EnterInActualLocation();

        // The camera keeps its current x unless a horizontal destination was queued; y and z come
        // from the location, and the location's rotation x sets the camera tilt.
        Vector3 destinationPosition = new Vector3(cameraTransform.localPosition.x,
            actualLocation.locationCameraPosition.y,
            actualLocation.locationCameraPosition.z);

        Vector3 destinationRotation = new Vector3(actualLocation.locationCameraRotation.x,
            0.0f,
            0.0f);

        Vector3 destinationBase = new Vector3(0.0f,
            actualLocation.locationCameraRotation.y,
            0.0f);

        // Checks if use the horizontal to get the destination and set back to
        // false, so the next step not use it unless it is be enabled again
        if(useHorizontalDestination) {
            useHorizontalDestination = false;
            destinationPosition.x = horizontalDestination;
        }

        // Duration grows with vertical distance: a 5-unit change in y gives 0.3 + 5 * 0.06 = 0.6
        // s. When y does not change the result is exactly 0.3, and it is replaced by 1 s.
        float timeToMove = 0.3f + Mathf.Abs(cameraTransform.localPosition.y - actualLocation.locationCameraPosition.y) * 0.06f;

        if (timeToMove == 0.3f)
            timeToMove = 1f;

        // Only the move tween reports completion; the rotation uses the same duration and ease, so
        // both finish together.
        cameraTransform.DOLocalMove(destinationPosition, timeToMove, false)
            .SetEase(Ease.InOutQuad)
            .OnComplete(ActualLocationEntered);

        cameraTransform.DOLocalRotate(destinationRotation, timeToMove, RotateMode.Fast)
            .SetEase(Ease.InOutQuad);

        if(actualLocation.transferCharacterBackGroup != null)
        {
            // Takes the first TransferCharacterToLocation under the new location's group and
            // parents it under the global detector until the next navigation returns it.
            backToLocationDetector = actualLocation.transferCharacterBackGroup.GetComponentInChildren<TransferCharacterToLocation>().transform;
            backToLocationDetector.SetParent(backToLocationGlobalDetector);
            backToLocationDetector.localPosition = Vector3.zero;
            backToLocationDetector.localRotation = Quaternion.identity;
        }
    }

    public void UseHorizontalDestinationOnNextMovement(float newHorizontalDestination)
    {
        horizontalDestination = newHorizontalDestination;
        useHorizontalDestination = true;
    }

    public void SetNextLocationVisible()
    {
        nextLocation.SetLocationVisible();
    }

    public void ShowStartingLocation(LocationNavigationController startingLocation)
    {
        actualLocation = startingLocation;
        actualLocation.SetLocationVisible();
        EnterInActualLocation();
    }

    /// <summary>
    /// Makes each location listed as visible from the current one visible before entering it.
    /// </summary>
    public void EnterInActualLocation()
    {
        foreach(LocationNavigationController visibleLocation in actualLocation.visibleLocations)
        {
            visibleLocation.SetLocationVisible();
        }

        actualLocation.EnterLocation();
    }

    // Called by ending movement, enable interactable objects, leaving the scene ready to be used
    public void ActualLocationEntered()
    {
        isNavigating = false;

        if(navigationMovementEnded != null)
            navigationMovementEnded.Invoke();

        GameDelegate.instance.touchRaycaster.enabled = true;
        GameDelegate.instance.touchRaycaster2D.enabled = true;
        GameDelegate.instance.allowDrag = true;

        SavePlayingTimeAnalytics(actualLocation.gameObject.name);
    }

    private void SavePlayingTimeAnalytics(string locationName)
    {
        // The first post measures from Awake.
        float timePlayed = Time.time - lastPlayingTimestamp;
        lastPlayingTimestamp = Time.time;
        GameManager.instance.analyticsKit.Post("TimeSpentInRoom",
            new Dictionary<string, object> {
            { "Location", locationName },
            { "TimeSpent", timePlayed }
            });
    }

    #region MonoBehaviour Methods

    void Awake()
    {
        lastPlayingTimestamp = Time.time;
        actualLocation = startingLocation;
    }

    /// <summary>
    /// Three end-of-frame waits delay the first location setup by three frames.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ShowStartingLocation(startingLocation);
    }

    #endregion
}
