// Does the engine's part for the game's scripts, and no more: builds one ward of the hospital in
// code as its scene would, activates it, steps frames, sends taps and drags through
// ExecuteEvents as the engine's event system would, and prints what the game's code did.
using System.Linq;
using System.Reflection;
using CalviLioKit;
using UnityEngine;
using UnityEngine.EventSystems;

static class Program
{
    /// <summary>
    /// Every object built below hangs under this root, so one SetActive on it turns the whole ward
    /// off or on.
    /// </summary>
    static readonly GameObject scene = new GameObject("Hospital");
    static SoundKit soundKit;

    static void Main()
    {
        // The root stays inactive while the scene is built, so no Awake runs until every reference
        // below has been set.
        scene.SetActive(false);
        GameObject managers = Make("Managers", scene);
        GameManager game = managers.AddComponent<GameManager>();
        // Print reads the playing sources from this kit, so it is kept in a static field.
        soundKit = game.soundKit = managers.AddComponent<SoundKit>();
        game.analyticsKit = managers.AddComponent<AnalyticsKit>();
        GameDelegate touch = managers.AddComponent<GameDelegate>();
        touch.touchRaycaster = managers.AddComponent<PhysicsRaycaster>();
        touch.touchRaycaster2D = managers.AddComponent<Physics2DRaycaster>();
        GameUIManager ui = managers.AddComponent<GameUIManager>();
        ui.backLocationButton = Make("BackButton", managers);
        ui.characterSelectionDock = managers.AddComponent<CharacterSelectionDock>();
        ui.characterSelectionDock.slider = managers.AddComponent<CharacterSelectionDockSlider>();
        EffectsController effects = managers.AddComponent<EffectsController>();
        effects.successParticles = Make("Stars", managers).AddComponent<ParticleSystem>();
        effects.loveParticles = Make("Hearts", managers).AddComponent<ParticleSystem>();
        SceneSound sound = managers.AddComponent<SceneSound>();
        // Gives every public AudioClip field of SceneSound its own clip named after the field:
        // 1000 samples at 1000 Hz, one second long. Any sound the game plays then shows up in
        // Print by that name.
        foreach (FieldInfo field in typeof(SceneSound).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(sound, AudioClip.Create(field.Name, 1000, 1, 1000, false));
        }
        // 90000 samples at 1000 Hz make a 90-second theme.
        sound.backgroundMusics = new[] { AudioClip.Create("WardTheme", 90000, 1, 1000, false) };

        SceneNavigationController navigation = managers.AddComponent<SceneNavigationController>();
        navigation.cameraTransform = Make("Camera", scene).transform;
        navigation.backToLocationGlobalDetector = Make("BackDetector", scene).transform;
        // The ward is where navigation starts. The hall is built inactive, with its own camera
        // position, as the door's destination.
        LocationNavigationController ward = navigation.startingLocation = Room("Ward");
        LocationNavigationController hall = Room("Hall");
        hall.locationCameraPosition = new Vector3(0f, 5f, -8f);
        hall.gameObject.SetActive(false);
        LocationNavigationTapReaction door = Make("Door", ward.gameObject).AddComponent<LocationNavigationTapReaction>();
        // Tap sends the click to the door object itself, and this detector is what takes it there.
        door.gameObject.AddComponent<FeedbackActionTouchDetector>();
        door.destination = hall;

        GameObject lampSwitch = Make("LampSwitch", ward.gameObject);
        lampSwitch.AddComponent<FeedbackActionTouchDetector>();
        // The toggle sits on the same object as the detector, which plays the IFeedbackAction
        // components found there.
        FeedbackActionToggleGameObject lamp = lampSwitch.AddComponent<FeedbackActionToggleGameObject>();
        lamp.target = Make("Lamp", ward.gameObject);

        CharacterProperty patient = Patient(ward);
        BedCharacterReceiver bed = Bed(ward);
        WearableProperty hat = Make("Hat", ward.interactablesGroup.gameObject).AddComponent<WearableProperty>();
        Interactable hatItem = Interactable(hat.gameObject);
        // The hat is allowed only on the head and hides the hair when worn. The hair listing
        // printed after the hat is dropped shows this.
        hat.allowedBodyPart = new[] { CharacterBodyPart.Head };
        hat.hideHairOnWearing = true;

        // Activating the root runs the Awake of every component built above, now that their
        // references are in place.
        scene.SetActive(true);
        // Steps frames for a tenth of a second, past the frame that GameManager's Start waits
        // before it sets Playing.
        EngineLoop.Run(0.1f);
        Print("The ward loads", game.gameState + ", in the " + navigation.actualLocation.name + ", patient infected: " + patient.disease.isInfected);

        // The tap goes straight to the object through ExecuteEvents, and no raycast is made.
        Tap(lampSwitch);
        Print("A tap on the lamp switch", "lamp " + (lamp.target.activeSelf ? "on" : "off"));

        // Half a second of frames lets the bed top turn before its angle is printed.
        Tap(bed.gameObject);
        EngineLoop.Run(0.5f);
        Print("A tap on the bed", "bed top at " + BedAngle(bed) + " degrees");

        // The drop lands on the bed's root object, where the captor and the bed receiver sit, so
        // the components there that react to a drop can take the patient.
        Drag(patient.interactable, bed.gameObject);
        Print("The patient is dropped on the bed", "patient held by the " + patient.characterCaptor.name + ", " + patient.stateController.characterState);

        // The target is the head receiver itself. Interactable finds a body part only when the
        // object under the pointer is that receiver's transform, and only on a character other
        // than its own.
        Drag(hatItem, patient.headReceiver.gameObject);
        Print("The hat is dropped on the patient's head", "patient wears the " + patient.headInteractable.name
            + "; hair shown: " + string.Join(", ", Enumerable.Range(0, 2).Where(i => patient.containerHair.GetChild(i).gameObject.activeSelf).Select(i => "haircut " + i)));

        // This second tap comes with the patient lying on the bed, so the print also shows whether
        // the sleeping object is on.
        Tap(bed.gameObject);
        EngineLoop.Run(0.5f);
        Print("Another tap on the bed", "bed top at " + BedAngle(bed) + " degrees, patient asleep: " + bed.sleepingParticlesObject.activeSelf);

        Tap(door.gameObject);
        // Two seconds of frames let the move to the hall run before the location and camera
        // position are printed.
        EngineLoop.Run(2f);
        Print("A tap on the door", "in the " + navigation.actualLocation.name + ", camera at " + navigation.cameraTransform.localPosition);
    }

    static string BedAngle(BedCharacterReceiver bed)
    {
        // Gives the top's turn about x in whole degrees. Euler angles run from 0 to 360, so a turn
        // of -10 prints as 350.
        return bed.bedTogglePosition.bedTop.localRotation.eulerAngles.x.ToString("F0");
    }

    static void Print(string step, string result)
    {
        // Lists the clips still playing on the kit's channel children. A stopped source stays for
        // reuse but is not listed.
        string[] playing = soundKit.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
        System.Console.WriteLine(step + " (" + Time.time.ToString("F2") + " s): " + result + "; playing: " + string.Join(", ", playing));
    }

    static void Tap(GameObject target)
    {
        // The PointerEventData is bare, so the handler gets the event but no position or raycast.
        ExecuteEvents.Execute(target, new PointerEventData(), ExecuteEvents.pointerClickHandler);
    }

    /// <summary>
    /// Picks the object up, holds it over the target for a few frames, and drops it there.
    /// </summary>
    static void Drag(Interactable dragged, GameObject target)
    {
        // pointerDrag names the dragged object, as the event system would once a drag has started.
        PointerEventData pointer = new PointerEventData { pointerDrag = dragged.gameObject };
        // Every event reports the target as hit at its origin. OnDrag then moves the dragged
        // object onto the target and reads the target as the object under the pointer.
        pointer.pointerCurrentRaycast = new RaycastResult { gameObject = target, worldPosition = target.transform.position };
        ExecuteEvents.Execute(dragged.gameObject, pointer, ExecuteEvents.beginDragHandler);
        // The first drag event brings the object over the target and collects the reactions there.
        // The frames after it let them play before the drop.
        for (int frame = 0; frame < 5; frame++)
        {
            ExecuteEvents.Execute(dragged.gameObject, pointer, ExecuteEvents.dragHandler);
            EngineLoop.Run();
        }
        // The drag ends over the same target, so OnEndDrag hands the drop to the reactions
        // collected there.
        ExecuteEvents.Execute(dragged.gameObject, pointer, ExecuteEvents.endDragHandler);
    }

    static GameObject Make(string name, GameObject parent)
    {
        GameObject made = new GameObject(name);
        // With false, the child keeps its zero local position and sits at the parent's origin.
        made.transform.SetParent(parent.transform, false);
        return made;
    }

    /// <summary>
    /// Builds a group of count children, each one a group of innerCount children. For example,
    /// Group("Hair", body, 2, 2) makes Hair 0 and Hair 1, each holding Hair 0 0 / Hair 0 1 style
    /// children. The inner call passes innerCount as its count and leaves its own innerCount at 0,
    /// which ends the nesting.
    /// </summary>
    static Transform Group(string name, GameObject parent, int count, int innerCount = 0)
    {
        GameObject group = Make(name, parent);
        for (int i = 0; i < count; i++)
        {
            Group(name + " " + i, group, innerCount);
        }
        return group.transform;
    }

    static LocationNavigationController Room(string name)
    {
        LocationNavigationController room = Make(name, scene).AddComponent<LocationNavigationController>();
        // Draggables go under this Interactables child, while fixed props such as the bed and door
        // hang from the room itself.
        room.interactablesGroup = Make("Interactables", room.gameObject).transform;
        return room;
    }

    static Interactable Interactable(GameObject body)
    {
        Interactable interactable = body.AddComponent<Interactable>();
        interactable.view = Make("View", body);
        interactable.touchDetector = Make("Touch", body);
        // The collider between interactables sits on a child. The surface collider and the
        // rigidbody sit on the body, and the drag turns the rigidbody kinematic and back.
        interactable.betweenInteractablesCollider = Make("Between", body).AddComponent<BoxCollider>();
        interactable.surfaceCollider = body.AddComponent<BoxCollider>();
        interactable.interactableRigidbody = body.AddComponent<Rigidbody>();
        return interactable;
    }

    /// <summary>
    /// An adult patient with two haircuts in two colours, a virus caught at start, and moods.
    /// </summary>
    static CharacterProperty Patient(LocationNavigationController room)
    {
        GameObject body = Make("Patient", room.interactablesGroup.gameObject);
        Interactable interactable = Interactable(body);
        interactable.view.AddComponent<Animator>();
        // The link runs both ways: the interactable knows its character, and the character knows
        // its interactable.
        CharacterProperty patient = interactable.character = body.AddComponent<CharacterProperty>();
        patient.interactable = interactable;
        patient.characterAge = CharacterAge.Adult;
        patient.containerHead = Make("Head", body).transform;
        // Two haircuts, each with two colour children.
        patient.containerHair = Group("Hair", body, 2, 2);
        patient.containerEyesNormal = Group("Eyes", body, 2);
        patient.containerEyesSmile = Make("EyesSmile", body).transform;
        patient.containerEyesSuprise = Make("EyesSurprise", body).transform;
        patient.containerEyesSick = Group("EyesSick", body, 2);
        patient.containerMouth = Make("Mouth", body).transform;
        patient.containerMouthSick = Group("MouthSick", body, 3);
        patient.headReceiver = Make("HeadReceiver", body).transform;
        patient.faceReceiver = Make("FaceReceiver", body).transform;
        patient.bodyReceiver = Make("BodyReceiver", body).transform;
        patient.leftArmReceiver = Make("LeftArmReceiver", body).transform;
        patient.rightArmReceiver = Make("RightArmReceiver", body).transform;
        patient.stateController = body.AddComponent<CharacterStateController>();
        body.AddComponent<CharacterVoices>();
        patient.appearance = body.AddComponent<CharacterAppearance>();
        patient.appearance.skinGroups = new[] { Group("Skin", body, 3) };
        patient.disease = body.AddComponent<CharacterDisease>();
        patient.disease.characterDiseasesContainer = Make("Diseases", body).transform;
        // The start virus sits in the room's interactables, outside the patient, with a rigidbody
        // of its own.
        patient.disease.virusOnStart = Make("Virus", room.interactablesGroup.gameObject).AddComponent<Virus>();
        patient.disease.virusOnStart.gameObject.AddComponent<Rigidbody>();
        return patient;
    }

    /// <summary>
    /// A bed that holds an adult lying down, raised and lowered by a tap.
    /// </summary>
    static BedCharacterReceiver Bed(LocationNavigationController room)
    {
        GameObject bed = Make("Bed", room.gameObject);
        CharacterCaptor captor = bed.AddComponent<CharacterCaptor>();
        captor.transformParentWhenCaptured = Make("Pivot", bed).transform;
        // The bed has one spot, for an adult lying down, which matches the adult patient.
        captor.characterSpots = new[] { new CharacterCaptorSpot { characterAge = CharacterAge.Adult, characterState = CharacterState.LyingDown } };
        BoxCollider captorTouch = Make("CaptorTouch", bed).AddComponent<BoxCollider>();
        // The captor's own touch sits on a child collider, and the detector finds the captor in
        // its parents.
        captorTouch.gameObject.AddComponent<CharacterCaptorTouchDetector>().touchCollider = captorTouch;
        BedCharacterReceiver receiver = bed.AddComponent<BedCharacterReceiver>();
        receiver.sleepingParticlesObject = Make("Zzz", bed);
        receiver.bedSheetTransform = Make("Sheet", bed).transform;
        receiver.bedScreen = Make("Screen", bed);
        // This detector on the bed's root takes Tap(bed) and plays the bed's feedback actions.
        bed.AddComponent<FeedbackActionTouchDetector>();
        BedTogglePosition toggle = receiver.bedTogglePosition = bed.AddComponent<BedTogglePosition>();
        toggle.bedCharacterReceiver = receiver;
        toggle.bedTop = Make("Top", bed).transform;
        toggle.bedSheet = receiver.bedSheetTransform;
        toggle.bedSides = Make("Sides", bed).transform;
        toggle.bedPillow = Make("Pillow", bed).transform;
        // The toggle gets the same sheet and capture pivot that the receiver and captor use.
        toggle.capturePivot = captor.transformParentWhenCaptured;
        return receiver;
    }
}
