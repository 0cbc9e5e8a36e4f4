/// <summary>
/// The game loads until the scene has started, then plays.
/// </summary>
public enum GameState
{
    Loading,
    Playing,
}
