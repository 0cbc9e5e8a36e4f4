/*
 * SoundKit names each channel's child object after one of these values.
 */
namespace CalviLioKit
{
    public enum SoundKitChannel
    {
        MUSIC_CHANNEL,
        SFX_CHANNEL,
        VOICE_CHANNEL,
    }
}
