using UnityEngine;

/// <summary>
/// The dock of characters to pick from, opened and closed by its slider.
/// </summary>
public class CharacterSelectionDock : MonoBehaviour
{
    public CharacterSelectionDockSlider slider;
}
