using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// A tap takes the player to the destination: the move starts, the destination shows, and once
/// the transition is over the camera moves there.
/// </summary>
public class LocationNavigationTapReaction : MonoBehaviour, IFeedbackAction
{
    public LocationNavigationController destination;
    public float transitionDuration = 0.5f;

    void IFeedbackAction.PlayFeedbackAction(PointerEventData eventData)
    {
        SceneNavigationController navigation = SceneNavigationController.instance;
        navigation.NavigationMovementStart(destination, transitionDuration);
        navigation.SetNextLocationVisible();
        DOVirtual.DelayedCall(transitionDuration, navigation.NavigationMovementEnd);
    }
}
