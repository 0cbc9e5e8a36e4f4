/*
 * Builds small scenes through the SceneTest helpers, calls Load, then drives them with drags,
 * pointer moves held over receivers and runs of EngineLoop. Each test then checks what its
 * characters end up wearing, showing, animating and playing. Characters, items and clips are set
 * up before Load. Fields such as allowedCharacterAge or allowChangeOutfit are changed only between
 * drags.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class CharacterTests : SceneTest
{
    [Fact]
    public void AHatWornOnTheHeadHidesTheHairAndANewItemPopsItOff()
    {
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Male);
        WearableProperty hat = Item("Hat", CharacterBodyPart.Head), cap = Item("Cap", CharacterBodyPart.Head);
        hat.hideHairOnWearing = true;
        Load();

        Drag(hat.interactable, adult.headReceiver);
        Assert.Same(hat, adult.headInteractable);
        Assert.Same(adult.headReceiver, hat.transform.parent);
        Assert.False(hat.interactable.touchDetector.activeSelf);
        Assert.True(Shown(adult.containerHair, 1) && !Shown(adult.containerHair, 0));
        // A worn hat dragged to the room group stays on the head receiver; only a new head item,
        // below, takes it off.
        Drag(hat.interactable, room.interactablesGroup);
        Assert.Same(adult.headReceiver, hat.transform.parent);

        // The cap takes the head slot, and the hat goes back under the room group with an upward y
        // velocity, the pop. Its touch detector turns on again and hair variant 0 returns.
        Drag(cap.interactable, adult.headReceiver);
        Assert.Same(cap, adult.headInteractable);
        Assert.Same(room.interactablesGroup, hat.transform.parent);
        Assert.True(hat.interactable.interactableRigidbody.velocity.y > 0f);
        Assert.True(hat.interactable.touchDetector.activeSelf);
        Assert.True(Shown(adult.containerHair, 0) && !Shown(adult.containerHair, 1));
    }

    [Fact]
    public void AHatHidesTheHairInTheReplacementAndFemaleLayoutsToo()
    {
        CharacterProperty replaced = Character(CharacterAge.Adult, CharacterGender.Male);
        // The replacement group, made under the head container as HatHair with 2, is expected
        // hidden until a hat is worn.
        replaced.appearance.replaceWithHatHairGroup = Group(replaced.containerHead, "HatHair", 2);
        CharacterProperty female = Character(CharacterAge.Teen, CharacterGender.Female);
        // The female layout keeps its hat variants inside the styled hair, the first grandchild of
        // the hair container. HideWithHat starts shown and VisibleWithHat hidden, and a worn
        // bonnet swaps them.
        Transform styled = female.containerHair.GetChild(0).GetChild(0);
        Transform hide = Child(styled.gameObject, "HideWithHat").transform, withHat = Child(styled.gameObject, "VisibleWithHat").transform;
        WearableProperty hat = Item("Hat", CharacterBodyPart.Head), bonnet = Item("Bonnet", CharacterBodyPart.Head);
        hat.hideHairOnWearing = bonnet.hideHairOnWearing = true;
        Load();
        Assert.False(replaced.appearance.replaceWithHatHairGroup.gameObject.activeSelf);
        Assert.True(hide.gameObject.activeSelf);
        Assert.False(withHat.gameObject.activeSelf);

        Drag(hat.interactable, replaced.headReceiver);
        Drag(bonnet.interactable, female.headReceiver);
        Assert.False(Shown(replaced.containerHair, 0));
        Assert.True(replaced.appearance.replaceWithHatHairGroup.gameObject.activeSelf);
        Assert.True(Shown(replaced.appearance.replaceWithHatHairGroup, 0));
        Assert.False(hide.gameObject.activeSelf);
        Assert.True(withHat.gameObject.activeSelf);
    }

    [Fact]
    public void ItemsInHandFollowTheAgeRuleAndACaptorsRestrictions()
    {
        CharacterProperty kid = Character(CharacterAge.Kid, CharacterGender.Female);
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Male);
        CharacterCaptor bed = Bed(false).GetComponent<CharacterCaptor>();
        WearableProperty phone = Item("Phone", CharacterBodyPart.LeftArm), hat = Item("Hat", CharacterBodyPart.Head), cap = Item("Cap", CharacterBodyPart.Head);
        Load();

        // Without allowedCharacterAge set to Kid the kid refuses the phone; the field is changed
        // after Load and the next drag already sees it.
        Drag(phone.interactable, kid.leftArmReceiver);
        Assert.Null(kid.leftHandInteractable);
        phone.allowedCharacterAge = CharacterAge.Kid;
        Drag(phone.interactable, kid.leftArmReceiver);
        Assert.Same(phone, kid.leftHandInteractable);

        // Once the adult is dropped on the bed made by Bed(false), a hand item is refused but a
        // hat is still taken. After allowChangeOutfit is turned off, the cap is refused and the
        // hat stays.
        Drag(adult.interactable, bed);
        Drag(phone.interactable, adult.leftArmReceiver);
        Assert.Null(adult.leftHandInteractable);
        Drag(hat.interactable, adult.headReceiver);
        Assert.Same(hat, adult.headInteractable);
        bed.allowChangeOutfit = false;
        Drag(cap.interactable, adult.headReceiver);
        Assert.Same(hat, adult.headInteractable);
    }

    [Fact]
    public void TheMouthOpensWithTheVoiceWhileFoodIsOverTheFace()
    {
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Female);
        WearableProperty apple = Item("Apple", CharacterBodyPart.Face);
        apple.openMouthOnDrag = true;
        sound.adultFemaleOpenMouth = Clip("Aah", 5f);
        Load();

        // One PointerEventData serves the whole drag, so moving it from the face to the room group
        // closes the mouth and stops the voice within the same drag.
        PointerEventData pointer = BeginDrag(apple.interactable);
        DragOver(pointer, adult.faceReceiver);
        Assert.True(adult.containerMouth.gameObject.activeSelf);
        Assert.True(Playing(sound.adultFemaleOpenMouth));
        DragOver(pointer, room.interactablesGroup);
        Assert.False(adult.containerMouth.gameObject.activeSelf);
        Assert.False(Playing(sound.adultFemaleOpenMouth));
    }

    [Fact]
    public void TheHairColourToolHeldOverTheHeadChangesTheColourEverySecond()
    {
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Male);
        Interactable dye = Interactable(room.interactablesGroup.gameObject, "Dye");
        dye.gameObject.AddComponent<ChangeHairColorOnDrag>();
        Load();

        // Held over the head for 1.1 s, the dye moves hair colour from 0 to 1, with the success
        // sound and particles. One second more wraps it back to 0, and 2 s over the room group
        // leave it at 0, so only time over the head counts.
        PointerEventData pointer = BeginDrag(dye);
        DragOver(pointer, adult.headReceiver, 1.1f);
        Assert.Equal(1, adult.appearance.hairColorNum);
        Assert.True(Shown(adult.containerHair.GetChild(0), 1));
        Assert.True(Playing(sound.OnSuccess));
        Assert.True(EffectsController.instance.successParticles.isPlaying);
        DragOver(pointer, adult.headReceiver, 1f);
        Assert.Equal(0, adult.appearance.hairColorNum);
        DragOver(pointer, room.interactablesGroup, 2f);
        Assert.Equal(0, adult.appearance.hairColorNum);
    }

    [Fact]
    public void LooksStartAsSetAndEachToggleCyclesItsPart()
    {
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Male);
        CharacterAppearance looks = adult.appearance;
        // Hair colour is checked inside the chosen haircut. A starting beard of 2 is expected to
        // show beard child 1, coloured with variant 1.
        looks.startingHaircut = looks.startingHairColor = looks.startingEyeColor = 1;
        looks.startingBeard = looks.startingSkinColor = 2;
        Load();
        Assert.True(Shown(adult.containerHair, 1) && !Shown(adult.containerHair, 0));
        Assert.True(Shown(adult.containerHair.GetChild(1), 1) && !Shown(adult.containerHair.GetChild(1), 0));
        Assert.True(Shown(adult.containerBeard, 1) && !Shown(adult.containerBeard, 0));
        Assert.True(Shown(adult.containerBeard.GetChild(1), 1));
        Assert.True(Shown(adult.containerEyesNormal, 1) && Shown(adult.containerEyesSick, 1));
        Assert.True(Shown(looks.skinGroups[0], 2) && Shown(adult.containerMouthSick, 2));

        // One toggle each: skin 2 wraps to 0, beard 2 leaves no beard child shown, and haircut 1
        // and hair colour 1 both wrap to 0.
        looks.ToggleSkinColor();
        looks.ToggleBeard();
        looks.ToggleHaircut();
        looks.ToggleHairColor();
        Assert.True(Shown(looks.skinGroups[0], 0) && !Shown(looks.skinGroups[0], 2));
        Assert.False(Shown(adult.containerBeard, 0) || Shown(adult.containerBeard, 1));
        Assert.True(Shown(adult.containerHair, 0) && Shown(adult.containerHair.GetChild(0), 0));
    }

    [Fact]
    public void PosesMoveTheReceiversByAgeAndEatingReturnsToThePose()
    {
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Male), kid = Character(CharacterAge.Kid, CharacterGender.Female);
        sound.characterEating = Clip("Eating", 5f);
        Load();

        adult.stateController.SetState(CharacterState.Seated);
        Assert.True(Animated(adult, "PositionSit"));
        // Vector3 == treats vectors closer than 1e-5 as equal, so rounding in the computed
        // receiver offsets does not fail these checks.
        Assert.True(adult.headReceiver.localPosition == new Vector3(0f, -0.4f, 0f));
        Assert.True(adult.rightArmReceiver.localPosition == new Vector3(-0.6f, 0.32f, -0.16f));
        kid.stateController.SetState(CharacterState.LyingDown);
        Assert.True(kid.headReceiver.localPosition == new Vector3(0f, -0.5f, 0.4f));

        // Eating plays its sound and has the mouth open after 0.1 s and closed after 0.2 s more.
        // After 1.5 s more the character is back in Seated, with the sit animation and the sound
        // stopped.
        adult.stateController.SetState(CharacterState.Eating);
        Assert.True(Playing(sound.characterEating));
        EngineLoop.Run(0.1f);
        Assert.True(adult.containerMouth.gameObject.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.False(adult.containerMouth.gameObject.activeSelf);
        EngineLoop.Run(1.5f);
        Assert.Equal(CharacterState.Seated, adult.stateController.characterState);
        Assert.True(Animated(adult, "PositionSit"));
        Assert.False(Playing(sound.characterEating));
    }

    [Fact]
    public void DressingWithAnItemInHandLooksAtItAndDressesUpWithTheDubiousVoice()
    {
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Female);
        WearableProperty bag = Item("Bag", CharacterBodyPart.LeftArm);
        Load(2.1f);

        Drag(bag.interactable, adult.leftArmReceiver);
        Assert.True(Animated(adult, "LookRight") && !Animated(adult, "LookLeft"));
        Assert.True(Animated(adult, "DressUp"));
        // The dubious voice is not yet playing right after the drop but is after 0.6 s more, so it
        // follows the dress-up with a delay.
        Assert.False(Playing(sound.adultFemaleDubious));
        EngineLoop.Run(0.6f);
        Assert.True(Playing(sound.adultFemaleDubious));
    }

    [Fact]
    public void EyesBlinkEveryFewSecondsAndAnIdleCharacterShowsRandomGestures()
    {
        // Seeding before the character is built makes the random blink and gesture timing the same
        // on every run.
        Random.InitState(1);
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Male);
        Load();

        float lowest = 1f;
        // Over 220 single frames the eye y scale must dip to between 0.04 and 0.2, a blink, and be
        // back at 1, to three decimals, by the end.
        for (int frame = 0; frame < 220; frame++)
        {
            EngineLoop.Run();
            lowest = System.Math.Min(lowest, adult.containerEyesNormal.localScale.y);
        }
        Assert.InRange(lowest, 0.04f, 0.2f);
        Assert.Equal(1f, adult.containerEyesNormal.localScale.y, 3);
        // After 60 s of idling, at least one of the five random gestures must have been animated.
        EngineLoop.Run(60f);
        Assert.Contains(new[] { "RandomPose1", "RandomPose2", "RandomPose3", "RandomPose4", "RandomPoseShrug" }, name => Animated(adult, name));
    }
}
