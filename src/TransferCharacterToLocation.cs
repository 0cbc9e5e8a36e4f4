using UnityEngine;
using CalviLioKit;

/// <summary>
/// The back-to-room detector: a character dropped on it goes into the previous room's
/// interactables.
/// </summary>
public class TransferCharacterToLocation : ReceiverReaction
{
    public override bool CheckReactionConditions(Interactable interactable)
    {
        return interactable.character && Singleton<SceneNavigationController>.instance.previousLocation != null;
    }

    public override bool OnDropOver(Interactable interactable)
    {
        interactable.transform.SetParent(Singleton<SceneNavigationController>.instance.previousLocation.interactablesGroup, false);
        interactable.transform.localPosition = Vector3.zero;
        return true;
    }
}
