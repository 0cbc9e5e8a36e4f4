using UnityEngine.EventSystems;

/// <summary>
/// A prop's reaction to a tap; FeedbackActionTouchDetector plays it.
/// </summary>
public interface IFeedbackAction
{
    void PlayFeedbackAction(PointerEventData eventData);
}
