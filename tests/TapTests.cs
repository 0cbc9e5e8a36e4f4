/*
 * Checks the tap reactions one prop at a time. Each test builds a prop with Prop or from its own
 * parts, calls Load, then taps and runs frames. It then checks the objects, colliders, particles,
 * sounds, scales, doors, roaming robot and beds those taps drive. Each wait is chosen around the
 * reaction's delay or tween length.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

public class TapTests : SceneTest
{
    /// <summary>
    /// Puts a FeedbackActionTouchDetector beside the reaction on one room child named after the
    /// type, so Tap on the returned component reaches that object.
    /// </summary>
    T Prop<T>() where T : MonoBehaviour, IFeedbackAction, new()
    {
        GameObject prop = Child(room.gameObject, typeof(T).Name);
        prop.AddComponent<FeedbackActionTouchDetector>();
        return prop.AddComponent<T>();
    }

    [Fact]
    public void TapShowsAndHidesAnObject()
    {
        FeedbackActionToggleGameObject toggle = Prop<FeedbackActionToggleGameObject>();
        toggle.target = Child(room.gameObject, "Lamp");
        Load();
        // Child creates the target active, so finding it hidden after Load shows the toggle
        // applies its off state at start.
        Assert.False(toggle.target.activeSelf);

        Tap(toggle);
        Assert.True(toggle.target.activeSelf);
        Tap(toggle);
        Assert.False(toggle.target.activeSelf);
    }

    [Fact]
    public void TapShowsAndHidesAnObjectAfterItsDelay()
    {
        FeedbackActionToggleGameObjectWithDelay toggle = Prop<FeedbackActionToggleGameObjectWithDelay>();
        toggle.target = Child(room.gameObject, "Screen");
        toggle.delayToEnable = 1f;
        toggle.delayToDisable = 0.5f;
        // Loading for 0.6 s, past the 0.5 s disable delay, leaves the target hidden before the
        // tap. After the tap it must still be hidden at 0.9 s and shown at 1.1 s, either side of
        // the 1 s enable delay.
        Load(0.6f);
        Assert.False(toggle.target.activeSelf);

        Tap(toggle);
        EngineLoop.Run(0.9f);
        Assert.False(toggle.target.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.True(toggle.target.activeSelf);
    }

    [Fact]
    public void TapCyclesThroughObjectsFromTheRandomOneShownAtStart()
    {
        FeedbackActionSwitchGameObject cycle = Prop<FeedbackActionSwitchGameObject>();
        cycle.targets = new[] { Child(room.gameObject, "A"), Child(room.gameObject, "B"), Child(room.gameObject, "C") };
        cycle.randomGameObjectOnStart = true;
        // Seeding 3 and drawing Random.Range(0, 3) finds the index the prop will draw, and
        // reseeding with 3 makes the prop's own draw match it. activeGameObjectOnStart is set one
        // past that index, so a shown random index proves the random pick wins. Two taps move two
        // steps: starting from index 1, index 0 ends up shown.
        Random.InitState(3);
        int random = Random.Range(0, 3);
        Random.InitState(3);
        cycle.activeGameObjectOnStart = (random + 1) % 3;
        Load();
        Assert.True(cycle.targets[random].activeSelf);
        Assert.False(cycle.targets[(random + 1) % 3].activeSelf);

        Tap(cycle);
        Tap(cycle);
        Assert.True(cycle.targets[(random + 2) % 3].activeSelf);
        Assert.False(cycle.targets[random].activeSelf);
    }

    [Fact]
    public void TapTurnsEveryColliderUnderTheTargetOnAndOff()
    {
        FeedbackActionToggleColliders toggle = Prop<FeedbackActionToggleColliders>();
        toggle.target = Child(room.gameObject, "Cabinet");
        BoxCollider[] colliders = { toggle.target.AddComponent<BoxCollider>(), Add<BoxCollider>(toggle.target, "Drawer"), Add<BoxCollider>(toggle.target, "Shelf") };
        // The shelf's object is inactive, so the toggle has to reach colliders on inactive
        // children too.
        colliders[2].gameObject.SetActive(false);
        toggle.activeOnStart = true;
        Load();
        Assert.All(colliders, c => Assert.True(c.enabled));

        Tap(toggle);
        Assert.All(colliders, c => Assert.False(c.enabled));
    }

    [Fact]
    public void TapPlaysAndStopsParticlesWhichFollowTheFlagWhenEnabledAgain()
    {
        FeedbackActionToggleParticles toggle = Prop<FeedbackActionToggleParticles>();
        toggle.particles = Add<ParticleSystem>(room.gameObject, "Steam");
        Load();
        Assert.False(toggle.particles.isPlaying);

        Tap(toggle);
        Assert.True(toggle.particles.isPlaying);
        // Stopping the particles by hand and then re-enabling the prop shows it restarts them from
        // its on flag, not from their own state.
        toggle.particles.Stop();
        toggle.gameObject.SetActive(false);
        toggle.gameObject.SetActive(true);
        Assert.True(toggle.particles.isPlaying);
        Tap(toggle);
        Assert.False(toggle.particles.isPlaying);
    }

    [Fact]
    public void TapTogglesASoundThatIsSilentBeforePlayingAndStopsLoopingWhenDisabled()
    {
        FeedbackActionToggleAudioClip toggle = Prop<FeedbackActionToggleAudioClip>();
        toggle.activeClip = Clip("Monitor", 1f);
        toggle.inactiveClip = Clip("MonitorOff", 1f);
        toggle.playInLoop = true;
        toggle.volume = 0.5f;
        FeedbackActionToggleAudioClip late = Prop<FeedbackActionToggleAudioClip>();
        late.gameObject.SetActive(false);
        late.activeClip = Clip("Fan", 1f);
        late.playInLoop = late.activeOnStart = true;
        // 0.02 s leaves the game loading, so both taps are expected silent even though they flip
        // the toggle on and off.
        Load(0.02f);
        Tap(toggle);
        Assert.False(Playing(toggle.activeClip));
        Tap(toggle);
        Assert.False(Playing(toggle.inactiveClip));

        EngineLoop.Run(0.1f);
        // late was inactive during Load. Enabling it while the game plays is expected to start its
        // looping clip at once, because activeOnStart is set.
        late.gameObject.SetActive(true);
        Assert.True(Playing(late.activeClip));
        Tap(toggle);
        // Two seconds outlast the 1 s clip, so finding the clip still playing shows it loops.
        EngineLoop.Run(2f);
        Assert.True(Playing(toggle.activeClip));
        toggle.gameObject.SetActive(false);
        Assert.False(Playing(toggle.activeClip));
    }

    [Fact]
    public void TapScalesTheTargetInAndOut()
    {
        FeedbackActionScaleTransform scale = Prop<FeedbackActionScaleTransform>();
        scale.target = Child(room.gameObject, "Balloon").transform;
        scale.scaleOnEnabled = new Vector3(2f, 2f, 2f);
        scale.tweenerEaseOnEnabled = Ease.Linear;
        Load(0.6f);
        Assert.True(scale.target.localScale == Vector3.one);

        Tap(scale);
        // With linear ease, x near 1.5 at 0.26 s and 2 at 0.52 s fit a tween of about half a
        // second. The second tap scales back to 1 in the same time.
        EngineLoop.Run(0.26f);
        Assert.InRange(scale.target.localScale.x, 1.4f, 1.6f);
        EngineLoop.Run(0.26f);
        Assert.True(scale.target.localScale == new Vector3(2f, 2f, 2f));
        Tap(scale);
        EngineLoop.Run(0.52f);
        Assert.True(scale.target.localScale == Vector3.one);
    }

    [Fact]
    public void SlidingDoorsOpenAStorageOnlyWhenBothHaveSlidAwayFromIt()
    {
        SlidingDoorController doors = Child(room.gameObject, "Doors").AddComponent<SlidingDoorController>();
        doors.leftDoor = Prop<SlidingDoorTapReaction>();
        doors.rightDoor = Prop<SlidingDoorTapReaction>();
        // side 1 marks the right door; the left door keeps 0.
        doors.rightDoor.side = 1;
        foreach (SlidingDoorTapReaction door in new[] { doors.leftDoor, doors.rightDoor })
        {
            door.slidingDoorController = doors;
            door.tapDetector = door.gameObject.AddComponent<BoxCollider>();
        }
        BoxCollider left = Add<BoxCollider>(room.gameObject, "LeftStorage"), right = Add<BoxCollider>(room.gameObject, "RightStorage");
        doors.leftStorages = new[] { left.gameObject };
        doors.rightStorages = new[] { right.gameObject };
        doors.onDoorSlidedClip = Clip("Slide", 1f);
        Load();
        Assert.False(left.enabled || right.enabled);

        Tap(doors.leftDoor);
        Assert.True(left.enabled);
        Assert.False(right.enabled);
        // While the left door is away, the right door's tap collider is off, so only one door
        // slides at a time. Closing the left door turns it back on.
        Assert.False(doors.rightDoor.tapDetector.enabled);
        Assert.True(Playing(doors.onDoorSlidedClip));

        Tap(doors.leftDoor);
        Assert.False(left.enabled || right.enabled);
        Assert.True(doors.rightDoor.tapDetector.enabled);
        Tap(doors.rightDoor);
        Assert.True(right.enabled);
    }

    [Fact]
    public void CleaningRobotRoamsStopsAndStartsOnATapTurnsAtABoundaryAndResetsWhenDisabled()
    {
        CleaningRobot robot = Prop<CleaningRobot>();
        robot.Robot = Child(robot.gameObject, "Body").transform;
        robot.Neon = Child(robot.gameObject, "Neon").transform;
        robot.Destination = Child(room.gameObject, "Heading").transform;
        robot.Front = Child(robot.Destination.gameObject, "Front").transform;
        // Front sits 4 units ahead of the heading object.
        robot.Front.localPosition = new Vector3(0f, 0f, 4f);
        robot.dustParticles = Add<ParticleSystem>(robot.gameObject, "Dust");
        Load(1f);
        Assert.True(robot.dustParticles.isPlaying);
        // After 1 s of roaming from the origin, the robot is expected between 0.5 and 3.5 units
        // away.
        Assert.InRange(robot.transform.position.magnitude, 0.5f, 3.5f);

        Tap(robot);
        Assert.True(Playing(sound.cleaningRobotOff));
        Assert.False(robot.dustParticles.isPlaying);
        Vector3 stopped = robot.transform.position;
        EngineLoop.Run(1f);
        Assert.True(robot.transform.position == stopped);

        Tap(robot);
        Assert.True(Playing(sound.cleaningRobotOn));
        EngineLoop.Run(1f);
        Assert.False(robot.transform.position == stopped);

        float heading = robot.Destination.rotation.eulerAngles.y;
        BoxCollider wall = Add<BoxCollider>(room.gameObject, "Wall");
        wall.tag = "Boundary";
        // SendMessage calls OnTriggerEnter directly with the wall, as a physics trigger would.
        // Adding 360 before % 360 keeps the turn between 0 and 360. For example, a heading of 10
        // turned to 190 gives 180, which lies inside 139.9 to 220.1.
        robot.gameObject.SendMessage("OnTriggerEnter", wall);
        Assert.InRange((robot.Destination.rotation.eulerAngles.y - heading + 360f) % 360f, 139.9f, 220.1f);

        robot.gameObject.SetActive(false);
        Assert.True(robot.transform.localPosition == new Vector3(0f, 0f, -1f));
        Assert.False(robot.dustParticles.isPlaying);
    }

    [Fact]
    public void TapRaisesAndLowersTheBedAndABedStartingWithACharacterLowersFirst()
    {
        BedTogglePosition bed = Bed(true).bedTogglePosition;
        BedTogglePosition occupied = Bed(true).bedTogglePosition;
        // hasCharacterOnStart makes the second bed start with its top tilted at 325, so its first
        // tap is expected to lower it to 0.
        occupied.hasCharacterOnStart = true;
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Male);
        Load();
        Assert.Equal(325f, occupied.bedTop.localRotation.eulerAngles.x, 1);
        Tap(bed);
        EngineLoop.Run(0.4f);
        Assert.True(Playing(sound.bedRaised));
        Assert.Equal(325f, bed.bedTop.localRotation.eulerAngles.x, 1);

        Tap(bed);
        EngineLoop.Run(0.4f);
        Assert.True(Playing(sound.bedLifted));
        Assert.Equal(0f, bed.bedTop.localRotation.eulerAngles.x, 1);

        Tap(occupied);
        EngineLoop.Run(0.4f);
        Assert.Equal(0f, occupied.bedTop.localRotation.eulerAngles.x, 1);

        // After the capture, a tap is expected to leave the top flat at 0 within 0.4 s.
        Drag(adult.interactable, bed.bedCharacterReceiver);
        Tap(bed);
        EngineLoop.Run(0.4f);
        Assert.Equal(0f, bed.bedTop.localRotation.eulerAngles.x, 1);
    }
}
