/*
 * Drives one character's animation, face and receiver layout from a single CharacterState value.
 * SetState is the hub: it stops any playing voice and the random-pose coroutine, clears the pose
 * triggers, then for each state fires animator triggers, swaps eye and mouth containers and starts
 * coroutines or timed sequences. It then moves the receiver transforms to match the character's
 * age and restarts the blink loop. Transient states such as Eating leave characterState unchanged
 * and end by calling SetState with it again, which returns the character to its previous posture.
 * Awake caches components and hashes, then enters Idle; it needs CharacterProperty and
 * CharacterVoices on this object and an Animator on the interactable's view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CalviLioKit;

/// <summary>
/// Values passed to SetState; only Idle, Seated, SeatedHappy, LyingDown and LyingDownHappy are
/// stored in characterState, while the others act on top of the stored posture.
/// </summary>
public enum CharacterState
{
    Idle,
    Seated,
    SeatedHappy,
    ChangingClothes,
    InSelectionBar,
    OpeningMouth,
    Eating,
    Drinking,
    LyingDown,
    LyingDownHappy,
}

public class CharacterStateController : MonoBehaviour
{
    // References
    [HideInInspector]
    public bool isOpeningMouth;

    // Character references
    private CharacterProperty character;
    private CharacterVoices characterVoices;
    private Animator characterAnimator;

    // Private References
    private Tweener blinkTweener;
    /// <summary>
    /// Kept so SetState can stop the running ShowRandomPose loop before another one is started.
    /// </summary>
    private IEnumerator randomPoseCoroutine;
    /// <summary>
    /// Last source returned by a voice or sound call; SetState stops it so the sound of one state
    /// does not run into the next.
    /// </summary>
    private AudioSource characterAudioSource;

    // Animator Hashes
    private int positionStandHash;
    /// <summary>
    /// This and the neighbouring int fields are animator parameter ids, computed once in Awake from
    /// parameter names.
    /// </summary>
    private int positionSitHash;
    private int positionRockingHash;
    private int positionSleepingHash;
    private int randomPose1Hash;
    private int randomPose2Hash;
    private int randomPose3Hash;
    private int randomPose4Hash;
    private int randomPoseShrugHash;
    private int clapHash;
    private int randomLike1Hash;
    private int randomLike2Hash;
    private int randomLike3Hash;
    private int dressUpHash;
    private int lookLeftHash;
    private int lookRightHash;
    private int animalEatingHash;
    private int animalStopEatingHash;

    // Properties
    public CharacterState characterState { get; private set; }

    /// <summary>
    /// Switches the character to a new state. Beyond the switch itself, every call also kills and
    /// restarts the blink tween and repositions receivers, so calling it again with the current
    /// state fully refreshes eyes, mouth, receivers and idle poses. The look bools and the animal
    /// eating triggers are not reset here.
    /// </summary>
    public void SetState(CharacterState newState)
    {
        // Coroutines cannot be started on an inactive object, so the whole call is skipped,
        // including the state change.
        if(!gameObject.activeInHierarchy) {
            return;
        }
        if (characterAudioSource != null) {
            characterAudioSource.Stop();
        }
        if(randomPoseCoroutine != null) {
            StopCoroutine(randomPoseCoroutine);
        }

        // Reset all triggers
        characterAnimator.ResetTrigger(positionStandHash);
        characterAnimator.ResetTrigger(positionSitHash);
        characterAnimator.ResetTrigger(positionRockingHash);
        characterAnimator.ResetTrigger(positionSleepingHash);
        characterAnimator.ResetTrigger(randomPose1Hash);
        characterAnimator.ResetTrigger(randomPose2Hash);
        characterAnimator.ResetTrigger(randomPose3Hash);
        characterAnimator.ResetTrigger(randomPose4Hash);
        characterAnimator.ResetTrigger(randomPoseShrugHash);
        characterAnimator.ResetTrigger(clapHash);
        characterAnimator.ResetTrigger(randomLike1Hash);
        characterAnimator.ResetTrigger(randomLike2Hash);
        characterAnimator.ResetTrigger(randomLike3Hash);
        characterAnimator.ResetTrigger(dressUpHash);

        // ChangingClothes, InSelectionBar, OpeningMouth, Eating and Drinking do not assign
        // characterState, so the stored posture survives them and later decides what
        // ShowDressingAnimation and the eating sequences return to.
        switch (newState)
        {
            case CharacterState.Idle:
                SetMouthVisible(false);
                characterAnimator.SetTrigger(positionStandHash);
                // A new iterator starts the pose wait from zero rather than resuming the stopped
                // one.
                randomPoseCoroutine = ShowRandomPose();
                StartCoroutine(randomPoseCoroutine);
                characterState = newState;
                ShowEyesNormal();
                break;
            case CharacterState.Seated:
                SetMouthVisible(false);
                characterAnimator.SetTrigger(positionSitHash);
                randomPoseCoroutine = ShowRandomPose();
                StartCoroutine(randomPoseCoroutine);
                characterState = newState;
                ShowEyesNormal();
                break;
            case CharacterState.SeatedHappy:
                SetMouthVisible(false);
                characterAnimator.SetTrigger(positionSitHash);
                randomPoseCoroutine = ShowRandomPose();
                StartCoroutine(randomPoseCoroutine);
                characterState = newState;
                ShowEyesSmile();
                break;
            case CharacterState.ChangingClothes:
                SetMouthVisible(false);
                randomPoseCoroutine = ShowRandomPose();
                StartCoroutine(randomPoseCoroutine);
                // Within the first two seconds after level load no dressing reaction plays; after
                // that the reaction depends on the stored posture.
                if (Time.timeSinceLevelLoad > 2) {
                    ShowDressingAnimation();
                }
                break;
            case CharacterState.InSelectionBar:
                SetMouthVisible(false);
                characterAnimator.SetTrigger(positionStandHash);
                break;
            case CharacterState.OpeningMouth:
                SetMouthVisible(true);
                // Stored so the next SetState can stop the voice.
                characterAudioSource = characterVoices.PlayOpenMouthVoice();
                break;
            case CharacterState.Eating:
                // The mouth is driven by the eating sequence itself, so SetMouthVisible is not
                // called here.
                ShowEatingAnimation();
                break;
            case CharacterState.Drinking:
                SetMouthVisible(true);
                characterAudioSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.characterDrinking, SoundKitChannel.SFX_CHANNEL);
                break;
            case CharacterState.LyingDown:
                SetMouthVisible(false);
                characterAnimator.SetTrigger(positionSleepingHash);
                characterState = newState;
                break;
            case CharacterState.LyingDownHappy:
                SetMouthVisible(false);
                characterAnimator.SetTrigger(positionSleepingHash);
                characterState = newState;
                ShowEyesSmile();
                break;
        }

        // Killing the previous loop first and resetting the eye scale keeps a half-closed eye from
        // sticking and prevents two blink loops from running at once.
        if (blinkTweener != null) {
            blinkTweener.Kill();
            character.containerEyesNormal.localScale = Vector3.one;
        }

        // States without a case in SetReceiversPosition leave the receivers where they were.
        SetReceiversPosition(newState);

        Blink();
    }

    /// <summary>
    /// Returns true only when asked about Eating while the stored state is Idle or Seated; any
    /// other requested state gives false.
    /// </summary>
    public bool CheckIfStandOrSit(CharacterState newState)
    {
        switch (newState)
        {
            case CharacterState.Eating:
                return characterState == CharacterState.Idle || characterState == CharacterState.Seated;
        }
        return false;
    }

    /// <summary>
    /// The look direction is mirrored: the left arm makes the character look right and the right
    /// arm makes it look left. Any other body part leaves both bools as they were.
    /// </summary>
    public void LookAtHand(CharacterBodyPart bodyPart)
    {
        if(bodyPart == CharacterBodyPart.LeftArm)
        {
            characterAnimator.SetBool(lookLeftHash, false);
            characterAnimator.SetBool(lookRightHash, true);
        } else if (bodyPart == CharacterBodyPart.RightArm) {
            characterAnimator.SetBool(lookLeftHash, true);
            characterAnimator.SetBool(lookRightHash, false);
        }
    }

    /// <summary>
    /// Clears both look bools, undoing LookAtHand whichever side it set.
    /// </summary>
    public void StopLookingHand()
    {
        characterAnimator.SetBool(lookLeftHash, false);
        characterAnimator.SetBool(lookRightHash, false);
    }

    #region Face Expressions

    /// <summary>
    /// When infected, the sick eyes replace the normal ones if that container exists; otherwise the
    /// normal eyes stay. Smile and surprise eyes are hidden in every branch.
    /// </summary>
    public void ShowEyesNormal()
    {
        if(character.disease != null && character.disease.isInfected)
        {
            character.containerEyesSmile.gameObject.SetActive(false);
            character.containerEyesSuprise.gameObject.SetActive(false);

            if(character.containerEyesSick != null)
            {
                character.containerEyesNormal.gameObject.SetActive(false);
                character.containerEyesSick.gameObject.SetActive(true);
            } else {
                character.containerEyesNormal.gameObject.SetActive(true);               
            }
        } else {
            character.containerEyesNormal.gameObject.SetActive(true);
            character.containerEyesSmile.gameObject.SetActive(false);
            character.containerEyesSuprise.gameObject.SetActive(false);

            if(character.containerEyesSick != null)
            {
                character.containerEyesSick.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sick eyes are hidden here even when the character is infected.
    /// </summary>
    public void ShowEyesSmile()
    {
        character.containerEyesNormal.gameObject.SetActive(false);
        character.containerEyesSmile.gameObject.SetActive(true);
        character.containerEyesSuprise.gameObject.SetActive(false);

        if (character.containerEyesSick != null) {
            character.containerEyesSick.gameObject.SetActive(false);
        }
    }

    public void ShowEyesSurprise()
    {
        character.containerEyesNormal.gameObject.SetActive(false);
        character.containerEyesSmile.gameObject.SetActive(false);
        character.containerEyesSuprise.gameObject.SetActive(true);

        if (character.containerEyesSick != null) {
            character.containerEyesSick.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Showing the mouth hides the sick mouth. Hiding it shows the sick mouth only when the disease
    /// component reports an infection. Both containers are optional and are skipped when null.
    /// </summary>
    public void SetMouthVisible(bool isMouthVisible)
    {
        if(character.containerMouth != null) {
            character.containerMouth.gameObject.SetActive(isMouthVisible);
        }

        if (isMouthVisible) {
            if(character.containerMouthSick != null) {
                character.containerMouthSick.gameObject.SetActive(false);
            }
        } else {
            if(character.containerMouthSick != null) {
                if (character.disease != null && character.disease.isInfected) {
                    character.containerMouthSick.gameObject.SetActive(true);
                } else {
                    character.containerMouthSick.gameObject.SetActive(false);
                }
            } 
        }

        isOpeningMouth = isMouthVisible;
    }

    #endregion

    #region Receiver Position Management

    /// <summary>
    /// Places the head, body, face and arm receivers for each posture and CharacterAge. Arm
    /// receivers are mirrored on x; for example, an Adult standing puts the left arm at (0.6, 0.76,
    /// -0.16) and the right arm at (-0.6, 0.76, -0.16). NonHumanoid only moves the head receiver,
    /// and any other state or age leaves all receivers unchanged.
    /// </summary>
    private void SetReceiversPosition(CharacterState newState)
    {
        switch(newState)
        {
            case CharacterState.Idle:
                if(character.characterAge == CharacterAge.Adult) {
                    character.headReceiver.localPosition = Vector3.zero;
                    character.bodyReceiver.localPosition = Vector3.zero;
                    character.faceReceiver.localPosition = Vector3.zero;
                    character.leftArmReceiver.localPosition = new Vector3(0.6f, 0.76f, -0.16f);
                    character.rightArmReceiver.localPosition = new Vector3(-0.6f, 0.76f, -0.16f);
                }
                else if (character.characterAge == CharacterAge.Teen) {
                    character.headReceiver.localPosition = Vector3.zero;
                    character.bodyReceiver.localPosition = Vector3.zero;
                    character.faceReceiver.localPosition = Vector3.zero;
                    character.leftArmReceiver.localPosition = new Vector3(0.5f, 0.48f, -0.1f);
                    character.rightArmReceiver.localPosition = new Vector3(-0.5f, 0.48f, -0.1f);
                }
                else if (character.characterAge == CharacterAge.Kid) {
                    character.headReceiver.localPosition = Vector3.zero;
                    character.bodyReceiver.localPosition = Vector3.zero;
                    character.faceReceiver.localPosition = Vector3.zero;
                    character.leftArmReceiver.localPosition = new Vector3(0.45f, 0.29f, -0.1f);
                    character.rightArmReceiver.localPosition = new Vector3(-0.45f, 0.29f, -0.1f);
                }
                else if (character.characterAge == CharacterAge.Baby) {
                    character.headReceiver.localPosition = Vector3.zero;
                    character.bodyReceiver.localPosition = Vector3.zero;
                    character.faceReceiver.localPosition = Vector3.zero;
                    character.leftArmReceiver.localPosition = new Vector3(0.45f, 0.13f, -0.03f);
                    character.rightArmReceiver.localPosition = new Vector3(-0.45f, 0.13f, -0.03f);
                } else if (character.characterAge == CharacterAge.NonHumanoid) {
                    character.headReceiver.localPosition = Vector3.zero;
                }
                break;
            case CharacterState.Seated:
            // Seated lowers the head, body and face receivers by the same y offset for each age:
            // -0.4 for Adult, -0.2 for Teen and -0.1 for Kid. Baby keeps them at zero, so its
            // values match standing.
            case CharacterState.SeatedHappy:
                if (character.characterAge == CharacterAge.Adult) {
                    character.headReceiver.localPosition = new Vector3(0f, -0.4f, 0f);
                    character.bodyReceiver.localPosition = new Vector3(0f, -0.4f, 0f);
                    character.faceReceiver.localPosition = new Vector3(0f, -0.4f, 0f);
                    character.leftArmReceiver.localPosition = new Vector3(0.6f, 0.32f, -0.16f);
                    character.rightArmReceiver.localPosition = new Vector3(-0.6f, 0.32f, -0.16f);
                }
                else if (character.characterAge == CharacterAge.Teen) {
                    character.headReceiver.localPosition = new Vector3(0f, -0.2f, 0f);
                    character.bodyReceiver.localPosition = new Vector3(0f, -0.2f, 0f);
                    character.faceReceiver.localPosition = new Vector3(0f, -0.2f, 0f);
                    character.leftArmReceiver.localPosition = new Vector3(0.5f, 0.17f, -0.1f);
                    character.rightArmReceiver.localPosition = new Vector3(-0.5f, 0.17f, -0.1f);
                }
                else if (character.characterAge == CharacterAge.Kid) {
                    character.headReceiver.localPosition = new Vector3(0f, -0.1f, 0f);
                    character.bodyReceiver.localPosition = new Vector3(0f, -0.1f, 0f);
                    character.faceReceiver.localPosition = new Vector3(0f, -0.1f, 0f);
                    character.leftArmReceiver.localPosition = new Vector3(0.45f, 0.13f, -0.1f);
                    character.rightArmReceiver.localPosition = new Vector3(-0.45f, 0.13f, -0.1f);
                }
                else if (character.characterAge == CharacterAge.Baby) {
                    character.headReceiver.localPosition = Vector3.zero;
                    character.bodyReceiver.localPosition = Vector3.zero;
                    character.faceReceiver.localPosition = Vector3.zero;
                    character.leftArmReceiver.localPosition = new Vector3(0.45f, 0.13f, -0.03f);
                    character.rightArmReceiver.localPosition = new Vector3(-0.45f, 0.13f, -0.03f);
                } else if (character.characterAge == CharacterAge.NonHumanoid) {
                    character.headReceiver.localPosition = Vector3.zero;
                }
                break;
            case CharacterState.LyingDown:
            case CharacterState.LyingDownHappy:
                if (character.characterAge == CharacterAge.Adult) {
                    character.headReceiver.localPosition = new Vector3(0f, -1.1f, 1f);
                    character.bodyReceiver.localPosition = new Vector3(0f, -0.3f, -0.3f);
                    character.faceReceiver.localPosition = new Vector3(0, -0.9f, 0.9f);
                    character.leftArmReceiver.localPosition = new Vector3(0.6f, 0.1f, -0.05f);
                    character.rightArmReceiver.localPosition = new Vector3(-0.6f, 0.1f, -0.05f);
                }
                else if (character.characterAge == CharacterAge.Teen) {
                    character.headReceiver.localPosition = new Vector3(0f, -0.7f, 0.6f);
                    character.bodyReceiver.localPosition = new Vector3(0f, -0.2f, -2f);
                    character.faceReceiver.localPosition = new Vector3(0f, -0.5f, 0.4f);
                    character.leftArmReceiver.localPosition = new Vector3(0.5f, 0.1f, -0.3f);
                    character.rightArmReceiver.localPosition = new Vector3(-0.5f, 0.1f, -0.3f);
                }
                else if (character.characterAge == CharacterAge.Kid) {
                    character.headReceiver.localPosition = new Vector3(0f, -0.5f, 0.4f);
                    character.bodyReceiver.localPosition = new Vector3(0f, -0.1f, -0.2f);
                    character.faceReceiver.localPosition = new Vector3(0, -0.3f, 0.5f);
                    character.leftArmReceiver.localPosition = new Vector3(0.45f, 0.1f, -0.25f);
                    character.rightArmReceiver.localPosition = new Vector3(-0.45f, 0.1f, -0.25f);
                }
                else if (character.characterAge == CharacterAge.Baby) {
                    character.headReceiver.localPosition = new Vector3(0f, -0.2f, 0.5f);
                    character.bodyReceiver.localPosition = Vector3.zero;
                    character.faceReceiver.localPosition = new Vector3(0, -0.1f, 0.35f);
                    character.leftArmReceiver.localPosition = new Vector3(0.45f, 0.09f, 0f);
                    character.rightArmReceiver.localPosition = new Vector3(-0.45f, 0.09f, 0f);
                } else if (character.characterAge == CharacterAge.NonHumanoid) {
                    character.headReceiver.localPosition = new Vector3(-0.1f, -0.16f, -0.2f);
                }
                break;
        }
    }

    #endregion

    #region Animations

    /// <summary>
    /// Waits a random 2 to 4 seconds, then squashes the normal eyes to 0.05 height in 0.05 s and
    /// back again (two yoyo loops, about 0.1 s). OnComplete then schedules the next blink, so a
    /// single call keeps blinking until blinkTweener is killed. Only the normal eye container is
    /// scaled.
    /// </summary>
    private void Blink()
    {
        float randomBlinkDuration = Random.Range(2f, 4f);

        blinkTweener = character.containerEyesNormal.DOScaleY(0.05f, 0.05f)
            .SetLoops(2, LoopType.Yoyo)
            .SetDelay(randomBlinkDuration)
            .OnComplete(Blink);
    }

    /// <summary>
    /// Non-humanoids play the animal eating trigger for 5 seconds, then the stop trigger. Others
    /// flash the mouth open and shut four times in 0.2 s steps, about 1.6 s in total, while the
    /// eating sound plays. Both paths end by calling SetState with the stored characterState, which
    /// restores the posture's eyes, mouth, receivers and poses.
    /// </summary>
    private void ShowEatingAnimation()
    {
        if (character.characterAge == CharacterAge.NonHumanoid) {
            // Clears a stop trigger left over from an earlier meal so it cannot end this one at
            // once.
            characterAnimator.ResetTrigger(animalStopEatingHash);
            characterAnimator.SetTrigger(animalEatingHash);

            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(5f);
            sequence.AppendCallback(() => {
                characterAnimator.SetTrigger(animalStopEatingHash);
            });
            sequence.AppendCallback(() => {
                SetState(characterState);
            });
        } else {
            Sequence sequence = DOTween.Sequence();
            sequence.AppendCallback(() => {
                character.containerMouth.gameObject.SetActive(true);
            });
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(() => {
                character.containerMouth.gameObject.SetActive(false);
            });
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(() => {
                character.containerMouth.gameObject.SetActive(true);
            });
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(() => {
                character.containerMouth.gameObject.SetActive(false);
            });
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(() => {
                character.containerMouth.gameObject.SetActive(true);
            });
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(() => {
                character.containerMouth.gameObject.SetActive(false);
            });
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(() => {
                character.containerMouth.gameObject.SetActive(true);
            });
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(() => {
                character.containerMouth.gameObject.SetActive(false);
            });
            sequence.AppendInterval(0.2f);
            sequence.AppendCallback(() => {
                SetState(characterState);
            });
            // Stored so a later SetState can stop the eating sound; the non-humanoid path plays no
            // sound.
            characterAudioSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.characterEating, SoundKitChannel.VOICE_CHANNEL);
        }

    }

    #endregion

    #region Photoset Expression Setting

    /// <summary>
    /// Rolls Random.Range(0, 5), giving 0 to 4. Standing with empty hands, rolls 0, 1 and 2 fire
    /// the three like triggers (1 and 2 also emit love particles), while 3 or 4 fire dress-up with
    /// a dubious voice 0.5 s later. Standing while holding something always gives dress-up. Seated,
    /// a clap plays only with empty hands and a roll of 0 or 1, a 2 in 5 chance. Any other stored
    /// state does nothing.
    /// </summary>
    void ShowDressingAnimation()
    {
        int random = Random.Range(0, 5);
        if (characterState == CharacterState.Idle) {
            if (GetIfHandsEmpty()) {
                if (random == 0) {
                    characterAnimator.SetTrigger(randomLike1Hash);
                }
                else if (random == 1) {
                    characterAnimator.SetTrigger(randomLike2Hash);
                    ShowSomeLove();
                }
                else if (random == 2) {
                    characterAnimator.SetTrigger(randomLike3Hash);
                    ShowSomeLove();
                }
                else {
                    characterAnimator.SetTrigger(dressUpHash);
                    DOVirtual.DelayedCall(0.5f, () => PlayDubiousVoice());
                }
            }
            else {
                characterAnimator.SetTrigger(dressUpHash);
                DOVirtual.DelayedCall(0.5f, () => PlayDubiousVoice());
            }
        }
        else if (characterState == CharacterState.Seated) {
            if (GetIfHandsEmpty() && random < 2) {
                characterAnimator.SetTrigger(clapHash);
            }
        }
    }

    private void ShowSomeLove()
    {
        // Particles appear at the head container's world position.
        EffectsController.instance.ShowLoveParticles(character.containerHead.position);
    }

    private void PlayDubiousVoice()
    {
        // Stored like the other voices so the next SetState can stop it.
        characterAudioSource = characterVoices.PlayDubiousVoice();
    }

    #endregion

    #region Random Poses

    /// <summary>
    /// Runs until SetState stops it. Every 9 to 12 seconds it rolls 0 to 9: values 2, 3 and 4 fire
    /// a pose, 1 and 5 fire one only when both hands are empty, and the other five values do
    /// nothing, so about half the waits pass without a pose.
    /// </summary>
    IEnumerator ShowRandomPose()
    {
        while (true) {
            yield return new WaitForSeconds(9f + Random.Range(0f, 3f));
            int randomNum = Random.Range(0, 10);
            if (randomNum == 1 && GetIfHandsEmpty()) {
                characterAnimator.SetTrigger(randomPose1Hash);
            }
            else if (randomNum == 2) {
                characterAnimator.SetTrigger(randomPose2Hash);
            }
            else if (randomNum == 3) {
                characterAnimator.SetTrigger(randomPose3Hash);
            }
            else if (randomNum == 4) {
                characterAnimator.SetTrigger(randomPose4Hash);
            }
            else if (randomNum == 5 && GetIfHandsEmpty()) {
                characterAnimator.SetTrigger(randomPoseShrugHash);
            }
        }
    }
    #endregion

    #region Auxiliary Methods

    /// <summary>
    /// Hands count as empty only when neither hand holds an interactable reference.
    /// </summary>
    private bool GetIfHandsEmpty()
    {
        return !character.leftHandInteractable && !character.rightHandInteractable;
    }

    #endregion

    #region MonoBehaviour Methods

    /// <summary>
    /// The order matters: character must be fetched before the Animator, and every hash must be set
    /// before SetState(Idle) uses them.
    /// </summary>
    void Awake()
    {

        // References cast
        character = GetComponent<CharacterProperty>();
        characterVoices = GetComponent<CharacterVoices>();
        // The Animator sits on the interactable's view object, not on this GameObject.
        characterAnimator = character.interactable.view.GetComponent<Animator>();

        // Hash Setting
        positionStandHash = Animator.StringToHash("PositionStand");
        positionSitHash = Animator.StringToHash("PositionSit");
        positionRockingHash = Animator.StringToHash("PositionStand");
        positionSleepingHash = Animator.StringToHash("PositionSleeping");
        randomPose1Hash = Animator.StringToHash("RandomPose1");
        randomPose2Hash = Animator.StringToHash("RandomPose2");
        randomPose3Hash = Animator.StringToHash("RandomPose3");
        randomPose4Hash = Animator.StringToHash("RandomPose4");
        randomPoseShrugHash = Animator.StringToHash("RandomPoseShrug");
        clapHash = Animator.StringToHash("Clap");
        randomLike1Hash = Animator.StringToHash("RandomLike1");
        randomLike2Hash = Animator.StringToHash("RandomLike2");
        randomLike3Hash = Animator.StringToHash("RandomLike3");
        dressUpHash = Animator.StringToHash("DressUp");
        lookLeftHash = Animator.StringToHash("LookLeft");
        lookRightHash = Animator.StringToHash("LookRight");
        animalEatingHash = Animator.StringToHash("AnimalEat");
        animalStopEatingHash = Animator.StringToHash("AnimalStopEating");

        // Entering Idle also starts the random-pose coroutine and the blink loop.
        SetState(CharacterState.Idle);

    }

    #endregion

}
