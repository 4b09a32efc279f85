/*
 * xUnit tests that drive the game through Program.Do with the host's text commands, then check
 * object activity, labels, alphas, positions, time scale and saved PlayerPrefs. Fresh wipes the
 * prefs and starts scene 0, running 1.1 seconds so the menu scene 2 is loaded. Restart does the
 * same without the wipe, to show what survives, and Play adds a click into gameplay scene 3. The
 * helpers look objects up in Engine.Objects, inactive ones included, while the commands reach only
 * active objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // A first start on a clean install, at the menu.
    static void Fresh()
    {
        PlayerPrefs.DeleteAll();
        Restart();
    }

    static void Restart()
    {
        Scenes.Register();
        Engine.Start(0);
        // 1.1 seconds is 66 frames; the first test shows that scene 2 is not yet loaded after 0.9
        // seconds but is after 1.1.
        Engine.Run(1.1f);
    }

    static void Play()
    {
        Fresh();
        // The click's own frame only requests the scene change; the 6 frames of "wait 0.1" load
        // scene 3 and give its scripts their Awake and Start.
        Do("click EventManager OnClickLoadLevel 1", "wait 0.1");
    }

    static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Do(command);
        }
    }

    /// <summary>
    /// Find returns the first object with the name in creation order, active or not, and null when
    /// there is none, in which case the helpers below throw NullReferenceException.
    /// </summary>
    static GameObject Obj(string name) => Engine.Objects.Find(o => o.name == name);
    static bool Active(string name) => Obj(name).activeSelf;
    static string Label(string name) => Obj(name).GetComponent<Text>().text;
    static float Alpha(string name) => Obj(name).GetComponent<Image>().color.a;
    static float X(string name) => Obj(name).transform.position.x;
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    static AudioSource Source(string name) => Obj(name).GetComponent<AudioSource>();

    static void Grind(int times)
    {
        for (int i = 0; i < times; i++)
        {
            // Each exit of the rail adds 20 to the score, as the rail test shows, so Grind(11)
            // earns 220.
            Do("exit RAIL_Obj");
        }
    }

    [Fact]
    public void StartUpSeedsProgressAndLoadsTheMenuAfterOneSecond()
    {
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        Engine.Start(0);
        Engine.Run(0.9f);
        Assert.Equal(0, Scene);
        Engine.Run(0.2f);
        Assert.Equal(2, Scene);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.NotNull(Obj("GameManager"));
        Assert.Equal((int)GameEvents.CurScreen.Menu, GameEvents.Instance.CurrentScreen);
        // After a first start the three keys hold 50, 100 and 1, the values the other tests build
        // on.
        Assert.Equal(new[] { 50, 100, 1 }, new[] { "RemoveAds", "LevelCompleted", "World" }.Select(PlayerPrefs.GetInt));
        Assert.Equal("MenuBGM", Source("Music").clip.name);
        Assert.True(Source("Music").isPlaying);
    }

    [Fact]
    public void SoundAndMusicTogglesAreShownSavedAndObeyed()
    {
        Fresh();
        Do("click EventManager ToggleMusic", "click EventManager ToggleSound");
        Assert.True(Active("MusicOff") && Active("SoundOff"));
        Assert.False(Active("MusicOn") || Active("SoundOn"));
        Restart();
        Assert.True(Active("MusicOff") && Active("SoundOff"));
        Assert.True(Source("Music").mute);
        Do("click EventManager OnClickSettings");
        // The Sound source is new since the restart, and with sound off, opening settings must not
        // have played it.
        Assert.False(Source("Sound").isPlaying);
        Do("click EventManager ToggleMusic");
        Assert.False(Source("Music").mute);
    }

    [Fact]
    public void WorldPagesSlideAndStopAtEitherEnd()
    {
        Fresh();
        // PreviousWorld on the first page is expected to do nothing, and NextWorld starts a slide.
        // Six frames in, World1 sits between 0 and its end at -950.
        Do("click EventManager PreviousWorld", "click EventManager NextWorld", "wait 0.1");
        Assert.InRange(X("World1"), -949f, -1f);
        // A second NextWorld on the last page moves nothing, so once the slide ends, World1 rests
        // at -950 and World2 at 0.
        Do("wait 0.3", "click EventManager NextWorld", "wait 0.4");
        Assert.Equal(new[] { -950f, 0f }, new[] { X("World1"), X("World2") });
        Assert.False(Active("World1"));
        Do("click EventManager PreviousWorld", "wait 0.4");
        Assert.Equal(new[] { 0f, 950f }, new[] { X("World1"), X("World2") });
        Assert.False(Active("World2"));
    }

    [Fact]
    public void SettingsDialogOpensClosesAndBlocksOtherScreens()
    {
        Fresh();
        // While the settings dialog is open, the quit and play clicks must not open their screens.
        Do("click EventManager OnClickSettings", "wait 0.4", "click EventManager OnClickQuit", "click EventManager OnClickMenuPlay");
        // Exact equality works because each tween ends exactly on its end value.
        Assert.Equal(0.5f, Alpha("SettingsFader"));
        Assert.Equal(1f, Obj("SettingsScreen").transform.localScale.x);
        Assert.False(Active("QuitFader") || Active("LevelSelectionScreen"));
        Do("click EventManager OnClickSettingsCross", "wait 0.4");
        Assert.False(Active("SettingsFader"));
        Assert.Equal(0f, Obj("SettingsScreen").transform.localScale.x);
    }

    [Fact]
    public void QuitDialogNoClosesItAndYesQuits()
    {
        Fresh();
        Do("click EventManager OnClickQuit", "wait 0.4");
        Assert.Equal(0.5f, Alpha("QuitFader"));
        Do("click EventManager OnClickQuitNo", "wait 0.4");
        Assert.False(Active("QuitFader"));
        Assert.Equal(0f, Obj("QuitScreen").transform.localScale.x);
        Assert.False(Engine.HasQuit);
        Do("click EventManager OnClickQuitYes");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void LevelSelectionFadesAndOpensOneLevelPastTheCompleted()
    {
        Fresh();
        Do("click EventManager OnClickMenuPlay", "wait 0.4");
        Assert.True(Active("LevelSelectionScreen"));
        Assert.Equal(1f, Alpha("BackButton"));
        Do("click EventManager OnClickLevelSelectionMenu", "wait 0.4");
        Assert.False(Active("LevelSelectionScreen"));
        Assert.Equal(0f, Alpha("BackButton"));
        // With 103 stored, the assertion below expects Lock1 to Lock4 hidden and Lock5 shown.
        PlayerPrefs.SetInt("LevelCompleted", 103);
        Restart();
        Assert.Equal(new[] { false, false, false, false, true }, Enumerable.Range(1, 5).Select(i => Active("Lock" + i)));
    }

    [Fact]
    public void LoadingALevelShowsOnlyThatLevelAndTheHud()
    {
        Fresh();
        PlayerPrefs.SetInt("Score_of_Level1_of_World1", 70);
        // With LevelCompleted at 100 only level 1 is open, so this click leaves scene 2 loaded.
        Do("click EventManager OnClickLoadLevel 2", "wait 0.1");
        Assert.Equal(2, Scene);
        Do("click EventManager OnClickLoadLevel 1", "wait 0.1");
        Assert.Equal(3, Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("World1Level"));
        Assert.Equal(new[] { "Level1" }, Enumerable.Range(1, 10).Where(i => Active("Level" + i)).Select(i => "Level" + i));
        Assert.Equal("GameBGM", Source("Music").clip.name);
        Assert.Equal(new[] { "Level # 1", "Current Score: 0", "Best Score: 70", "Tries: 5" },
            new[] { "GPLevelNo", "GPCurrentScore", "GPBestScore", "GMPTries" }.Select(Label));
    }

    [Fact]
    public void LevelLoaderFallsBackToLevelOneBeyondTheChildren()
    {
        Play();
        // 11 is past the ten children of LEVELS, and the loader is expected to fall back to
        // Level1.
        PlayerPrefs.SetInt("World1Level", 11);
        Do("click GameplayManager Restart_Level", "wait 0.1");
        Assert.True(Active("Level1"));
        Assert.Equal(1, Enumerable.Range(1, 10).Count(i => Active("Level" + i)));
    }

    [Fact]
    public void PlayerRidesAndJumpsOnlyFromTheGround()
    {
        Play();
        float start = X("NinjaPlayer");
        Do("wait 1");
        // 60 frames of 5/60 units each give 5 units; the last argument compares to one decimal
        // place.
        Assert.Equal(start + 5f, X("NinjaPlayer"), 1);
        // A jump starts at 10 units a second against a gravity of 30, so it lasts about 0.67
        // seconds. The second Space, 7 frames later, comes while the player is airborne and scores
        // nothing, which leaves one jump's 10 points.
        Do("key Space", "wait 0.1");
        Assert.True(Obj("NinjaPlayer").transform.position.y > 0);
        Do("key Space", "wait 2");
        Assert.Equal("Score: 10", Label("GMPCurrentScore"));
        Assert.Equal(0f, Obj("NinjaPlayer").transform.position.y);
    }

    [Fact]
    public void RailGrindAnimatesAndScoresOnLeaving()
    {
        Play();
        Do("enter RAIL_Obj", "stay RAIL_Obj");
        Assert.Equal("Boy_Grind_loop", Obj("Skater_Boy").GetComponent<Animation>().playing);
        Assert.Equal("noseGrindLoop", Obj("Skater_Girl").GetComponent<Animation>().playing);
        Assert.Equal("Score: 0", Label("GMPCurrentScore"));
        Vector3 player = Obj("NinjaPlayer").transform.position;
        Do("exit RAIL_Obj");
        Assert.Equal("Boy_PushSlow", Obj("Skater_Boy").GetComponent<Animation>().playing);
        Assert.Equal("skate", Obj("Skater_Girl").GetComponent<Animation>().playing);
        Assert.Equal("Score: 20", Label("GMPCurrentScore"));
        var popup = Obj("ScorePopup(Clone)");
        Assert.Equal("+20", popup.GetComponent<TextMesh>().text);
        // The popup is made during the SendMessage, before the frame moves the player, so it sits
        // 2 to the right of and 2 above the position read just before.
        Assert.Equal(new[] { player.x + 2, player.y + 2 }, new[] { popup.transform.position.x, popup.transform.position.y });
    }

    [Fact]
    public void FallsRespawnWhileTriesLastThenTheGameIsOver()
    {
        Fresh();
        PlayerPrefs.SetInt("World1Level1Star", 2);
        Do("click EventManager OnClickLoadLevel 1", "wait 0.1");
        // After one second the player is 5 units along. The kill zone sends it back to the start,
        // and the next frame moves it 5/60, about 0.08, hence the range 0 to 0.1.
        Do("wait 1", "enter KillZone_001");
        Assert.InRange(X("NinjaPlayer"), 0f, 0.1f);
        Assert.Equal("Tries: 4", Label("GMPTries"));
        // The last kill zone, reached with "Tries: 1" showing, is expected to end the game rather
        // than send the player back, so x stays past 1.
        Do("enter RAIL_Hit", "enter KillZone_001", "enter RAIL_Hit", "wait 1", "enter KillZone_001");
        Assert.Equal("Tries: 1", Label("GMPTries"));
        Assert.True(X("NinjaPlayer") > 1);
        Assert.True(Active("GameoverScreen"));
        Assert.Equal(new[] { true, true, false }, new[] { "GOMedal1", "GOMedal2", "GOMedal3" }.Select(Active));
        Assert.Equal("Gameover", Source("Sound").clip.name);
        // Time keeps running at first and stops only after a further 0.3 seconds.
        Assert.Equal(1f, Time.timeScale);
        Do("wait 0.3");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void LevelCompleteParksThePlayerAndRecordsTheResult()
    {
        Play();
        Grind(11);
        Do("enter GameOverTrigger");
        // 300 is the x of the PlayerPos object that Scenes lays out.
        Assert.Equal(300f, X("NinjaPlayer"));
        Assert.Equal(0f, NinjaMovementScript.Instance.PlayerSpeed);
        Assert.True(Active("RampFX4") && Active("RampFX5") && Active("GPBestScore_Badge"));
        Assert.False(Active("LevelCompleteScreen"));
        // Eleven grinds of 20 give the saved 220. Stars and best score are saved at once, while
        // LevelCompleted moves from 100 to 101 only after the two-second wait.
        Assert.Equal(new[] { 2, 220 }, new[] { "World1Level1Star", "Score_of_Level1_of_World1" }.Select(PlayerPrefs.GetInt));
        Do("wait 2");
        Assert.False(Active("RampFX4"));
        Assert.Equal(101, PlayerPrefs.GetInt("LevelCompleted"));
        Assert.True(Active("LevelCompleteScreen"));
        Assert.Equal("LevelComplete", Source("Sound").clip.name);
        Do("click GameplayManager OnClickMenu", "wait 0.1");
        Assert.False(Active("Lock2"));
    }

    [Fact]
    public void MedalsFollowTheScoreAndOnlyAStrictlyHigherBestCounts()
    {
        Play();
        // The score starts from 0 on each retry: 10 grinds give 200 and one medal, 15 give 300 and
        // two, and 16 give 320 and three. A second 320 does not beat the best, so no badge; 0
        // still shows one medal, and the stars never drop.
        foreach (var (rails, medals, badge, stars) in new[] { (10, 1, true, 1), (15, 2, true, 2), (16, 3, true, 3), (16, 3, false, 3), (0, 1, false, 3) })
        {
            Grind(rails);
            Do("enter GameOverTrigger");
            Assert.Equal(medals, Enumerable.Range(1, 3).Count(i => Active("GPMedal" + i)));
            Assert.Equal(badge, Active("GPBestScore_Badge"));
            Assert.Equal(stars, PlayerPrefs.GetInt("World1Level1Star"));
            Do("wait 2.1", "click GameplayManager OnClickRetry", "wait 0.1");
        }
        Assert.Equal(320, PlayerPrefs.GetInt("Score_of_Level1_of_World1"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestoresIt()
    {
        Play();
        // The pause screen shows first; the time scale is still 1 after 0.2 seconds and reaches 0
        // by 0.4.
        Do("click GameplayManager OnClickPause", "wait 0.2");
        Assert.True(Active("PauseScreen"));
        Assert.Equal(1f, Time.timeScale);
        Do("wait 0.2");
        Assert.Equal(0f, Time.timeScale);
        float x = X("NinjaPlayer");
        // At time scale 0, Engine's deltaTime is 0, so the player does not move.
        Do("wait 1");
        Assert.Equal(x, X("NinjaPlayer"));
        Do("click GameplayManager OnClickResume", "wait 0.4");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("PauseFader"));
        Assert.Equal(0f, Obj("PauseScreen").transform.localScale.x);
        // A resume clicked 0.1 seconds into the pause, before time stops, must still leave the
        // time scale at 1.
        Do("click GameplayManager OnClickPause", "wait 0.1", "click GameplayManager OnClickResume", "wait 0.4");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AfterALevelRetryNextLevelAndMenu()
    {
        Play();
        // One rail score and a fall, then a retry: the score and tries are expected back at 0 and
        // 5.
        Do("exit RAIL_Obj", "enter KillZone_001", "click GameplayManager OnClickRetry", "wait 0.1");
        Assert.Equal(3, Scene);
        Assert.Equal("Score: 0", Label("GMPCurrentScore"));
        Assert.Equal("Tries: 5", Label("GMPTries"));
        Do("click GameplayManager OnClickNextLevel", "wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("World1Level"));
        Assert.True(Active("Level2"));
        Assert.False(Active("Level1"));
        Do("click GameplayManager OnClickMenu", "wait 0.1");
        Assert.Equal(2, Scene);
        Assert.Equal((int)GameEvents.CurScreen.Menu, GameEvents.Instance.CurrentScreen);
    }

    [Fact]
    public void NextLevelStopsAtTen()
    {
        Play();
        PlayerPrefs.SetInt("World1Level", 10);
        Do("click GameplayManager OnClickNextLevel", "click GameplayManager Go_To_NextLevel");
        Assert.Equal(10, PlayerPrefs.GetInt("World1Level"));
    }

    [Fact]
    public void UIManagerPanelsAndScenes()
    {
        Play();
        Do("click GameplayManager Display_GameOver_Panel");
        Assert.True(Active("GameOverPanel"));
        Do("click GameplayManager Display_GamePaused_Panel");
        Assert.True(Active("GamePausedPanel") && !Active("GameOverPanel"));
        Do("click GameplayManager Display_GameOver_Panel");
        Assert.True(Active("GameOverPanel") && !Active("GamePausedPanel"));
        Do("click GameplayManager Hide_GamePaused_Panel");
        Assert.False(Active("GameOverPanel") || Active("GamePausedPanel"));
        Do("click GameplayManager Go_To_NextLevel", "wait 0.1");
        Assert.True(Active("Level2"));
        Do("exit RAIL_Obj", "click GameplayManager Restart_Level", "wait 0.1");
        Assert.Equal("Score: 20", Label("GMPCurrentScore"));
        Assert.True(Active("Level2"));
        Do("click GameplayManager Go_To_MainMenu", "wait 0.1");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void EscapeInTheGameReturnsToTheMenu()
    {
        Play();
        // Escape during the pause, with time already at 0, returns to the menu with time running
        // again.
        Do("click GameplayManager OnClickPause", "wait 0.4", "key Escape", "wait 0.1");
        Assert.Equal(2, Scene);
        Assert.Equal((int)GameEvents.CurScreen.Menu, GameEvents.Instance.CurrentScreen);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void BillboardShowsTheThreeAdsAtRandom()
    {
        Play();
        var shown = new HashSet<string>();
        // Thirty restarts, each picking an ad at random, are expected to show all three textures;
        // the set is sorted before it is compared with the three paths.
        for (int i = 0; i < 30; i++)
        {
            Do("click GameplayManager Restart_Level", "wait 0.1");
            shown.Add(Obj("Billboard").GetComponent<MeshRenderer>().materials[0].mainTexture.name);
        }
        Assert.Equal(Enumerable.Range(1, 3).Select(i => "InGameAdsGen/M_1024x512_AdvertisingTexture03_LM_Ad_0" + i), shown.OrderBy(n => n));
    }

    [Fact]
    public void ProgressSurvivesARestartAndTamperingResetsIt()
    {
        Play();
        Do("exit RAIL_Obj", "enter GameOverTrigger", "wait 2");
        InAppData.Instance.SetRemoveAds(true);
        Restart();
        // 51 is what SetRemoveAds(true) stored, and SetRemoveAds(false) is then expected to store
        // 50.
        Assert.Equal(new[] { 1, 20, 101, 51 }, new[] { "World1Level1Star", "Score_of_Level1_of_World1", "LevelCompleted", "RemoveAds" }.Select(PlayerPrefs.GetInt));
        Assert.True(InAppData.Instance.GetRemoveAds());
        Assert.False(Active("Lock2"));
        InAppData.Instance.SetRemoveAds(false);
        Assert.Equal(50, PlayerPrefs.GetInt("RemoveAds"));
        // Each case first sets LevelCompleted back to 105, then writes one value that the restart
        // is expected to reject, which resets both keys to 50 and 100.
        foreach (var (key, value) in new[] { ("RemoveAds", 52), ("LevelCompleted", 131), ("LevelCompleted", 99) })
        {
            PlayerPrefs.SetInt("LevelCompleted", 105);
            PlayerPrefs.SetInt(key, value);
            Restart();
            Assert.Equal(new[] { 50, 100 }, new[] { "RemoveAds", "LevelCompleted" }.Select(PlayerPrefs.GetInt));
        }
    }
}
