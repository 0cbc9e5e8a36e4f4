using UnityEngine;
using CalviLioKit;

/// <summary>
/// A virus that sits in a character's diseases container while it infects it, and lies in the
/// room as a physical object once released.
/// </summary>
public class Virus : MonoBehaviour
{
    private Rigidbody virusRigidbody;

    public void InfectCharacter(CharacterProperty character)
    {
        virusRigidbody.isKinematic = true;
        transform.SetParent(character.disease.characterDiseasesContainer, false);
        transform.localPosition = Vector3.zero;
        character.disease.SetVirus(this);
    }

    /// <summary>
    /// Back into the current location's interactables where it is; with force it pops off the
    /// character as a released wearable does.
    /// </summary>
    public void ReleaseInfection(bool releaseWithForce)
    {
        ReleaseIntoLocation();
        if (releaseWithForce)
        {
            virusRigidbody.velocity = Vector3.zero;
            virusRigidbody.AddForce(new Vector3(0f, 100, -150));
        }
    }

    public void ReleaseInfectionAtPosition(Vector3 releasePosition)
    {
        ReleaseIntoLocation();
        transform.position = releasePosition;
    }

    private void ReleaseIntoLocation()
    {
        transform.SetParent(Singleton<SceneNavigationController>.instance.actualLocation.interactablesGroup, true);
        virusRigidbody.isKinematic = false;
    }

    void Awake()
    {
        virusRigidbody = GetComponent<Rigidbody>();
    }
}
