/*
 * Keeps the scene's back button, which it can hide, and the character dock.
 */
using UnityEngine;
using CalviLioKit;

public class GameUIManager : Singleton<GameUIManager>
{
    public GameObject backLocationButton;
    public CharacterSelectionDock characterSelectionDock;

    public void HideBackLocationButton()
    {
        backLocationButton.SetActive(false);
    }
}
