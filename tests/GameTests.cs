/*
 * xUnit tests that drive the game frame by frame through Host and check its scenes, UI text,
 * lights, audio, saved prefs and log output. The constructor resets Host, registers the build's
 * scenes and points the console at a StringWriter, so anything written through Debug.Log can be
 * searched by a test. Most tests begin with Play, which saves a level and runs the loader until
 * that level is in place. Hold then holds keys for a span of game time, and Frame or Run advance
 * time without changing input. Parallel runs are turned off for the assembly because Host, Time,
 * PlayerPrefs and the scene manager are static state shared by every test.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test searches only its own output.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Host.Reset();
        Scenes.AddToBuild();
        // Debug.Log writes with Console.WriteLine, so log messages and the game's "plays" lines
        // land in this writer.
        Console.SetOut(log);
    }

    // Starts the game at the loader with this level saved, and waits until the loader is gone.
    static void Play(int level)
    {
        PlayerPrefs.SetInt("CURRENT_LEVEL", level);
        SceneManager.LoadScene("Loader");
        Host.Run(2);
    }

    /// <summary>
    /// Calling this with no keys is how tests release every key.
    /// </summary>
    static void Hold(float seconds, params KeyCode[] keys)
    {
        Host.Hold(keys);
        Host.Run(seconds);
    }

    static Transform Find(string name) => GameObject.Find(name).transform;
    /// <summary>
    /// Joins the loaded scenes' names in load order, for example "Level2", or "Credits" once only
    /// that scene is loaded.
    /// </summary>
    static string LoadedScenes() => string.Join(",", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
    static PlayerController Player => PlayerController.Instance;
    static GameManager Game => GameManager.Instance;

    /// <summary>
    /// Saved level 5 is expected to fall back to Level1.
    /// </summary>
    [Theory]
    [InlineData(2, "Level2")]
    [InlineData(5, "Level1")]
    public void LoaderLoadsTheSavedLevelOrLevel1AndCountsTo100(int saved, string level)
    {
        PlayerPrefs.SetInt("CURRENT_LEVEL", saved);
        SceneManager.LoadScene("Loader");
        // LoadScene only takes effect at the start of the next frame, so one frame must pass
        // before the loader's text can be found.
        Host.Frame();
        var text = Find("Loading Text").GetComponent<TextMeshProUGUI>();
        while (SceneManager.GetSceneAt(0).name == "Loader") Host.Frame();
        Assert.Equal("100%", text.text);
        Assert.Equal(level, LoadedScenes());
    }

    [Fact]
    public void HoldingRunsInCandlelightAndSpendsALightReleasingGivesDaylightUntilTheLightsAreSpent()
    {
        Play(1);
        var lights = Find("Lights Text").GetComponent<TextMeshProUGUI>();
        Hold(0.5f, KeyCode.W);
        Assert.True(Player.myAnimator.GetBool("IsRunning"));
        // 1.5 units after 0.5 seconds means a running speed of 3 units a second, checked to 2
        // decimal places.
        Assert.Equal(1.5f, Player.transform.position.z, 2);
        Assert.Equal(LightState.CANDLE, Game.currentLightState);
        Assert.True(Player.myCandleLight.gameObject.activeSelf);
        Assert.False(Player.myDirectionalLight.gameObject.activeSelf);
        // Each press of W spends one light: 2 after the first press, 0 after two more.
        Assert.Equal("2", lights.text);
        Hold(0.5f);
        Assert.False(Player.myAnimator.GetBool("IsRunning"));
        Assert.Equal(LightState.DIRECTIONAL, Game.currentLightState);
        Assert.True(Player.myDirectionalLight.gameObject.activeSelf);
        Assert.False(Player.myCandleLight.gameObject.activeSelf);
        for (int i = 0; i < 2; i++)
        {
            Hold(0.2f, KeyCode.W);
            Hold(0.2f);
        }
        Assert.Equal("0", lights.text);
        // With no lights left, releasing no longer brings daylight; the low candle light stays on
        // instead.
        Assert.True(Player.myCandleLowLight.gameObject.activeSelf);
        Assert.Equal(LightState.CANDLE, Game.currentLightState);
        Game.Lose();
        Assert.False(Player.myCandleLowLight.gameObject.activeSelf);
    }

    [Fact]
    public void ReachingTheGoalWinsSavesTheNextLevelAndOnTheFinalLevelBringsTheCredits()
    {
        Play(1);
        var winPanel = GameCanvasManager.Instance.winPanel;
        // Placing the player on the goal and running one frame is enough to win.
        Player.transform.position = Find("Goal").position;
        Host.Frame();
        Assert.Equal(GameState.WIN, Game.currentGameState);
        Assert.True(Player.myAnimator.GetBool("Dance1"));
        // The next level is saved at once, but the win panel only shows after a delay of at most
        // 1.1 seconds.
        Assert.Equal(2, GameData.Instance.GetCurrentLevel());
        Assert.False(winPanel.activeSelf);
        Host.Run(1.1f);
        Assert.True(winPanel.activeSelf);
        Assert.Equal("Win Music 1", AudioManager.sharedInstance.bgAudioSrc.clip.name);
        Assert.True(AudioManager.sharedInstance.bgAudioSrc.isPlaying);

        Play(2);
        // Level 2 is the final level, so four seconds of running reach its goal and load the
        // credits.
        Hold(4, KeyCode.W);
        Assert.Equal("Credits", LoadedScenes());
        Assert.Equal("Win Music 2", AudioManager.sharedInstance.bgAudioSrc.clip.name);
    }

    /// <summary>
    /// The saw kills by trigger and the block by collision, which only the block logs as
    /// OnCollisionEnter:Player.
    /// </summary>
    [Theory]
    [InlineData("Saw", true)]
    [InlineData("Block", false)]
    public void AnObstacleLosesOnceSavingTheDeath(string obstacle, bool byTrigger)
    {
        Play(1);
        var losePanel = GameCanvasManager.Instance.losePanel;
        Player.transform.position = Find(obstacle).position;
        Host.Frame();
        Assert.Equal(GameState.LOSE, Game.currentGameState);
        Assert.Equal(1, GameData.Instance.GetDeathCount());
        Assert.Contains("plays Death", log.ToString());
        Assert.Equal(!byTrigger, log.ToString().Contains("OnCollisionEnter:Player"));
        // The body part colliders are expected to be active and unparented, with the character
        // mesh hidden.
        Assert.True(Player.bodyPartsColliders.All(c => c.gameObject.activeSelf && c.transform.parent == null));
        Assert.False(Player.myCharacterMeshParent.activeSelf);
        Assert.False(losePanel.activeSelf);
        Host.Run(1.1f);
        Assert.True(losePanel.activeSelf);

        // Stepping off and back onto the obstacle must not add a second death.
        Player.transform.position = Vector3.zero;
        Host.Frame();
        Player.transform.position = Find(obstacle).position;
        Host.Frame();
        Assert.Equal(1, GameData.Instance.GetDeathCount());
    }

    [Fact]
    public void TheChaserChasesInCandlelightOnceInRangeFreezesInDaylightAndKillsAPlayerHoldingAKey()
    {
        Play(1);
        // Turning the saw off keeps the running player alive long enough to test the chaser.
        Find("Saw").gameObject.SetActive(false);
        var chaser = Find("Chaser").GetComponent<Chaser>();
        Hold(0.5f, KeyCode.W);
        // Out of range the chaser stays at z 13; moving the player to z 7.5 brings it into range.
        Assert.Equal(13f, chaser.transform.position.z);
        Player.transform.position = new Vector3(0, 0, 7.5f);
        Hold(0.5f, KeyCode.W);
        float z = chaser.transform.position.z;
        Assert.True(z < 12.9f);
        // Releasing gives daylight, in which the chaser stops and its animator speed is 0.
        Hold(0.5f);
        Assert.Equal(z, chaser.transform.position.z);
        Assert.Equal(0f, chaser.myAnimator.speed);
        Assert.Equal(GameState.PLAYING, Game.currentGameState);
        Hold(1, KeyCode.W);
        Assert.Equal(GameState.LOSE, Game.currentGameState);
    }

    [Fact]
    public void TheChaserSparesAPlayerWithHandsOffAndDiesOnAnObstacle()
    {
        Play(1);
        var chaser = Find("Chaser").GetComponent<Chaser>();
        // Three run-and-release cycles spend all three lights, so the state stays candlelight with
        // no key held.
        for (int i = 0; i < 3; i++)
        {
            Hold(0.1f, KeyCode.W);
            Hold(0.1f);
        }
        Player.transform.position = new Vector3(4, 0, 13);
        Hold(1.5f);
        Assert.Equal(Player.transform.position, chaser.transform.position);
        Assert.Equal(GameState.PLAYING, Game.currentGameState);

        // On the saw the chaser dies: its main collider turns off and its body parts are enabled,
        // while the game keeps playing.
        chaser.transform.position = Find("Saw").position;
        Host.Run(0.2f);
        Assert.False(chaser.myMainColliders[0].enabled);
        Assert.True(chaser.bodyPartsColliders.All(c => c.enabled && c.gameObject.activeSelf));
        Assert.Contains("plays Death", log.ToString());
        Assert.Equal(GameState.PLAYING, Game.currentGameState);
    }

    [Fact]
    public void MoversGoToTheirEndsAndBackAndRotatorsTurn()
    {
        Play(1);
        var lift = new GameObject("Lift");
        lift.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        var liftMove = lift.AddComponent<MovableObs>();
        liftMove.objectToMove = lift.transform;
        liftMove.isLocalMovement = true;
        liftMove.isMoveByEase = true;
        liftMove.chosenEaseType = EasingFunction.Ease.EaseInQuad;
        liftMove.inNoiseRangeUpper = 0;
        var still = new GameObject("Still").AddComponent<Rotator>();
        Transform[] movers = { Find("Saw"), Find("Block"), lift.transform };
        // For each mover, most is the greatest x seen, and back is the least x seen since that
        // maximum, so it shows the mover came back. For example, x rising to 4 sets most and back
        // to 4, and a later fall to -4 lowers back to -4.
        float[] most = { -9, -9, -9 }, back = { 9, 9, 9 }, ends = { 4, 3, 5 }, starts = { -4, -3, 0 };
        for (int i = 0; i < 8 * 60; i++)
        {
            Host.Frame();
            for (int j = 0; j < 3; j++)
            {
                float x = movers[j].position.x;
                if (x > most[j]) most[j] = back[j] = x;
                back[j] = Math.Min(back[j], x);
            }
        }
        for (int j = 0; j < 3; j++)
        {
            Assert.Equal(ends[j], most[j], 3);
            Assert.Equal(starts[j], back[j], 3);
        }
        var line = movers[1].GetComponent<MovePoints>().pathRenderer;
        // Block's path line has 3 points, the middle one at (3, 0, 20).
        Assert.Equal(3, line.positionCount);
        Assert.Equal(new Vector3(3, 0, 20), line.GetPosition(1));
        Assert.True(Find("Fan").forward != Vector3.forward);
        // A Rotator added with no settings is expected to end up disabled.
        Assert.False(still.enabled);
    }

    [Fact]
    public void DeathSoundsScaleByCopiesPlayingUpToTheMaximumAndMusicPlaysByIndex()
    {
        Play(1);
        var audio = AudioManager.sharedInstance;
        // Keeping only the first death sound makes all nine calls share one source, so its copy
        // limit applies.
        audio.deathSfx = new[] { audio.deathSfx[0] };
        for (int i = 0; i < 9; i++) audio.PlayDeath();
        string[] played = log.ToString().Split('\n').Where(l => l.Contains("plays Death")).ToArray();
        // Seven of nine calls play, and the third logs volume 0.33.
        Assert.Equal(7, played.Length);
        Assert.EndsWith("volume 0.33", played[2].Trim());
        // Once a clip's length has passed, no copies are counted as playing.
        Host.Run(audio.deathSfx[0].clip.length);
        Assert.Equal(0, audio.deathSfx[0].simultaneousPlayCount);
        // Music index 2 picks winMusic[1].
        audio.PlayBgMusic(2);
        Assert.Equal(audio.winMusic[1], audio.bgAudioSrc.clip);
        Assert.True(audio.bgAudioSrc.isPlaying);
    }

    [Fact]
    public void NothingPlaysWithAudioOffSaved()
    {
        // Audio off is saved before the loader runs, so no sound or music is logged.
        PlayerPrefs.SetInt("AUDIO_STATUS", 0);
        Play(1);
        AudioManager.sharedInstance.PlayDeath();
        AudioManager.sharedInstance.PlayBgMusic(1);
        Assert.DoesNotContain("plays", log.ToString());
    }

    /// <summary>
    /// 9 deaths shows "You Win Panel", 11 shows "Selritra Win Panel", and 10 gives a tie.
    /// </summary>
    [Theory]
    [InlineData(9, "You Win Panel")]
    [InlineData(11, "Selritra Win Panel")]
    [InlineData(10, "Tie Panel")]
    public void CreditsShowTheResultAndRetryClearsTheSavedData(int deaths, string panel)
    {
        PlayerPrefs.SetInt("DEATH_COUNT", deaths);
        PlayerPrefs.SetInt("CURRENT_LEVEL", 3);
        SceneManager.LoadScene("Credits");
        Host.Frame();
        var credits = Find("Credits").GetComponent<Credits>();
        Assert.Equal(panel, new[] { credits.youWinPanel, credits.selritraWinPanel, credits.tiePanel }.Single(p => p.activeSelf).name);
        Assert.Equal(deaths.ToString(), credits.deathCount.text);
        Assert.True(credits.playerAnimator.GetBool("Dance1"));
        // OnClickRestart is sent to every active game object, so the test works wherever the
        // handler is attached; retry is expected to set the death count to 0 and the level to 1.
        foreach (var g in UnityEngine.Object.FindObjectsOfType<GameObject>()) g.SendMessage("OnClickRestart");
        Assert.Equal(0, GameData.Instance.GetDeathCount());
        Assert.Equal(1, GameData.Instance.GetCurrentLevel());
    }

    [Fact]
    public void SpacePausesAndTAndSWriteScreenshots()
    {
        // The T screenshot is written into this folder, which must exist first.
        Directory.CreateDirectory(Application.dataPath + "/Resources/Level Images");
        Play(1);
        Hold(0.1f, KeyCode.Space);
        Assert.Equal(0f, Time.timeScale);
        // A release between the two Space presses makes the second one a new key-down, which
        // resumes play.
        Hold(0.1f);
        Hold(0.1f, KeyCode.Space);
        Assert.Equal(1f, Time.timeScale);
        Hold(0.1f, KeyCode.T);
        byte[] png = File.ReadAllBytes(Application.dataPath + "/Resources/Level Images/Level1_Frame.png");
        // Bytes 1 to 3 of every PNG file spell "PNG".
        Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
        // Deleting the file first means an older file cannot pass the check.
        File.Delete(Application.dataPath + "/Level1_6_1280X720.jpg");
        PlayerPrefs.SetInt("Screenshot", 4);
        Hold(0.1f, KeyCode.S);
        Assert.Equal(5, PlayerPrefs.GetInt("Screenshot"));
        // Every JPEG file begins with the byte 0xFF.
        Assert.Equal(0xFF, File.ReadAllBytes(Application.dataPath + "/Level1_6_1280X720.jpg")[0]);
    }

    [Fact]
    public void TheGoalHidesItsMeshOnStart()
    {
        Play(1);
        Assert.False(Find("Goal").GetComponent<MeshRenderer>().enabled);
    }
}
