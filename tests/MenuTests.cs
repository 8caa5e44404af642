// The menu driven through the host as a user's commands would, then the rules it rests on: the
// saved tutorial mark, the endless bar and Escape.
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using duet.ui;
using Xunit;

/// <summary>
/// Each test opens its own GameRun in a using block, because its Dispose restores the console,
/// deletes the prefs file and fails the test if the runner recorded any error.
/// </summary>
public class MenuTests
{
    static string Scene() { return Runner.SceneName; }

    /// <summary>
    /// Counts output lines that begin with the prefix, so a message printed twice counts two;
    /// StartsWith is unaffected by the '\r' a Windows newline leaves at the end of each split line.
    /// </summary>
    static int Count(string text, string part) { return text.Split('\n').Count(l => l.StartsWith(part)); }

    /// <summary>
    /// Last throws if no banner line was printed at all; Trim drops the '\r' that WriteLine leaves
    /// on Windows, which would otherwise break the exact equality checks.
    /// </summary>
    static string LastBanner(GameRun run) { return run.Out.ToString().Split('\n').Last(l => l.StartsWith("[ads] banner")).Trim(); }

    // The level select scene, loaded as the tutorial's end loads it, with its buttons in level order.
    static LevelSelectButtonController[] OpenLevelSelect(GameRun run)
    {
        SceneManager.LoadScene("levelSelect");
        run.Do("frames 2");
        // Sorting by level makes index i the button for level i, which the level select test's
        // loop relies on instead of the order Runner.Objects returns.
        return Runner.Objects().Select(g => g.GetComponent<LevelSelectButtonController>())
            .Where(b => b != null).OrderBy(b => b.level).ToArray();
    }

    [Fact]
    public void StartInitializesAdsOnceKeepsOneIndestructableAndFitsNarrowScreens()
    {
        using (GameRun run = new GameRun())
        {
            // The object is captured before the trip to credits and back so the later Assert.Same
            // can show that the same instance survived both scene loads, with no second copy made.
            GameObject kept = GameRun.Find("Indestructable");
            Assert.Contains("scene main", run.Show());
            Assert.Equal("[ads] banner shown", LastBanner(run));
            Assert.Equal(0f, GameRun.Get<Camera>("Main Camera").aspect);

            // The screen is resized while credits is showing and Escape loads main again, so the
            // camera is checked on a freshly entered main scene.
            run.Do("click Credits", "frames 1", "screen 720 1440", "key Escape", "frames 1");
            Assert.Equal("main", Scene());
            Assert.Same(kept, Runner.Objects().Single(g => g.name == "Indestructable"));
            // By now main has been entered twice, so a count of exactly one shows the ads are
            // initialized once per run, not on every load of main.
            Assert.Equal(1, Count(run.Out.ToString(), "[ads] initialize"));
            // A 720x1440 screen is 0.5 wide per unit of height, narrower than 1080/1920 = 0.5625,
            // and the camera is expected to take 0.5625 rather than follow the screen.
            Assert.Equal(1080f / 1920f, GameRun.Get<Camera>("Main Camera").aspect);

            run.Do("click Start", "frames 2");
            Assert.Equal("tutorial", Scene());
            Assert.Equal("[ads] banner hidden", LastBanner(run));
        }
    }

    [Fact]
    public void SoundSwitchesShowTheirStateSaveItAndGateTheMusic()
    {
        string saved;
        // The first run turns both switches off; the second starts from that saved text, as a
        // relaunch would, to show the state is read back.
        using (GameRun run = new GameRun())
        {
            Assert.Contains("text MusicOn: Music on", run.Show());
            run.Do("click Sound");
            Assert.Contains("text SoundOff: Sound off", run.Show());
            // The file can be checked right after the click because PlayerPrefs.SetInt here
            // rewrites the prefs file on every call.
            Assert.Contains("key_sfx=0", File.ReadAllText(run.Prefs));
            run.Do("click Music");
            Assert.Contains("text MusicOff: Music off", run.Show());
            run.Do("click Start", "frames 2");
            Assert.DoesNotContain(GameRun.Find("Music").GetComponents<AudioSource>(), a => a.isPlaying);
            // Read inside the using block, as Dispose deletes the prefs file.
            saved = File.ReadAllText(run.Prefs);
        }
        Assert.Contains("key_bgm=0", saved);
        Assert.Contains("key_sfx=0", saved);
        using (GameRun run = new GameRun(saved))
        {
            string view = run.Show();
            Assert.Contains("text MusicOff: Music off", view);
            Assert.Contains("text SoundOff: Sound off", view);
            // Music is switched back on before Start while sound stays off, so every AudioSource
            // on Music must now be playing.
            run.Do("click Music", "click Start", "frames 2");
            Assert.All(GameRun.Find("Music").GetComponents<AudioSource>(), a => Assert.True(a.isPlaying));
        }
    }

    [Fact]
    public void StartGoesToTheTutorialFirstThenToEndlessCountingPlays()
    {
        using (GameRun run = new GameRun())
        {
            // The click only brings up the loading effect; the scene is still main until one more
            // frame has run.
            run.Do("click Start");
            Assert.NotNull(GameRun.Find("LoadingEffect(Clone)"));
            Assert.Equal("main", Scene());
            run.Do("frames 1");
            Assert.Equal("tutorial", Scene());
            // Entering the tutorial counts no play, while the second run, starting from
            // PlayCount=4, must write 5 when it goes to gameEndless.
            Assert.Equal(0, PlayerPrefs.GetInt("PlayCount", 0));
        }
        using (GameRun run = new GameRun("IsTutorialComplete=1\nPlayCount=4"))
        {
            run.Do("click Start", "frames 1");
            Assert.Equal("gameEndless", Scene());
            Assert.Contains("PlayCount=5", File.ReadAllText(run.Prefs));
        }
    }

    [Fact]
    public void LockedEndlessOpensTheUnlockDialogWhichEscapeClosesBeforeQuitting()
    {
        // MaxLevelReached=13 is one below the 14 at which a later test shows Endless opening, so
        // both endless buttons must bring up the unlock dialog.
        using (GameRun run = new GameRun("MaxLevelReached=13"))
        {
            Assert.Contains("image EndlessImage: endlessLocked", run.Show());
            foreach (string button in new[] { "Endless", "EndlessDynamic" })
            {
                // Six frames after the click the dialog is expected partway through its fade
                // (alpha 0.1 to 0.9); half a second later it is fully shown over an opaque
                // overlay.
                run.Do("click " + button, "frames 6");
                Assert.InRange(GameRun.Get<CanvasGroup>("UnlockDialog").alpha, 0.1f, 0.9f);
                run.Do("wait 0.5");
                Assert.Contains("panel UnlockDialog alpha 1.00", run.Show());
                Assert.Equal(1f, GameRun.Find("Overlay").GetComponent<Image>().color.a);
                // Within the loop Escape only closes the dialog and overlay and must not quit; the
                // Escape after the loop, with nothing open, is the one that quits.
                run.Do("key Escape", "wait 0.5");
                Assert.Null(GameRun.Find("UnlockDialog"));
                Assert.Null(GameRun.Find("Overlay"));
                Assert.False(Runner.quit);
                Assert.Equal("main", Scene());
            }
            run.Do("key Escape");
            Assert.True(Runner.quit);
        }
    }

    [Fact]
    public void MenuLinksRateShowTheBoardCreditAndQuit()
    {
        using (GameRun run = new GameRun())
        {
            // Social.best is static and shared by all tests, so it is cleared before and after,
            // and the board prints exactly the one entry set here.
            Social.best.Clear();
            Social.best["YOUR_LEADERBOARD_ID"] = 42;
            run.Do("click RateUs", "click Leaderboards");
            Assert.Contains("[open] market://details?id=com.jaltedex.duet", run.Out.ToString());
            // The board line comes from ShowLeaderboardUI, which prints every entry of
            // Social.best.
            Assert.Contains("[leaderboard] YOUR_LEADERBOARD_ID: 42", run.Out.ToString());
            Social.best.Clear();

            run.Do("click Credits", "frames 1");
            Assert.Equal("credit", Scene());
            run.Do("key Escape");
            Assert.Equal("main", Scene());
            run.Do("frames 1", "click Quit");
            Assert.True(Runner.quit);
        }
    }

    [Fact]
    public void LevelSelectLocksAllBeforeTheTutorialThenOpensUpToTheReachedLevel()
    {
        // Without the tutorial mark, all 32 buttons stay locked even though MaxLevelReached is 3.
        using (GameRun run = new GameRun("MaxLevelReached=3"))
        {
            LevelSelectButtonController[] buttons = OpenLevelSelect(run);
            Assert.Equal(32, buttons.Length);
            Assert.All(buttons, b => Assert.False(b.GetComponent<Button>().interactable));
        }
        using (GameRun run = new GameRun("IsTutorialComplete=1\nMaxLevelReached=3"))
        {
            LevelSelectButtonController[] buttons = OpenLevelSelect(run);
            // The wait gives the scaler time to move button 3 away from scale one, which is
            // checked below.
            run.Do("wait 0.25");
            // With MaxLevelReached=3, buttons 0 to 3 are clickable and labelled with index plus 2
            // (0 shows "2", 3 shows "5"); only button 3, the last unlocked, animates; buttons 4 to
            // 31 are blank.
            for (int i = 0; i < 32; i++)
            {
                Assert.Equal(i <= 3, buttons[i].GetComponent<Button>().interactable);
                Assert.Equal(i == 3, buttons[i].GetComponent<LevelSelectButtonScaler>().isAnimate);
                Assert.Equal(i <= 3 ? (i + 2).ToString() : "", buttons[i].GetComponentInChildren<Text>().text);
            }
            Assert.Equal("lastUnlocked", buttons[3].GetComponent<Image>().sprite.name);
            Assert.Equal("unlocked", buttons[2].GetComponent<Image>().sprite.name);
            Assert.NotEqual(Vector3.one, buttons[3].transform.localScale);
            Assert.Equal(Vector3.one, buttons[2].transform.localScale);

            // LevelSelected is static; setting -1 first shows that clicking locked button 10
            // selects nothing and leaves levelSelect showing.
            LevelController.LevelSelected = -1;
            run.Do("click LevelButton(Clone) 10", "frames 1");
            Assert.Equal("levelSelect", Scene());
            Assert.Equal(-1, LevelController.LevelSelected);
            run.Do("key Escape");
            Assert.Equal("main", Scene());

            // The scene is opened again because Escape has gone to main, and the earlier buttons
            // belong to the scene that was left.
            OpenLevelSelect(run);
            run.Do("click LevelButton(Clone) 2", "frames 1");
            Assert.Equal(2, LevelController.LevelSelected);
            // A level picked from this screen is expected to come with difficulty 0 and to load
            // gameLevel.
            Assert.Equal(0, LevelController.DifficultySelected);
            Assert.Equal("gameLevel", Scene());
        }
    }

    [Fact]
    public void TutorialMarkSavedByLevelControllerIsReadOnTheNextStart()
    {
        string saved;
        // MaxLevelReached=20 does not skip the tutorial: only the tutorial mark decides where
        // Start leads.
        using (GameRun run = new GameRun("IsTutorialComplete=0\nMaxLevelReached=20"))
        {
            run.Do("click Start", "frames 1");
            Assert.Equal("tutorial", Scene());
            // Setting the static property is expected to write IsTutorialComplete=1 to the prefs
            // file at once; the file is read before Dispose deletes it.
            LevelController.IsTutorialComplete = true;
            saved = File.ReadAllText(run.Prefs);
        }
        Assert.Contains("IsTutorialComplete=1", saved);
        using (GameRun run = new GameRun(saved))
        {
            run.Do("click Start", "frames 1");
            Assert.Equal("gameEndless", Scene());
        }
    }

    [Fact]
    public void EndlessOpensAtLevel14AndTheDynamicOneAt15()
    {
        // At exactly 14 Endless opens while EndlessDynamic still brings up the unlock dialog; at
        // 15 EndlessDynamic starts gameEndless with isPlayDynamic set.
        using (GameRun run = new GameRun("MaxLevelReached=14"))
        {
            Assert.Contains("image EndlessImage: endlessUnlocked", run.Show());
            run.Do("click EndlessDynamic", "frames 1");
            Assert.NotNull(GameRun.Find("UnlockDialog"));
            Assert.Equal("main", Scene());
            run.Do("click Endless", "frames 1");
            Assert.Equal("gameEndless", Scene());
            Assert.False(LevelController.isPlayDynamic);
        }
        using (GameRun run = new GameRun("MaxLevelReached=15"))
        {
            run.Do("click EndlessDynamic", "frames 1");
            Assert.Equal("gameEndless", Scene());
            Assert.True(LevelController.isPlayDynamic);
        }
    }

    [Fact]
    public void EscapeClosesADialogStillFadingInAndQuitsOnceItsButtonShutIt()
    {
        using (GameRun run = new GameRun())
        {
            // With no prefs both endless buttons are locked; Escape comes while the dialog is
            // still fading in, and it must close the dialog rather than quit.
            run.Do("click Endless", "key Escape");
            Assert.False(Runner.quit);
            run.Do("wait 0.5");
            Assert.Null(GameRun.Find("UnlockDialog"));

            // The dialog is shut with its own close button after fading in, and the fade out is
            // waited through, so the next Escape finds nothing open and quits.
            run.Do("click EndlessDynamic", "wait 0.5", "click UnlockClose", "wait 0.5");
            Assert.Null(GameRun.Find("UnlockDialog"));
            run.Do("key Escape");
            Assert.True(Runner.quit);
        }
    }
}
