/// <summary>
/// What a dragged object does over a character's body parts. Interactable asks
/// CheckReactionConditions once as the drag comes over a body-part receiver; only an interaction
/// that agreed gets the calls after it.
/// </summary>
public abstract class CharacterInteraction : InteractableProperty
{
    /// <summary>
    /// Whether a character holding this in a hand looks at it.
    /// </summary>
    public virtual bool shouldCharacterLook
    {
        get
        {
            return false;
        }
    }

    public abstract bool CheckReactionConditions(CharacterProperty character, CharacterBodyPart receiverBodyPart);

    public abstract void OnDragOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart, bool isCapturedByOtherInteractable = false);

    public abstract void OnDragExitCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart);

    /// <summary>
    /// True when the character took the dropped object.
    /// </summary>
    public abstract bool OnDropOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart);
}
