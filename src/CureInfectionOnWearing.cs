using UnityEngine;

/// <summary>
/// A cure: worn by an infected character it cures it. With a release point the virus is left
/// there; without, it pops off the character.
/// </summary>
public class CureInfectionOnWearing : MonoBehaviour, IWearableEvents
{
    public Transform virusReleasePoint;

    void IWearableEvents.OnWearing(CharacterProperty character)
    {
        if (character.disease != null && character.disease.isInfected)
        {
            if (virusReleasePoint != null)
            {
                character.disease.CureInfectionAndReleaseVirusAtPosition(virusReleasePoint.position);
            }
            else
            {
                character.disease.CureInfection();
            }
        }
    }

    /// <summary>
    /// A cure taken off leaves the character cured.
    /// </summary>
    void IWearableEvents.OnReleaseFromWearing(CharacterProperty character)
    {
    }
}
