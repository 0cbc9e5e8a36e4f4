/*
 * An item that can be dragged onto a character and worn on a body part. CheckReactionConditions
 * decides which body parts accept it, taking the character's age and any captor restrictions into
 * account. The drag handlers open the character's mouth over the face when openMouthOnDrag is set,
 * and a drop is passed to CharacterProperty.OnDropInteractable. OnWearing and ReleaseFromWearing
 * attach the item to a body pivot and detach it again, switch its physics, colliders and touch,
 * and notify each IWearableEvents component on the same object.
 */
using UnityEngine;

public class WearableProperty : CharacterInteraction
{
    public CharacterBodyPart[] allowedBodyPart;
    /// <summary>
    /// Checked only for the arms: a Baby takes only items marked Baby, a Kid refuses Teen and Adult
    /// items, and Teens and Adults take any item.
    /// </summary>
    public CharacterAge allowedCharacterAge;

    [Header("Is it a hat and does it hides the hair?")]
    [Space(12)]
    public bool hideHairOnWearing;

    [Header("Should character open mouth?")]
    [Space(12)]
    public bool openMouthOnDrag;

    [Header("Transform values on wearing")]
    [Space(12)]
    public Vector3 positionOnWearing = Vector3.zero;
    public Vector3 rotationOnWearing = Vector3.zero;
    public Vector3 scaleOnWearing = Vector3.one;

    private IWearableEvents[] wearableEvents;
    private CharacterBodyPart bodyPartWeared;

    public override bool shouldCharacterLook
    {
        get
        {
            return true;
        }
    }

    public override bool CheckReactionConditions(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        if (receiverBodyPart == CharacterBodyPart.LeftArm || receiverBodyPart == CharacterBodyPart.RightArm)
        {
            if (character.characterAge == CharacterAge.Baby && allowedCharacterAge != CharacterAge.Baby)
            {
                return false;
            }
            if (character.characterAge == CharacterAge.Kid && (allowedCharacterAge == CharacterAge.Teen || allowedCharacterAge == CharacterAge.Adult))
            {
                return false;
            }
        }

        // A captor that forbids grabbing refuses arm drops, and refuses head drops too unless it
        // allows outfit changes.
        if (character.characterCaptor != null && !character.characterCaptor.allowGrabInteractables)
        {
            if (receiverBodyPart == CharacterBodyPart.LeftArm || receiverBodyPart == CharacterBodyPart.RightArm)
            {
                return false;
            }
            if (receiverBodyPart == CharacterBodyPart.Head && !character.characterCaptor.allowChangeOutfit)
            {
                return false;
            }
        }

        // Beyond those checks, the receiver must appear in allowedBodyPart, so an empty list
        // accepts nothing.
        for (int i = 0; i < allowedBodyPart.Length; i++)
        {
            if (allowedBodyPart[i] == receiverBodyPart)
            {
                return true;
            }
        }
        return false;
    }

    public override void OnDragOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart, bool isCapturedByOtherInteractable = false)
    {
        if (openMouthOnDrag && receiverBodyPart == CharacterBodyPart.Face && !character.stateController.isOpeningMouth)
        {
            character.stateController.SetState(CharacterState.OpeningMouth);
        }
    }

    public override void OnDragExitCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        if (openMouthOnDrag && receiverBodyPart == CharacterBodyPart.Face && character.stateController.isOpeningMouth)
        {
            // The open mouth is undone here by re-applying the controller's characterState.
            character.stateController.SetState(character.stateController.characterState);
        }
    }

    public override bool OnDropOverCharacter(CharacterProperty character, CharacterBodyPart receiverBodyPart)
    {
        // On drop the mouth is reset, whatever body part received the item.
        if (openMouthOnDrag && character.stateController.isOpeningMouth)
        {
            character.stateController.SetState(character.stateController.characterState);
        }
        // The character decides whether the drop is accepted.
        return character.OnDropInteractable(interactable, receiverBodyPart);
    }

    public CharacterProperty characterWearingThis { get; private set; }

    /// <summary>
    /// Marks the item busy and turns off its touch so it can't be dragged while worn, and keeps the
    /// character and body part for ReleaseFromWearing. Receivers are notified before the item
    /// moves.
    /// </summary>
    public void OnWearing(CharacterProperty character, Transform bodyPivot, CharacterBodyPart bodyPart)
    {
        interactable.SetBusy(true);
        interactable.touchDetector.SetActive(false);

        characterWearingThis = character;
        bodyPartWeared = bodyPart;

        foreach (IWearableEvents wearableEvent in wearableEvents)
        {
            wearableEvent.OnWearing(character);
        }

        // Parented without keeping its world position, after which its local position, rotation
        // and view scale are overwritten with the wearing values.
        transform.SetParent(bodyPivot, false);
        interactable.view.transform.localScale = scaleOnWearing;
        transform.localPosition = positionOnWearing;
        interactable.transform.localRotation = Quaternion.identity;
        interactable.view.transform.localRotation = Quaternion.Euler(rotationOnWearing);
        interactable.interactableRigidbody.isKinematic = true;
        interactable.interactableRigidbody.velocity = Vector3.zero;
        // The between-interactables collider is switched off and the surface collider becomes a
        // trigger, so the worn item no longer collides physically.
        interactable.betweenInteractablesCollider.gameObject.SetActive(false);
        interactable.surfaceCollider.isTrigger = true;
    }

    /// <summary>
    /// Only valid after OnWearing, because it uses characterWearingThis. Receivers and the
    /// character are told about the release before the references are cleared.
    /// </summary>
    public void ReleaseFromWearing(bool releaseWithForce = false)
    {
        interactable.SetBusy(false);

        foreach (IWearableEvents wearableEvent in wearableEvents)
        {
            wearableEvent.OnReleaseFromWearing(characterWearingThis);
        }

        characterWearingThis.OnReleasedWearable(bodyPartWeared);
        characterWearingThis = null;
        bodyPartWeared = CharacterBodyPart.None;

        // Keeps the item's world position while moving it into the current location's
        // interactables group.
        transform.SetParent(CalviLioKit.Singleton<SceneNavigationController>.instance.actualLocation.interactablesGroup, true);
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
        interactable.view.transform.localScale = Vector3.one;
        interactable.interactableRigidbody.isKinematic = false;
        interactable.surfaceCollider.isTrigger = false;
        interactable.betweenInteractablesCollider.gameObject.SetActive(true);
        // With force, the drop pose is applied and the body is pushed with (0, 100, -150), that is
        // upward and toward negative z.
        if (releaseWithForce)
        {
            interactable.view.transform.localRotation = Quaternion.Euler(interactable.rotationOnDrop);
            interactable.view.transform.localScale = interactable.scaleOnDrop;
            interactable.interactableRigidbody.velocity = Vector3.zero;
            Vector3 dropForce = new Vector3(0f, 100, -150);
            interactable.interactableRigidbody.AddForce(dropForce);
        }
        interactable.touchDetector.SetActive(true);
    }

    public override void Awake()
    {
        base.Awake();
        // Collects each IWearableEvents component on the same object.
        wearableEvents = GetComponents<IWearableEvents>();
    }
}
