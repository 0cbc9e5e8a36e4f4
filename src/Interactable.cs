using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Something the player drags, a character or an item. While dragged it follows the pointer and
/// tells what it is over: the ReceiverReactions of that object, and over a body-part receiver of
/// a character, its own CharacterInteractions.
/// </summary>
public class Interactable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public CharacterProperty character;
    public GameObject view;
    public GameObject touchDetector;
    public Collider betweenInteractablesCollider;
    public Collider surfaceCollider;
    public Rigidbody interactableRigidbody;

    [Header("View when released")]
    [Space(12)]
    public Vector3 rotationOnDrop;
    public Vector3 scaleOnDrop = Vector3.one;

    private bool isBusy;
    private bool isDragging;
    private GameObject objectUnderPointer;
    private CharacterProperty characterUnderPointer;
    private CharacterBodyPart bodyPartUnderPointer;
    private readonly List<ReceiverReaction> receiverReactions = new List<ReceiverReaction>();
    private readonly List<CharacterInteraction> characterInteractions = new List<CharacterInteraction>();

    /// <summary>
    /// A busy interactable, such as a worn item, can't be dragged.
    /// </summary>
    public void SetBusy(bool isBusy)
    {
        this.isBusy = isBusy;
    }

    /// <summary>
    /// Hands a running drag over to another object: it begins dragging and takes the drag's next
    /// events.
    /// </summary>
    public static void TransferTouch(PointerEventData eventData, GameObject newTarget)
    {
        eventData.pointerDrag = newTarget;
        ExecuteEvents.Execute(newTarget, eventData, ExecuteEvents.beginDragHandler);
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        isDragging = !isBusy && GameDelegate.instance.allowDrag;
        if (isDragging)
        {
            interactableRigidbody.isKinematic = true;
        }
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        if (!isDragging)
        {
            return;
        }
        // Over nothing the pointer has no world position to follow.
        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            transform.position = eventData.pointerCurrentRaycast.worldPosition;
        }
        SetObjectUnderPointer(eventData.pointerCurrentRaycast.gameObject);

        bool isCaptured = false;
        foreach (ReceiverReaction receiverReaction in receiverReactions)
        {
            isCaptured = receiverReaction.OnDragOver(this, isCaptured) || isCaptured;
        }
        foreach (CharacterInteraction characterInteraction in characterInteractions)
        {
            characterInteraction.OnDragOverCharacter(characterUnderPointer, bodyPartUnderPointer);
        }
    }

    /// <summary>
    /// The physics come back first, so that a receiver that takes the drop can hold it still.
    /// The first receiver that takes it ends the drop; every character interaction hears of it.
    /// </summary>
    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if (!isDragging)
        {
            return;
        }
        isDragging = false;
        interactableRigidbody.isKinematic = false;
        SetObjectUnderPointer(eventData.pointerCurrentRaycast.gameObject);

        bool isTaken = false;
        foreach (ReceiverReaction receiverReaction in receiverReactions)
        {
            isTaken = isTaken || receiverReaction.OnDropOver(this);
        }
        foreach (CharacterInteraction characterInteraction in characterInteractions)
        {
            characterInteraction.OnDropOverCharacter(characterUnderPointer, bodyPartUnderPointer);
        }
        receiverReactions.Clear();
        characterInteractions.Clear();
        objectUnderPointer = null;
    }

    /// <summary>
    /// On leaving an object its reactions hear OnDragExit; on coming over one, each reaction there
    /// and, over another character's body-part receiver, each interaction here is asked once
    /// whether it reacts.
    /// </summary>
    private void SetObjectUnderPointer(GameObject newObject)
    {
        if (newObject == objectUnderPointer)
        {
            return;
        }
        foreach (ReceiverReaction receiverReaction in receiverReactions)
        {
            receiverReaction.OnDragExit(this);
        }
        foreach (CharacterInteraction characterInteraction in characterInteractions)
        {
            characterInteraction.OnDragExitCharacter(characterUnderPointer, bodyPartUnderPointer);
        }
        receiverReactions.Clear();
        characterInteractions.Clear();
        objectUnderPointer = newObject;
        bodyPartUnderPointer = CharacterBodyPart.None;
        if (newObject == null)
        {
            return;
        }

        foreach (ReceiverReaction receiverReaction in newObject.GetComponents<ReceiverReaction>())
        {
            if (receiverReaction.CheckReactionConditions(this))
            {
                receiverReactions.Add(receiverReaction);
            }
        }

        characterUnderPointer = newObject.GetComponentInParent<CharacterProperty>();
        if (characterUnderPointer != null && characterUnderPointer != character)
        {
            for (CharacterBodyPart bodyPart = CharacterBodyPart.Head; bodyPart <= CharacterBodyPart.RightArm; bodyPart++)
            {
                if (characterUnderPointer.GetReceiver(bodyPart) == newObject.transform)
                {
                    bodyPartUnderPointer = bodyPart;
                }
            }
        }
        if (bodyPartUnderPointer != CharacterBodyPart.None)
        {
            foreach (CharacterInteraction characterInteraction in GetComponents<CharacterInteraction>())
            {
                if (characterInteraction.CheckReactionConditions(characterUnderPointer, bodyPartUnderPointer))
                {
                    characterInteractions.Add(characterInteraction);
                }
            }
        }
    }
}
