/*
 * Tests moving between rooms. A tap on the door activates the hall and turns touch, dragging and
 * locked colliders off while the camera travels to the hall's stored position and rotation. Once
 * the camera arrives they come back on and the time spent is logged. The constructor builds the
 * hidden hall, the door and a locked prop in each room before any test calls Load.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests : SceneTest
{
    readonly LocationNavigationController hall;
    readonly LocationNavigationTapReaction door;
    readonly BoxCollider wardTouch, hallTouch;

    public RoomTests()
    {
        hall = Room("Hall");
        hall.gameObject.SetActive(false);
        hall.locationCameraPosition = new Vector3(0f, 10f, -5f);
        hall.locationCameraRotation = new Vector3(30f, 90f, 0f);
        door = Add<LocationNavigationTapReaction>(room.gameObject, "Door");
        door.gameObject.AddComponent<FeedbackActionTouchDetector>();
        door.destination = hall;
        wardTouch = Add<BoxCollider>(room.gameObject, "Prop");
        hallTouch = Add<BoxCollider>(hall.gameObject, "Prop");
        wardTouch.gameObject.AddComponent<LogicLockerCollider>();
        hallTouch.gameObject.AddComponent<LogicLockerCollider>();
    }

    [Fact]
    public void ATapMovesToAnotherRoomWithTouchOffUntilTheCameraArrivesAndReportsTheTimeSpent()
    {
        // The two seconds of loading count toward the reported time: 2 + 1 + 0.5 = 3.5 s, which
        // the 3.3 to 3.5 range has to hold.
        Load(2f);
        GameDelegate touch = GameDelegate.instance;
        GameUIManager ui = GameUIManager.instance;
        ui.characterSelectionDock.slider.isDockOpen = true;

        Tap(door);
        Assert.False(touch.touchRaycaster.enabled || touch.touchRaycaster2D.enabled || touch.allowDrag);
        Assert.False(ui.characterSelectionDock.slider.isDockOpen || ui.backLocationButton.activeSelf);
        Assert.True(hall.gameObject.activeSelf);
        Assert.False(wardTouch.enabled || hallTouch.enabled);

        EngineLoop.Run(1f);
        Assert.False(touch.allowDrag);
        // After 1 s the camera is expected between its start at height 0 and the hall's height of
        // 10.
        Assert.InRange(navigation.cameraTransform.localPosition.y, 1f, 9f);
        EngineLoop.Run(0.5f);
        Assert.True(navigation.cameraTransform.localPosition == hall.locationCameraPosition);
        Assert.Equal(30f, navigation.cameraTransform.localRotation.eulerAngles.x, 1);
        Assert.True(touch.touchRaycaster.enabled && touch.touchRaycaster2D.enabled && touch.allowDrag);
        Assert.True(hallTouch.enabled);
        Assert.Same(room, navigation.previousLocation);
        // Single requires exactly one matching log line. The text after the last '=' is parsed
        // with the invariant culture, so a '.' decimal point reads the same on any machine locale.
        string report = Debug.messages.Single(m => m.StartsWith("Analytics TimeSpentInRoom Location=Hall TimeSpent="));
        Assert.InRange(float.Parse(report.Split('=').Last(), CultureInfo.InvariantCulture), 3.3f, 3.5f);
    }

    [Fact]
    public void ACharacterDroppedOnTheBackToRoomDetectorGoesToThePreviousRoomOnceDraggingIsAllowedAgain()
    {
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Male);
        adult.transform.SetParent(hall.interactablesGroup);
        Load();
        Tap(door);
        Transform spot = Child(hall.gameObject, "Spot").transform;
        spot.position = new Vector3(5f, 0f, 0f);
        // Dragging is off while the camera moves, so this drop is expected to leave the character
        // where it was.
        Drag(adult.interactable, spot, spot);
        Assert.False(adult.transform.position == spot.position);
        EngineLoop.Run(1.5f);

        TransferCharacterToLocation detector = navigation.backToLocationGlobalDetector.GetComponentInChildren<TransferCharacterToLocation>();
        Drag(adult.interactable, detector);
        Assert.Same(room.interactablesGroup, adult.transform.parent);
    }
}
