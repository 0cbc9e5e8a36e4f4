/*
 * Holds one dragged character in a fixed spot chosen by the character's age, and lets it go again.
 * CheckReactionConditions picks the spot and remembers the candidate. The drag handlers forward to
 * every ICharacterCaptorEvents component on the same object, and a drop of that same candidate
 * calls CaptureCharacter. Capturing freezes the character's physics and touch, parents it under
 * transformParentWhenCaptured and opens the captor's own touch detector; ReleaseCapturedCharacter
 * undoes all of this. Sounds play only after the game state has reached Playing.
 */
using UnityEngine;

public class CharacterCaptor : ReceiverReaction
{
    [Header("Character Spots")]
    [Space(12)]
    public CharacterCaptorSpot[] characterSpots;
    [Header("Transform Parent when captured")]
    [Space(12)]
    public Transform transformParentWhenCaptured;

    [Header("Captor Restrictions")]
    [Space(12)]
    public bool allowGrabInteractables;
    public bool allowChangeOutfit = true;
    public bool allowEdiblesAndDrinks = true;

    [Header("Delta on releasing character")]
    [Space(12)]
    public Vector3 deltaOnReleasing;

    public Interactable characterCaptured { get; private set; }

    private ICharacterCaptorEvents[] captureCharacterEvents;
    private CharacterCaptorSpot capturedCharacterSpot;
    private LogicLockerCollider characterCaptorTouchLogicLocker;
    private CharacterCaptorTouchDetector characterCaptorTouchDetector;
    /// <summary>
    /// Set once the game state is Playing and never cleared by this class, so captures made before
    /// that are silent.
    /// </summary>
    private bool isGameStarted;

    /// <summary>
    /// Accepts a character only while the captor is empty. As a side effect it sets
    /// capturedCharacterSpot, which CaptureCharacter reads, and interactableToReact, which the drag
    /// and drop handlers compare against.
    /// </summary>
    public override bool CheckReactionConditions(Interactable interactable)
    {
        if (interactable.character && characterCaptured == null)
        {
            for (int i = 0; i < characterSpots.Length; i++)
            {
                if (interactable.character.characterAge == characterSpots[i].characterAge)
                {
                    capturedCharacterSpot = characterSpots[i];
                    interactableToReact = interactable;
                    return true;
                }
            }
        }
        return false;
    }

    public override bool OnDragOver(Interactable interactable, bool isCapturedByOtherReceiver = false)
    {
        if (interactableToReact == interactable)
        {
            foreach (ICharacterCaptorEvents receiver in captureCharacterEvents)
            {
                receiver.OnDragCharacterOver(interactable);
            }
        }
        return false;
    }

    public override void OnDragExit(Interactable interactable)
    {
        if (interactableToReact == interactable)
        {
            foreach (ICharacterCaptorEvents receiver in captureCharacterEvents)
            {
                receiver.OnDragCharacterExit(interactable);
            }
            // Cleared so that a later drop needs a fresh condition check.
            interactableToReact = null;
        }
    }

    public override bool OnDropOver(Interactable interactable)
    {
        if (interactableToReact == interactable)
        {
            CaptureCharacter(interactable);
            interactableToReact = null;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads capturedCharacterSpot, so CheckReactionConditions must have chosen a spot first. Event
    /// receivers get playSound &amp;&amp; isGameStarted, which matches the sound check below.
    /// </summary>
    public void CaptureCharacter(Interactable interactable, bool playSound = true)
    {
        // Turns off the character's collisions with other interactables and its touch input, so it
        // can't be dragged out of the spot.
        interactable.betweenInteractablesCollider.enabled = false;
        interactable.touchDetector.SetActive(false);
        interactable.character.SetTouchDetectorsState(false);
        characterCaptured = interactable;
        interactable.character.stateController.SetState(capturedCharacterSpot.characterState);
        // Velocity is zeroed and the body is made kinematic, so physics no longer moves it away
        // from the spot set below.
        interactable.interactableRigidbody.useGravity = false;
        interactable.interactableRigidbody.velocity = Vector3.zero;
        interactable.interactableRigidbody.isKinematic = true;
        interactable.transform.SetParent(transformParentWhenCaptured);
        interactable.transform.localPosition = capturedCharacterSpot.characterPosition;
        interactable.transform.localRotation = Quaternion.Euler(capturedCharacterSpot.characterRotation);

        foreach (ICharacterCaptorEvents captorEvent in captureCharacterEvents)
        {
            captorEvent.OnCharacterCaptured(interactable, playSound && isGameStarted);
        }

        // WearableProperty reads this captor reference to apply the restrictions above.
        characterCaptured.character.SetCaptor(this);

        // The captor's touch detector opens while it holds someone, through its
        // LogicLockerCollider if there is one and otherwise by enabling the collider directly.
        if (characterCaptorTouchLogicLocker != null)
        {
            characterCaptorTouchLogicLocker.RemoveLock();
        }
        else
        {
            characterCaptorTouchDetector.touchCollider.enabled = true;
        }

        if (isGameStarted && playSound)
        {
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.characterCaptured);
        }
    }

    /// <summary>
    /// When eventData is given, the current touch is handed to the released character and receivers
    /// are told the release came from a touch.
    /// </summary>
    public void ReleaseCapturedCharacter(UnityEngine.EventSystems.PointerEventData eventData = null)
    {
        if (characterCaptured != null)
        {
            characterCaptured.betweenInteractablesCollider.enabled = true;
            characterCaptured.character.stateController.SetState(CharacterState.Idle);
            characterCaptured.interactableRigidbody.isKinematic = false;
            characterCaptured.interactableRigidbody.useGravity = true;
            characterCaptured.transform.SetParent(CalviLioKit.Singleton<SceneNavigationController>.instance.actualLocation.interactablesGroup);
            characterCaptured.transform.localRotation = Quaternion.identity;
            characterCaptured.view.transform.localPosition = Vector3.zero;
            characterCaptured.view.transform.localRotation = Quaternion.identity;
            characterCaptured.transform.position = characterCaptured.transform.position + deltaOnReleasing;
            characterCaptured.touchDetector.SetActive(true);
            characterCaptured.character.SetTouchDetectorsState(true);

            if (eventData != null)
            {
                Interactable.TransferTouch(eventData, characterCaptured.gameObject);
            }

            foreach (ICharacterCaptorEvents captorEvent in captureCharacterEvents)
            {
                captorEvent.OnCharacterReleased(characterCaptured, eventData != null);
            }

            // Cleared only after the receivers have been told, so they still see the character.
            characterCaptured.character.SetCaptor(null);
            characterCaptured = null;

            // Mirrors the capture by adding the lock back or disabling the collider.
            if (characterCaptorTouchLogicLocker != null)
            {
                characterCaptorTouchLogicLocker.AddLock();
            }
            else
            {
                characterCaptorTouchDetector.touchCollider.enabled = false;
            }
        }
    }

    private void OnGameStateChanged()
    {
        GameState newState = GameManager.instance.gameState;

        if (newState == GameState.Playing)
        {
            isGameStarted = true;
        }
    }

    private void Awake()
    {
        captureCharacterEvents = GetComponents<ICharacterCaptorEvents>();
        characterCaptorTouchDetector = GetComponentInChildren<CharacterCaptorTouchDetector>();

        if (characterCaptorTouchDetector != null)
        {
            characterCaptorTouchLogicLocker = characterCaptorTouchDetector.gameObject.GetComponent<LogicLockerCollider>();
        }
    }

    private void OnEnable()
    {
        // Catches a game that is already Playing when this object is enabled; the subscription
        // made in Start covers later changes.
        OnGameStateChanged();
    }

    private void Start()
    {
        // The touch detector starts closed unless a character was captured before Start.
        if (characterCaptured == null)
        {
            if (characterCaptorTouchLogicLocker != null)
            {
                characterCaptorTouchLogicLocker.AddLock();
            }
            else
            {
                characterCaptorTouchDetector.touchCollider.enabled = false;
            }
        }

        GameManager.instance.gameStateChanged += OnGameStateChanged;
    }
}
