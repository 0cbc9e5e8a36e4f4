/*
 * Shared base for the scene tests. The constructor builds the managers, the camera, the back
 * detector and a starting room under an inactive root. Each test then adds its props and
 * characters and calls Load. The helpers send taps and drags through ExecuteEvents and let
 * EngineLoop run frames between them. Because the root stays inactive until Load, every field set
 * during setup is in place before any component starts.
 */
using System.Linq;
using System.Reflection;
using CalviLioKit;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The engine stand-in holds one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a scene in code as a scene file would: the scene-wide objects and one room under an
/// inactive root, fields set, then Load activates the root. Taps and drags go through
/// ExecuteEvents, as the engine's event system sends them.
/// </summary>
public abstract class SceneTest
{
    protected readonly GameObject root;
    protected readonly GameObject managers;
    protected readonly GameManager game;
    protected readonly SceneSound sound;
    protected readonly SceneNavigationController navigation;
    protected readonly LocationNavigationController room;

    protected SceneTest()
    {
        EngineLoop.Reset();
        root = new GameObject("Scene");
        // Deactivating the root before adding children keeps every component from starting until
        // Load activates it, so tests can set fields freely in between.
        root.SetActive(false);
        managers = Child(root, "Managers");
        game = managers.AddComponent<GameManager>();
        game.soundKit = managers.AddComponent<SoundKit>();
        game.analyticsKit = managers.AddComponent<AnalyticsKit>();
        GameDelegate touch = managers.AddComponent<GameDelegate>();
        touch.touchRaycaster = managers.AddComponent<PhysicsRaycaster>();
        touch.touchRaycaster2D = managers.AddComponent<Physics2DRaycaster>();
        GameUIManager ui = managers.AddComponent<GameUIManager>();
        ui.backLocationButton = Child(managers, "Back");
        ui.characterSelectionDock = managers.AddComponent<CharacterSelectionDock>();
        ui.characterSelectionDock.slider = managers.AddComponent<CharacterSelectionDockSlider>();
        EffectsController effects = managers.AddComponent<EffectsController>();
        effects.successParticles = Add<ParticleSystem>(managers, "Success");
        effects.loveParticles = Add<ParticleSystem>(managers, "Love");
        sound = managers.AddComponent<SceneSound>();
        // Each public AudioClip field of SceneSound gets its own 1 s clip named after the field,
        // so Playing can tell the sounds apart by reference.
        foreach (FieldInfo field in typeof(SceneSound).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(sound, Clip(field.Name, 1f));
        }
        // A single 60 s track keeps the music from switching during most tests. The music test
        // replaces this array.
        sound.backgroundMusics = new[] { Clip("Music", 60f) };
        navigation = managers.AddComponent<SceneNavigationController>();
        navigation.cameraTransform = Child(root, "Camera").transform;
        navigation.backToLocationGlobalDetector = Child(root, "BackDetector").transform;
        room = Room("Ward");
        navigation.startingLocation = room;
    }

    protected static AudioClip Clip(string name, float seconds)
    {
        // seconds * 1000 samples at 1000 Hz on one channel give a clip of the asked length; for
        // example, 2 s gives 2000 samples. The int cast truncates, so any part below 1 ms is
        // dropped.
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    protected static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    protected static T Add<T>(GameObject parent, string name) where T : Component, new()
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// A room, shown from the start, with its interactables group and a back-to-room detector.
    /// </summary>
    protected LocationNavigationController Room(string name)
    {
        LocationNavigationController location = Add<LocationNavigationController>(root, name);
        location.interactablesGroup = Child(location.gameObject, "Interactables").transform;
        location.transferCharacterBackGroup = Child(location.gameObject, "BackGroup").transform;
        Add<TransferCharacterToLocation>(location.transferCharacterBackGroup.gameObject, "Detector");
        return location;
    }

    /// <summary>
    /// Activates the scene and runs until the game plays and the starting room is entered.
    /// </summary>
    protected void Load(float seconds = 0.1f)
    {
        // Activating the root starts every component at once, and the run lets the game reach
        // Playing. Callers pass a shorter time, such as 0.02, to act while the game is still
        // loading.
        root.SetActive(true);
        EngineLoop.Run(seconds);
    }

    protected static void Tap(Component target)
    {
        ExecuteEvents.Execute(target.gameObject, new PointerEventData(), ExecuteEvents.pointerClickHandler);
    }

    /// <summary>
    /// Drags from the target over each object but the last, 0.3 s over each, and drops on the
    /// last. The drag's events follow pointerDrag, which a handler may hand over.
    /// </summary>
    protected static PointerEventData Drag(Component target, params Component[] over)
    {
        // Needs at least one object in over. With none, over[over.Length - 1] reads index -1 and
        // throws.
        PointerEventData pointer = BeginDrag(target);
        for (int i = 0; i < over.Length - 1; i++)
        {
            DragOver(pointer, over[i]);
        }
        Point(pointer, over[over.Length - 1]);
        // The end drag goes to pointerDrag as it stands now, not to target, so a drag handed to
        // another object ends on that object.
        ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.endDragHandler);
        return pointer;
    }

    protected static PointerEventData BeginDrag(Component target)
    {
        PointerEventData pointer = new PointerEventData { pointerDrag = target.gameObject };
        ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.beginDragHandler);
        return pointer;
    }

    protected static void DragOver(PointerEventData pointer, Component over, float seconds = 0.3f)
    {
        Point(pointer, over);
        // Each step sends one drag event and runs one frame. With frame time f this takes about
        // seconds / f steps, rounded up, and one more if the float sum falls just short.
        for (float time = 0f; time < seconds; time += EngineLoop.frameTime)
        {
            ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.dragHandler);
            EngineLoop.Run();
        }
    }

    static void Point(PointerEventData pointer, Component over)
    {
        // Handlers read the hovered or dropped-on object and the point from the current raycast.
        // The point is the object's world position, so a drop on the floor is expected to place
        // the item at the floor's position.
        pointer.pointerCurrentRaycast = new RaycastResult { gameObject = over.gameObject, worldPosition = over.transform.position };
    }

    protected bool Playing(AudioClip clip)
    {
        // Looks at every AudioSource on the sound kit's object and below it. A sound counts only
        // while some source holds that exact clip and is playing.
        return game.soundKit.GetComponentsInChildren<AudioSource>().Any(s => s.clip == clip && s.isPlaying);
    }

    /// <summary>
    /// An item that can be dragged and worn, lying in the room.
    /// </summary>
    protected WearableProperty Item(string name, params CharacterBodyPart[] bodyParts)
    {
        Interactable item = Interactable(room.interactablesGroup.gameObject, name);
        WearableProperty wearable = item.gameObject.AddComponent<WearableProperty>();
        // Only adults may wear the item, and only on the given body parts.
        wearable.allowedBodyPart = bodyParts;
        wearable.allowedCharacterAge = CharacterAge.Adult;
        return wearable;
    }

    protected static Interactable Interactable(GameObject parent, string name)
    {
        // The view, touch and between objects are children, while the surface collider and
        // rigidbody sit on the item's own object.
        Interactable interactable = Add<Interactable>(parent, name);
        interactable.view = Child(interactable.gameObject, "View");
        interactable.touchDetector = Child(interactable.gameObject, "Touch");
        interactable.betweenInteractablesCollider = Add<BoxCollider>(interactable.gameObject, "Between");
        interactable.surfaceCollider = interactable.gameObject.AddComponent<BoxCollider>();
        interactable.interactableRigidbody = interactable.gameObject.AddComponent<Rigidbody>();
        return interactable;
    }

    /// <summary>
    /// A character in the room: two haircuts and two beards in two colours, two eye colours,
    /// three skins, its receivers, and its looks, moods, voices and illness.
    /// </summary>
    protected CharacterProperty Character(CharacterAge age, CharacterGender gender)
    {
        Interactable interactable = Interactable(room.interactablesGroup.gameObject, "Character");
        GameObject body = interactable.gameObject;
        interactable.view.AddComponent<Animator>();
        CharacterProperty character = interactable.character = body.AddComponent<CharacterProperty>();
        character.interactable = interactable;
        character.characterAge = age;
        character.characterGender = gender;
        character.touchDetectors = new[] { Add<BoxCollider>(body, "OwnTouch") };
        character.containerHead = Child(body, "Head").transform;
        // Group(head, "Hair", 2, 2) makes Hair0 and Hair1, and each of them holds two children,
        // such as Hair00 and Hair01.
        character.containerHair = Group(character.containerHead, "Hair", 2, 2);
        character.containerBeard = Group(character.containerHead, "Beard", 2, 2);
        character.containerEyesNormal = Group(character.containerHead, "Eyes", 2);
        // The smile, surprise and plain mouth groups have no children, so only each group object's
        // active state can be checked.
        character.containerEyesSmile = Group(character.containerHead, "Smile", 0);
        character.containerEyesSuprise = Group(character.containerHead, "Surprise", 0);
        character.containerEyesSick = Group(character.containerHead, "SickEyes", 2);
        character.containerMouth = Group(character.containerHead, "Mouth", 0);
        character.containerMouthSick = Group(character.containerHead, "SickMouth", 3);
        character.headReceiver = Add<BoxCollider>(body, "HeadReceiver").transform;
        character.faceReceiver = Add<BoxCollider>(body, "FaceReceiver").transform;
        character.bodyReceiver = Add<BoxCollider>(body, "BodyReceiver").transform;
        character.leftArmReceiver = Add<BoxCollider>(body, "LeftArmReceiver").transform;
        character.rightArmReceiver = Add<BoxCollider>(body, "RightArmReceiver").transform;
        character.stateController = body.AddComponent<CharacterStateController>();
        body.AddComponent<CharacterVoices>();
        character.appearance = body.AddComponent<CharacterAppearance>();
        // The skin group has three children, one per skin, and is the only entry in skinGroups.
        character.appearance.skinGroups = new[] { Group(body.transform, "Skin", 3) };
        character.disease = body.AddComponent<CharacterDisease>();
        character.disease.characterDiseasesContainer = Child(body, "Diseases").transform;
        return character;
    }

    protected static Transform Group(Transform parent, string name, int count, int grandchildren = 0)
    {
        Transform group = Child(parent.gameObject, name).transform;
        for (int i = 0; i < count; i++)
        {
            // The recursive call passes no grandchildren count, so the nesting stops at two
            // levels.
            Group(group, name + i, grandchildren);
        }
        return group;
    }

    protected static bool Shown(Transform group, int child)
    {
        // child must be below the group's child count, or GetChild throws.
        return group.GetChild(child).gameObject.activeSelf;
    }

    protected static bool Animated(CharacterProperty character, string name)
    {
        // Reads the bool parameter with the given hashed name from the view's Animator.
        return character.interactable.view.GetComponent<Animator>().GetBool(Animator.StringToHash(name));
    }

    /// <summary>
    /// A bed in the room that holds an adult lying down: its captor and touch, sheet, screen
    /// and sleep particles, and with toggle, the parts that a tap raises.
    /// </summary>
    protected BedCharacterReceiver Bed(bool toggle)
    {
        GameObject bed = Child(room.gameObject, "Bed");
        bed.AddComponent<BoxCollider>();
        CharacterCaptor captor = bed.AddComponent<CharacterCaptor>();
        captor.transformParentWhenCaptured = Child(bed, "Pivot").transform;
        // The bed has one spot, for an adult lying down at (0, 1, 0) under the pivot. With a
        // single spot, a second character is expected to be refused.
        captor.characterSpots = new[] { new CharacterCaptorSpot { characterAge = CharacterAge.Adult, characterState = CharacterState.LyingDown, characterPosition = new Vector3(0f, 1f, 0f) } };
        captor.allowChangeOutfit = true;
        BoxCollider captorTouch = Add<BoxCollider>(bed, "CaptorTouch");
        captorTouch.gameObject.AddComponent<CharacterCaptorTouchDetector>().touchCollider = captorTouch;
        // The tests expect this touch collider on only while the game plays and no character move
        // is under way.
        captorTouch.gameObject.AddComponent<LogicLockerCollider>();
        BedCharacterReceiver receiver = bed.AddComponent<BedCharacterReceiver>();
        receiver.sleepingParticlesObject = Child(bed, "Sleep");
        receiver.bedSheetTransform = Child(bed, "Sheet").transform;
        receiver.sheetTouchDetectorCollider = Add<BoxCollider>(receiver.bedSheetTransform.gameObject, "SheetTouch");
        receiver.sheetTouchDetectorCollider.gameObject.AddComponent<BedSheetTouchDetector>().bedCharacterReceivers = new[] { receiver };
        receiver.bedScreen = Child(bed, "Screen");
        receiver.bedScreen.SetActive(false);
        if (toggle)
        {
            // With toggle, taps on the bed reach BedTogglePosition. It is given the top, sides and
            // pillow it moves, plus the captor's pivot and the receiver's sheet.
            bed.AddComponent<FeedbackActionTouchDetector>();
            BedTogglePosition position = receiver.bedTogglePosition = bed.AddComponent<BedTogglePosition>();
            position.bedCharacterReceiver = receiver;
            position.bedTop = Child(bed, "Top").transform;
            position.bedSheet = receiver.bedSheetTransform;
            position.bedSides = Child(bed, "Sides").transform;
            position.bedPillow = Child(bed, "Pillow").transform;
            position.capturePivot = captor.transformParentWhenCaptured;
        }
        return receiver;
    }
}
