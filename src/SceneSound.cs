/*
 * A scene-wide singleton that holds the audio clips other scripts play, such as characterCaptured
 * for CharacterCaptor, and that runs the background music. Start begins the playlist. PlayMusic
 * plays the next track through GameManager's soundKit on the music channel and schedules itself
 * again one second after that track ends. ChangeMusic fades the current track out and moves on
 * early.
 */
using UnityEngine;
using DG.Tweening;

public class SceneSound : CalviLioKit.Singleton<SceneSound>
{
    [Header("Music & Ambiance Sounds")]
    public AudioClip[] backgroundMusics;
    [HideInInspector]
    public AudioSource musicSource;
    [HideInInspector]
    public AudioSource ambianceSource;

    [Header("Generic Sounds")]
    public AudioClip OnTapSound;
    public AudioClip OnSuccess;
    public AudioClip OnDrag;
    public AudioClip OnDrop;

    [Header("UI Sounds")]
    public AudioClip GenericButton;
    public AudioClip OpenWindow;
    public AudioClip CloseWindow;
    public AudioClip ParentalGateRightButton;
    public AudioClip ParentalGateWrongButton;
    public AudioClip ParentalGateSuccess;
    public AudioClip ChangeRoom;

    [Header("Character Generic Sounds")]
    public AudioClip characterClap;
    /// <summary>
    /// CharacterCaptor plays this when a character is captured after the game reaches Playing.
    /// </summary>
    public AudioClip characterCaptured;
    
    [Header("Character Open Mouth Sounds")]
    public AudioClip adultMaleOpenMouth;
    public AudioClip adultFemaleOpenMouth;
    public AudioClip teenMaleOpenMouth;
    public AudioClip teenFemaleOpenMouth;
    public AudioClip kidMaleOpenMouth;
    public AudioClip kidFemaleOpenMouth;
    
    [Header("Character Generic Sounds")]
    public AudioClip characterDrinking;
    public AudioClip characterEating;
    
    [Header("Character Pickup Sounds")]
    public AudioClip adultMalePickup;
    public AudioClip adultFemalePickup;
    public AudioClip teenMalePickup;
    public AudioClip teenFemalePickup;
    public AudioClip kidMalePickup;
    public AudioClip kidFemalePickup;
    public AudioClip babyPickup;
    public AudioClip cat1Pickup;
    public AudioClip cat2Pickup;
    public AudioClip dog1Pickup;
    public AudioClip dog2Pickup;
    public AudioClip pig1Pickup;
    public AudioClip pig2Pickup;
    public AudioClip droidPickup;
    
    [Header("Character Dubious Sounds")]
    public AudioClip adultMaleDubious;
    public AudioClip adultFemaleDubious;
    public AudioClip teenMaleDubious;
    public AudioClip teenFemaleDubious;
    public AudioClip kidMaleDubious;
    public AudioClip kidFemaleDubious;
    public AudioClip babyDubious;
    
    [Header("Hotel")]
    public AudioClip taxiOpensDoor;
    public AudioClip taxiOpensTrunk;
    public AudioClip taxiClosesDoor;
    public AudioClip taxiDrivesAway;
    public AudioClip flushToilet;
    public AudioClip slime;
    
    /** HOSPITAL **/
    
    [Header("----- HOSPITAL -----"), Space(8)]
    [Header("Generic"), Space(4), Space(24)]
    public AudioClip clockClip;
    public AudioClip smokeBurst, liquidRefill, vendingMachineServed, bedLifted, bedRaised, heartMonitor, machineError, characterInfected, characterCured;
    
    [Header("Lobby"), Space(12), Space(4)]
    public AudioClip wrapGift, openCashRegister, closeCashRegister, atmOnTap, ticketDispenserOnTap, elevatorOnFloor, ambulanceComing, ambulanceSirenComing, ambulanceGoing1, ambulanceGoing2, ambulanceSirenGoing, ambulanceOpenDoor, ambulanceCloseDoor;
    
    [Header("Hallways"), Space(12), Space(4)]
    public AudioClip cleaningRobotOn, cleaningRobotOff;
    
    [Header("Doctor's Office"), Space(12), Space(4)]
    public AudioClip printerOnTap, scannerProcessing, scannerFinished, heightAnalyzerFinished, officeArmOn, officeArmOff;
    
    [Header("Vet"), Space(12), Space(4)]
    public AudioClip bowlRefill, bowlEat, vetScanner, scaleLid;
    
    [Header("Maternity"), Space(12), Space(4)]
    public AudioClip birthButton, birthBedUp, birthSequence, birthBedDown, reverseBirthSequence;
    
    [Header("Lab"), Space(12), Space(4)]
    public AudioClip healerDoorOpen, healerDoorClose, healerWorking, servoArm1, servoArm2, xRayOn, centrifugeOpen, centrifugeClose, centrifugeSpin;
    
    [Header("Operating"), Space(12), Space(4)]
    public AudioClip respirator, subtleTech1, subtleTech2;
    
    [Header("Staff"), Space(12), Space(4)]
    public AudioClip ovenWorking, ovenEnded;
    

    /// <summary>
    /// Index of the track now playing; PlayMusic increments before playing, so it starts one
    /// before the list and the first track heard is backgroundMusics[0].
    /// </summary>
    private int actualMusicNumber = -1;

    private void PlayMusic()
    {
        actualMusicNumber++;
        // Wraps at the end of backgroundMusics, so every track of the list plays in turn.
        if (actualMusicNumber >= backgroundMusics.Length)
        {
            actualMusicNumber = 0;
        }
        musicSource = GameManager.instance.soundKit.PlayClip(backgroundMusics[actualMusicNumber], CalviLioKit.SoundKitChannel.MUSIC_CHANNEL);
        // Dropping any pending call first keeps a single timer, so a track skipped by ChangeMusic
        // doesn't also fire its old timer.
        CancelInvoke("PlayMusic");
        // The next track starts one second after this one would end: a 120-second clip schedules
        // the next call at 121 seconds.
        Invoke("PlayMusic", backgroundMusics[actualMusicNumber].length + 1f);
    }

    /// <summary>
    /// Works only after Start has played a track and set musicSource. DOTween fades the source to 0
    /// over 0.5 seconds. The source is then stopped and put back to full volume before the next
    /// track, because the fade left it at 0.
    /// </summary>
    public void ChangeMusic()
    {
        musicSource.DOFade(0, 0.5f).OnComplete(() =>
        {
            musicSource.Stop();
            musicSource.volume = 1;
            PlayMusic();
        });
    }

    private void Start()
    {
        PlayMusic();
    }
}
