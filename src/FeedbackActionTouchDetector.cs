using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Takes the tap on a prop and plays every IFeedbackAction on its GameObject.
/// </summary>
public class FeedbackActionTouchDetector : MonoBehaviour, IPointerClickHandler
{
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        foreach (IFeedbackAction feedbackAction in GetComponents<IFeedbackAction>())
        {
            feedbackAction.PlayFeedbackAction(eventData);
        }
    }
}
