/// <summary>
/// What a WearableProperty tells the other components of its object as it is worn and released.
/// </summary>
public interface IWearableEvents
{
    void OnWearing(CharacterProperty character);

    void OnReleaseFromWearing(CharacterProperty character);
}
