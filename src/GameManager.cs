using System.Collections;
using CalviLioKit;

/// <summary>
/// Holds the scene's sound and analytics kits and the game state.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public SoundKit soundKit;
    public AnalyticsKit analyticsKit;

    public GameState gameState { get; private set; }

    public System.Action gameStateChanged;

    /// <summary>
    /// Every Start of the scene runs in the first frame, before this resumes, so each component
    /// has subscribed to gameStateChanged when Playing is raised.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;

        gameState = GameState.Playing;
        if (gameStateChanged != null)
        {
            gameStateChanged.Invoke();
        }
    }
}
