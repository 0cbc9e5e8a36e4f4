/// <summary>
/// What a CharacterCaptor tells the other components of its object.
/// </summary>
public interface ICharacterCaptorEvents
{
    void OnDragCharacterOver(Interactable interactable);

    void OnDragCharacterExit(Interactable interactable);

    void OnCharacterCaptured(Interactable interactable, bool playSound);

    void OnCharacterReleased(Interactable interactable, bool playSound);
}
