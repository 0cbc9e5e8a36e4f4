/*
 * Checks scene start and background music. The game is expected to pass from Loading to Playing
 * once, enter the starting room and show its visible rooms. The music is expected to switch tracks
 * on a timer or on request.
 */
using UnityEngine;
using Xunit;

public class SceneAndSoundTests : SceneTest
{
    [Fact]
    public void SceneStartPlaysOnceEveryComponentHasStartedAndEntersTheStartingRoom()
    {
        LocationNavigationController hall = Room("Hall");
        hall.gameObject.SetActive(false);
        room.visibleLocations = new[] { hall };
        BoxCollider wardTouch = Add<BoxCollider>(room.gameObject, "Prop");
        wardTouch.gameObject.AddComponent<LogicLockerCollider>();
        BoxCollider hallTouch = Add<BoxCollider>(hall.gameObject, "Prop");
        hallTouch.gameObject.AddComponent<LogicLockerCollider>();
        int raised = 0;
        root.SetActive(true);
        // Subscribing after activation but before the first frame catches every state change, and
        // exactly one is expected.
        game.gameStateChanged += () => raised++;

        EngineLoop.Run();
        Assert.Equal(GameState.Loading, game.gameState);
        Assert.False(wardTouch.enabled);

        EngineLoop.Run(0.1f);
        Assert.Equal(GameState.Playing, game.gameState);
        Assert.Equal(1, raised);
        Assert.Same(room, navigation.actualLocation);
        Assert.True(wardTouch.enabled);
        Assert.True(hall.gameObject.activeSelf);
        Assert.False(hallTouch.enabled);
    }

    [Fact]
    public void MusicPlaysEachTrackInTurnAfterItsLengthAndASecond()
    {
        AudioClip first = Clip("First", 2f), second = Clip("Second", 3f);
        sound.backgroundMusics = new[] { first, second };
        Load(0.02f);
        Assert.Same(first, sound.musicSource.clip);

        // The clips last 2 s and 3 s, and each switch comes at a track's length plus 1 s. At 0.02
        // + 2.9 = 2.92 s the first still plays, at 3.12 s the second plays, and at 7.12 s, past 3
        // + 3 + 1 = 7 s, the first plays again.
        EngineLoop.Run(2.9f);
        Assert.Same(first, sound.musicSource.clip);
        EngineLoop.Run(0.2f);
        Assert.Same(second, sound.musicSource.clip);
        EngineLoop.Run(4f);
        Assert.Same(first, sound.musicSource.clip);

        sound.ChangeMusic();
        EngineLoop.Run(0.3f);
        Assert.InRange(sound.musicSource.volume, 0.01f, 0.99f);
        EngineLoop.Run(0.3f);
        Assert.Same(second, sound.musicSource.clip);
        Assert.Equal(1f, sound.musicSource.volume);
        Assert.True(sound.musicSource.isPlaying);
    }
}
