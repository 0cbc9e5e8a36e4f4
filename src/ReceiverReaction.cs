using UnityEngine;

/// <summary>
/// Something that reacts when an Interactable is dragged over its object and dropped there.
/// Interactable asks CheckReactionConditions once as the drag comes over; only a reaction that
/// agreed gets the calls after it.
/// </summary>
public abstract class ReceiverReaction : MonoBehaviour
{
    protected Interactable interactableToReact;

    public virtual bool CheckReactionConditions(Interactable interactable)
    {
        return false;
    }

    /// <summary>
    /// Called each frame of the drag over the object; true when this reaction takes the dragged
    /// object, which the reactions after it are told by isCapturedByOtherReceiver.
    /// </summary>
    public virtual bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
    {
        return false;
    }

    public virtual void OnDragExit(Interactable interactable)
    {
    }

    /// <summary>
    /// True when the dropped object was taken.
    /// </summary>
    public virtual bool OnDropOver(Interactable interactable)
    {
        return false;
    }
}
