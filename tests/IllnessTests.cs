/*
 * Checks infection and cure. A virus set to infect on start is expected under the character's
 * diseases container, with sick eyes and mouth shown. A wearable carrying a cure component,
 * dropped on its receiver, clears the infection, restores the face and plays the cured sound.
 */
using UnityEngine;
using Xunit;

public class IllnessTests : SceneTest
{
    [Fact]
    public void AVirusInfectsAtStartAndACureRestoresTheFaceOrLeavesTheVirusAtItsPoint()
    {
        CharacterProperty adult = Character(CharacterAge.Adult, CharacterGender.Male);
        adult.appearance.startingSkinColor = 1;
        Virus virus = adult.disease.virusOnStart = Add<Virus>(room.interactablesGroup.gameObject, "Virus");
        virus.gameObject.AddComponent<Rigidbody>();
        WearableProperty pill = Item("Pill", CharacterBodyPart.Face), syringe = Item("Syringe", CharacterBodyPart.LeftArm);
        pill.gameObject.AddComponent<CureInfectionOnWearing>();
        Transform tray = Child(room.gameObject, "Tray").transform;
        tray.position = new Vector3(2f, 0f, 0f);
        // The pill has no release point, so its virus is expected back in the room's interactables
        // group. The syringe's virus is expected at the tray, at (2, 0, 0).
        syringe.gameObject.AddComponent<CureInfectionOnWearing>().virusReleasePoint = tray;
        Load();
        Assert.True(adult.disease.isInfected);
        Assert.Same(adult.disease.characterDiseasesContainer, virus.transform.parent);
        Assert.True(adult.containerEyesSick.gameObject.activeSelf && !adult.containerEyesNormal.gameObject.activeSelf);
        Assert.True(adult.containerMouthSick.gameObject.activeSelf && Shown(adult.containerMouthSick, 1));

        Drag(pill.interactable, adult.faceReceiver);
        Assert.False(adult.disease.isInfected);
        Assert.True(adult.containerEyesNormal.gameObject.activeSelf && !adult.containerEyesSick.gameObject.activeSelf);
        Assert.False(adult.containerMouthSick.gameObject.activeSelf);
        Assert.True(Playing(sound.characterCured));
        Assert.Same(room.interactablesGroup, virus.transform.parent);

        virus.InfectCharacter(adult);
        EngineLoop.Run(1.1f);
        Drag(syringe.interactable, adult.leftArmReceiver);
        Assert.False(adult.disease.isInfected);
        Assert.True(virus.transform.position == tray.position);
        Assert.True(Playing(sound.characterCured));
    }
}
