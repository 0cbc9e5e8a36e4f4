/*
 * Exercises beds capturing and releasing characters through drags. A character dropped on a bed's
 * captor is reparented to its pivot and takes the spot's state. A drag started on the captor's
 * touch collider is handed over to the held character. The sheet, screen and bed top follow
 * captures and sheet drags. Each test builds its bed and characters first, then calls Load, and
 * only then drags.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class DragTests : SceneTest
{
    [Fact]
    public void CaptorHoldsADroppedCharacterSilentlyBeforePlayingAndADragFromItGoesOnWithTheCharacter()
    {
        CharacterCaptor captor = Bed(false).GetComponent<CharacterCaptor>();
        CharacterCaptorTouchDetector captorTouch = captor.GetComponentInChildren<CharacterCaptorTouchDetector>(true);
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Male);
        Transform floor = Child(room.gameObject, "Floor").transform;
        // Moving the floor to (3, 0, 0) puts the drop point away from the character's origin, so
        // the position check after release proves the character was moved there.
        floor.position = new Vector3(3f, 0f, 0f);
        // The spot's state is changed from LyingDown so the assertions show the held character
        // takes whatever state the spot names.
        captor.characterSpots[0].characterState = CharacterState.LyingDownHappy;
        // 0.02 s leaves the game still loading, so this first capture is expected to play no
        // sound.
        Load(0.02f);

        Drag(adult.interactable, captor);
        Assert.Same(captor.transformParentWhenCaptured, adult.transform.parent);
        Assert.True(adult.transform.localPosition == new Vector3(0f, 1f, 0f));
        Assert.Equal(CharacterState.LyingDownHappy, adult.stateController.characterState);
        Assert.True(adult.containerEyesSmile.gameObject.activeSelf);
        Assert.Same(captor, adult.characterCaptor);
        Assert.False(adult.touchDetectors[0].enabled);
        Assert.False(Playing(sound.characterCaptured));
        // After 0.1 s more the game plays and the captor's touch collider is expected on.
        EngineLoop.Run(0.1f);
        Assert.True(captorTouch.touchCollider.enabled);

        // The drag starts on the captor's touch object, but a handler hands pointerDrag to the
        // character. The end drag, which Drag sends to pointerDrag, therefore drops the character
        // on the floor.
        PointerEventData pointer = Drag(captorTouch, floor, floor);
        Assert.Same(adult.gameObject, pointer.pointerDrag);
        Assert.Same(room.interactablesGroup, adult.transform.parent);
        Assert.True(adult.transform.position == floor.position);
        Assert.Equal(CharacterState.Idle, adult.stateController.characterState);
        Assert.True(adult.containerEyesNormal.gameObject.activeSelf && !adult.containerEyesSmile.gameObject.activeSelf);
        Assert.Null(adult.characterCaptor);
        Assert.True(adult.interactable.interactableRigidbody.useGravity);
        Assert.False(captorTouch.touchCollider.enabled);

        Drag(adult.interactable, captor);
        Assert.True(Playing(sound.characterCaptured));
    }

    [Fact]
    public void CaptorHoldsOnlyTheAgesOfItsSpotsAndOneCharacterAtATime()
    {
        CharacterCaptor captor = Bed(false).GetComponent<CharacterCaptor>();
        CharacterProperty kid = Character(CharacterAge.Kid, CharacterGender.Female);
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Male);
        CharacterProperty other = Character(CharacterAge.Adult, CharacterGender.Female);
        Load();

        // The kid is refused because the only spot is for adults. The first adult fills that spot,
        // so the second adult is refused and stays in the room.
        Drag(kid.interactable, captor);
        Drag(adult.interactable, captor);
        Drag(other.interactable, captor);
        Assert.Same(room.interactablesGroup, kid.transform.parent);
        Assert.Same(adult.interactable, captor.characterCaptured);
        Assert.Same(room.interactablesGroup, other.transform.parent);
    }

    [Fact]
    public void BedRisesOnDragOverAndCaptureAndItsSheetCoversAndUncoversTheCharacter()
    {
        BedCharacterReceiver bed = Bed(true);
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Female);
        Transform floor = Child(room.gameObject, "Floor").transform;
        Load();

        // Hovering 0.3 s over the bed and then dropping on the floor plays the raised sound. About
        // 0.4 s later the bed is lifted and its top is flat at 0 degrees.
        Drag(adult.interactable, bed, floor);
        Assert.True(Playing(sound.bedRaised));
        EngineLoop.Run(0.4f);
        Assert.True(Playing(sound.bedLifted));
        Assert.Equal(0f, bed.bedTogglePosition.bedTop.localRotation.eulerAngles.x, 1);

        // eulerAngles reports 0 to 360, so 325 means the top is tilted by -35 degrees once the
        // character is held.
        Drag(adult.interactable, bed);
        EngineLoop.Run(0.4f);
        Assert.True(bed.bedScreen.activeSelf);
        Assert.Equal(325f, bed.bedTogglePosition.bedTop.localRotation.eulerAngles.x, 1);

        // One drag step of +20 in x is expected to cover the character. One step of -150 uncovers
        // it and leaves the sheet at 0.3 of its width.
        DragSheet(bed, 20f);
        Assert.True(bed.sleepingParticlesObject.activeSelf);
        Assert.True(adult.containerEyesSmile.gameObject.activeSelf);
        DragSheet(bed, -150f);
        Assert.False(bed.sleepingParticlesObject.activeSelf);
        Assert.True(adult.containerEyesNormal.gameObject.activeSelf);
        Assert.Equal(0.3f, bed.bedSheetTransform.localScale.x, 3);
    }

    [Fact]
    public void SheetDraggedFullyOpenKeepsATouchColliderTheSizeOfTheSheetShown()
    {
        BedCharacterReceiver bed = Bed(false);
        Load();

        DragSheet(bed, -200f);
        Assert.Equal(0.54f, bed.sheetTouchDetectorCollider.size.x, 3);
        Assert.Equal(-1.4f, bed.sheetTouchDetectorCollider.center.x, 3);
    }

    [Fact]
    public void BedWithoutToggleShrinksItsSheetWhileACharacterIsOverItAndReleasesItExpanded()
    {
        BedCharacterReceiver bed = Bed(false);
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Male);
        Transform floor = Child(room.gameObject, "Floor").transform;
        Load();

        Drag(adult.interactable, bed, floor);
        Assert.Equal(0.3f, bed.bedSheetTransform.localScale.x, 2);
        EngineLoop.Run(0.3f);
        Assert.Equal(1f, bed.bedSheetTransform.localScale.x, 2);

        // Passing the bed twice hovers over it and then drops on it, which captures the character.
        Drag(adult.interactable, bed, bed);
        Assert.True(bed.bedScreen.activeSelf);
        bed.GetComponent<CharacterCaptor>().ReleaseCapturedCharacter();
        Assert.False(bed.bedScreen.activeSelf);
        EngineLoop.Run(0.3f);
        // BeginDrag and DragOver without an end drag hover again, showing that the released bed
        // shrinks its sheet again.
        DragOver(BeginDrag(adult.interactable), bed);
        Assert.Equal(0.3f, bed.bedSheetTransform.localScale.x, 2);
    }

    /// <summary>
    /// Sends one begin-drag and one drag event carrying a screen delta of deltaX to the sheet's
    /// touch object, with no end drag. Each call is therefore a single drag step.
    /// </summary>
    static void DragSheet(BedCharacterReceiver bed, float deltaX)
    {
        GameObject sheet = bed.sheetTouchDetectorCollider.gameObject;
        PointerEventData pointer = new PointerEventData { pointerDrag = sheet, delta = new Vector2(deltaX, 0f) };
        ExecuteEvents.Execute(sheet, pointer, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(sheet, pointer, ExecuteEvents.dragHandler);
    }
}
