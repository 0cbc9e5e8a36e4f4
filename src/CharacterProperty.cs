using UnityEngine;

/// <summary>
/// A character: its age and gender, the containers of its looks, the receivers where items are
/// worn, its other components, and the item worn at each body part. The scene sets the
/// references, because the components' Awake methods read each other through this one.
/// </summary>
public class CharacterProperty : MonoBehaviour
{
    public CharacterAge characterAge;
    public CharacterGender characterGender;

    [Header("Containers")]
    [Space(12)]
    public Transform containerHead;
    public Transform containerHair;
    public Transform containerBeard;
    public Transform containerEyesNormal;
    public Transform containerEyesSmile;
    public Transform containerEyesSuprise;
    public Transform containerEyesSick;
    public Transform containerMouth;
    public Transform containerMouthSick;

    [Header("Body part receivers")]
    [Space(12)]
    public Transform headReceiver;
    public Transform faceReceiver;
    public Transform bodyReceiver;
    public Transform leftArmReceiver;
    public Transform rightArmReceiver;

    [Header("The character's own touch")]
    [Space(12)]
    public Collider[] touchDetectors = new Collider[0];

    [Header("Components")]
    [Space(12)]
    public CharacterStateController stateController;
    public CharacterAppearance appearance;
    public CharacterDisease disease;
    public Interactable interactable;

    public CharacterCaptor characterCaptor { get; private set; }

    // The item worn at each body part, by the part's number.
    private readonly WearableProperty[] wornItems = new WearableProperty[6];

    public WearableProperty headInteractable
    {
        get { return wornItems[(int)CharacterBodyPart.Head]; }
    }

    public WearableProperty leftHandInteractable
    {
        get { return wornItems[(int)CharacterBodyPart.LeftArm]; }
    }

    public WearableProperty rightHandInteractable
    {
        get { return wornItems[(int)CharacterBodyPart.RightArm]; }
    }

    public void SetCaptor(CharacterCaptor newCaptor)
    {
        characterCaptor = newCaptor;
    }

    /// <summary>
    /// The character's own touch, off while a captor holds it so that a drag there goes to the
    /// captor. The body-part receivers stay on, since a captor may allow a change of outfit.
    /// </summary>
    public void SetTouchDetectorsState(bool isEnabled)
    {
        foreach (Collider touchDetector in touchDetectors)
        {
            touchDetector.enabled = isEnabled;
        }
    }

    public Transform GetReceiver(CharacterBodyPart bodyPart)
    {
        switch (bodyPart)
        {
            case CharacterBodyPart.Head:
                return headReceiver;
            case CharacterBodyPart.Face:
                return faceReceiver;
            case CharacterBodyPart.Body:
                return bodyReceiver;
            case CharacterBodyPart.LeftArm:
                return leftArmReceiver;
            case CharacterBodyPart.RightArm:
                return rightArmReceiver;
        }
        return null;
    }

    /// <summary>
    /// Wears the dropped item at the body part's receiver. An item already there pops off first;
    /// then the hat rule is applied, the character looks at an item in hand and reacts to the
    /// change of clothes. False when the item can't be worn.
    /// </summary>
    public bool OnDropInteractable(Interactable droppedInteractable, CharacterBodyPart bodyPart)
    {
        WearableProperty wearable = droppedInteractable.GetComponent<WearableProperty>();
        if (wearable == null)
        {
            return false;
        }

        if (wornItems[(int)bodyPart] != null)
        {
            wornItems[(int)bodyPart].ReleaseFromWearing(true);
        }
        wearable.OnWearing(this, GetReceiver(bodyPart), bodyPart);
        wornItems[(int)bodyPart] = wearable;

        if (appearance != null)
        {
            appearance.UpdateHairWithHat();
        }
        if (wearable.shouldCharacterLook)
        {
            stateController.LookAtHand(bodyPart);
        }
        stateController.SetState(CharacterState.ChangingClothes);
        return true;
    }

    /// <summary>
    /// Empties the body part's slot; a hat that goes shows the hair again, and an item that leaves
    /// a hand is no longer looked at.
    /// </summary>
    public void OnReleasedWearable(CharacterBodyPart bodyPart)
    {
        wornItems[(int)bodyPart] = null;

        if (bodyPart == CharacterBodyPart.Head && appearance != null)
        {
            appearance.UpdateHairWithHat(true);
        }
        if (bodyPart == CharacterBodyPart.LeftArm || bodyPart == CharacterBodyPart.RightArm)
        {
            stateController.StopLookingHand();
        }
    }
}
