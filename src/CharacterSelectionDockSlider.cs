using UnityEngine;

public class CharacterSelectionDockSlider : MonoBehaviour
{
    public bool isDockOpen;

    /// <summary>
    /// This plain dock closes at once; animated only tells whether the caller wanted it to slide.
    /// </summary>
    public void CloseDock(bool animated)
    {
        isDockOpen = false;
    }
}
