/*
 * Finds its character once in Awake, then each public call hands one clip per age and gender from
 * the scene's SceneSound to the shared picker, which plays the chosen clip through the
 * GameManager's SoundKit.
 */
using UnityEngine;
using CalviLioKit;

/// <summary>
/// Plays the character's voice clips from SceneSound, chosen by its age and gender, on the voice
/// channel.
/// </summary>
public class CharacterVoices : MonoBehaviour
{
    /// <summary>
    /// Set in Awake from the same object, so the Play methods need Awake to have run first.
    /// </summary>
    private CharacterProperty character;

    public AudioSource PlayOpenMouthVoice()
    {
        SceneSound sounds = SceneSound.instance;
        // There is no open-mouth clip for babies, so a baby gets the null passed last here.
        return PlayVoice(sounds.adultMaleOpenMouth, sounds.adultFemaleOpenMouth, sounds.teenMaleOpenMouth,
            sounds.teenFemaleOpenMouth, sounds.kidMaleOpenMouth, sounds.kidFemaleOpenMouth, null);
    }

    public AudioSource PlayDubiousVoice()
    {
        SceneSound sounds = SceneSound.instance;
        return PlayVoice(sounds.adultMaleDubious, sounds.adultFemaleDubious, sounds.teenMaleDubious,
            sounds.teenFemaleDubious, sounds.kidMaleDubious, sounds.kidFemaleDubious, sounds.babyDubious);
    }

    /// <summary>
    /// Babies have one clip for both genders; non-humanoids have none, so their source stays
    /// silent.
    /// </summary>
    private AudioSource PlayVoice(AudioClip adultMale, AudioClip adultFemale, AudioClip teenMale,
        AudioClip teenFemale, AudioClip kidMale, AudioClip kidFemale, AudioClip baby)
    {
        // Any gender other than Male picks the female clip.
        bool isMale = character.characterGender == CharacterGender.Male;
        AudioClip clip = null;
        // NonHumanoid matches no case, so the clip stays null and it still goes to PlayClip.
        switch (character.characterAge)
        {
            case CharacterAge.Adult:
                clip = isMale ? adultMale : adultFemale;
                break;
            case CharacterAge.Teen:
                clip = isMale ? teenMale : teenFemale;
                break;
            case CharacterAge.Kid:
                clip = isMale ? kidMale : kidFemale;
                break;
            case CharacterAge.Baby:
                clip = baby;
                break;
        }
        // The voice channel keeps voices apart from effects and music, and a stopped voice source
        // is used again for the next voice.
        return GameManager.instance.soundKit.PlayClip(clip, SoundKitChannel.VOICE_CHANNEL);
    }

    void Awake()
    {
        character = GetComponent<CharacterProperty>();
    }
}
