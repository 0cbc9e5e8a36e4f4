/*
 * Tracks whether this character carries a virus and refreshes its mouth and eyes whenever that
 * changes. Awake caches the CharacterProperty, Start hands the character to an optional preset
 * virus, SetVirus records an infection, and both cure methods release the virus, clear the state
 * and play the cured sound.
 */
using UnityEngine;
using CalviLioKit;

public class CharacterDisease : MonoBehaviour
{
    public Transform characterDiseasesContainer;

    public bool isInfected { get; private set; }
    
    public Virus virusOnStart;

    CharacterProperty character;

    Virus infectionVirus;
    
    public void SetVirus(Virus newVirus)
    {
        infectionVirus = newVirus;
        isInfected = true;
        // Mouth and eyes are refreshed only after isInfected is set, passing the current
        // isOpeningMouth value.
        character.stateController.SetMouthVisible(character.stateController.isOpeningMouth);
        character.stateController.ShowEyesNormal();
    }

    public void CureInfection()
    {
        // Needs an earlier SetVirus, or infectionVirus is null here.
        infectionVirus.ReleaseInfection(true);
        infectionVirus = null;
        isInfected = false;
        character.stateController.SetMouthVisible(character.stateController.isOpeningMouth);
        character.stateController.ShowEyesNormal();
        
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.characterCured);
    }
    
    public void CureInfectionAndReleaseVirusAtPosition(Vector3 releasePosition)
    {
        // Same precondition as CureInfection, and the same cured sound.
        infectionVirus.ReleaseInfectionAtPosition(releasePosition);
        infectionVirus = null;
        isInfected = false;
        character.stateController.SetMouthVisible(character.stateController.isOpeningMouth);
        character.stateController.ShowEyesNormal();

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.characterCured);
    }

    void Awake()
    {
        // Cached in Awake, which Unity runs before Start uses character.
        character = GetComponent<CharacterProperty>();
    }

    void Start()
    {
        if (virusOnStart != null)
        {
            virusOnStart.InfectCharacter(character);
        }
    }
}
