// The tutorial and the components that buttons and animation events call, driven through the host's
// scenes and runner as a user's commands would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using com.cyvavo.tween;
using duet.core.obstacle;
using duet.misc;

public class TutorialTests
{
    /// <summary>
    /// The first two instruction texts the tutorial shows. The test compares each one whole against
    /// the Instruction text.
    /// </summary>
    const string TurnRight = "Hold right to rotate clockwise", TurnLeft = "Hold left to rotate anticlockwise";

    /// <summary>
    /// Steps one frame at a time until the condition holds or the frame budget runs out. It then
    /// asserts the condition, so a timeout fails the test. A condition that is already true costs
    /// no frames.
    /// </summary>
    static void WaitFor(GameRun run, Func<bool> done, int frames = 1200)
    {
        for (int i = 0; i < frames && !done(); i++) run.Do("frames 1");
        Assert.True(done());
    }

    /// <summary>
    /// Only obstacles that are active in the hierarchy count. Inactive ones, and ones under an
    /// inactive parent, are left out.
    /// </summary>
    static List<GameObject> Shapes()
    {
        return Runner.Objects().Where(g => g.activeInHierarchy && g.CompareTag("Obstacle")).ToList();
    }

    // The turning points a transform's x scale reaches over the frames: '+' near hi, '-' near lo.
    static string Ends(GameRun run, Transform t, float lo, float hi, int frames)
    {
        string ends = "";
        for (int i = 0; i < frames; i++)
        {
            run.Do("frames 1");
            float x = t.localScale.x;
            // Every sample must stay within the range, with 0.02 of slack on each side. An
            // overshoot past either end fails at once.
            Assert.InRange(x, lo - 0.02f, hi + 0.02f);
            // A sample within 0.01 of an end counts as reaching it. With hi 1.2, x 1.195 gives
            // '+', and x 1.0 gives ' '.
            char end = x > hi - 0.01f ? '+' : x < lo + 0.01f ? '-' : ' ';
            // Only a change of end is recorded, so several frames near the same end add one
            // character. The frames 1.2, 1.199, 1.0, 0.8, 0.805 give "+-".
            if (end != ' ' && !ends.EndsWith(end)) ends += end;
        }
        return ends;
    }

    [Fact]
    public void TutorialTeachesBothTurnsReplaysAfterAHitAndOnceClearedIsSavedAndOpensLevelSelect()
    {
        using (GameRun run = new GameRun())
        {
            // Clicking Start and stepping two frames loads the tutorial scene.
            run.Do("click Start", "frames 2");
            Assert.Equal("tutorial", Runner.SceneName);
            Text text = GameRun.Get<Text>("Instruction");
            PlayerController player = GameRun.Get<PlayerController>("Player");
            // After 1 s the first instruction is on screen but still part way through its fade-in,
            // so its alpha lies strictly between the ends.
            run.Do("wait 1");
            Assert.Equal(TurnRight, text.text);
            Assert.InRange(text.color.a, 0.05f, 0.95f);

            // Turning the wrong way leaves the step waiting; the right way moves on to the left turn.
            run.Do("hold left", "wait 0.5", "hold none", "wait 7");
            // After 7 s the text is fully shown and unchanged, because the left turn did not
            // complete the step.
            Assert.Equal(TurnRight, text.text);
            Assert.InRange(text.color.a, 0.98f, 1f);
            // HideInstruction is sent by name, as an animation event would call it, and 3 s later
            // the text has faded out.
            run.Do("send Instruction HideInstruction", "wait 3");
            Assert.InRange(text.color.a, 0f, 0.02f);
            // A right turn completes the first step, and the text moves on to the left-turn
            // instruction.
            run.Do("hold right", "wait 1", "hold none");
            WaitFor(run, () => text.text == TurnLeft);
            run.Do("hold left", "wait 0.5", "hold none");
            // The expected text includes the line break exactly as the tutorial sets it.
            WaitFor(run, () => text.text == "Avoid all the white \nPatterns");

            // Facing sideways, the first shape (x -1) hits ball 0: the field clears and the player respawns.
            Assert.Contains("alive balls (-1.00, -3.50, 0.00) (1.00, -3.50, 0.00)", run.Show());
            // Waits up to 600 frames for the first shape to hit a ball.
            WaitFor(run, () => player.IsDead, 600);
            // One frame after the death, no active obstacle remains.
            run.Do("frames 1");
            Assert.Empty(Shapes());
            // After 3.1 s the player is alive again and the field is still empty.
            run.Do("wait 3.1");
            Assert.False(player.IsDead);
            Assert.Empty(Shapes());

            // The autopilot: vertical, unless the lowest shape still above the balls is near x 0.
            List<float> spawned = new List<float>();
            List<GameObject> live = new List<GameObject>();
            string last = "";
            // The loop ends when the scene leaves the tutorial, or after 3000 frames.
            for (int i = 0; i < 3000 && Runner.SceneName == "tutorial"; i++)
            {
                List<GameObject> shapes = Shapes();
                // Except drops the shapes that were already live on the previous frame, so each
                // shape is recorded once.
                spawned.AddRange(shapes.Except(live).Select(s => (float)Math.Round(s.transform.position.x, 1)));
                live = shapes;
                // The shape to steer for is the lowest one still above y -5.
                GameObject next = shapes.Where(s => s.transform.position.y > -5f).OrderBy(s => s.transform.position.y).FirstOrDefault();
                // The target is 0 degrees when that shape is within 0.6 of the centre line, and 90
                // otherwise. A shape at x 0 gives 0, one at x 0.7 gives 90, and no shape gives 90.
                float target = next != null && Math.Abs(next.transform.position.x) < 0.6f ? 0 : 90;
                // Folds the angle error into the range -90 to 90, treating angles 180 apart as the
                // same pose. With target 0 and angle 170: -170 % 180 is -170, +270 is 100, % 180
                // is 100, and -90 gives 10. That is 10, so the loop holds left.
                float diff = ((target - player.transform.rotation.zAngle) % 180 + 270) % 180 - 90;
                // Any death during the autopilot run fails the test.
                Assert.False(player.IsDead);
                // Keeps the text from the last frame the loop ran, so after the scene change it
                // holds the tutorial's final message.
                last = text.text;
                // Within 3 degrees nothing is held. A positive error holds left and a negative
                // error holds right.
                run.Do(Math.Abs(diff) < 3 ? "hold none" : diff > 0 ? "hold left" : "hold right", "frames 1");
            }
            // The hit made the sequence start over, so the seven recorded shapes begin again at x
            // -1 and run in exactly this order.
            Assert.Equal(new[] { -1f, 1f, -0.7f, 1.5f, 0f, -1.5f, 0.7f }, spawned);
            Assert.Equal("Now you are ready for the Journey", last);
            Assert.Equal("levelSelect", Runner.SceneName);
            // The completion flag is checked both in the prefs file on disk and through
            // LevelController.
            Assert.Contains("IsTutorialComplete=1", File.ReadAllText(run.Prefs));
            Assert.True(LevelController.IsTutorialComplete);
        }
    }

    [Fact]
    public void ShareBuildsTheAndroidIntentOnlyOnAndroid()
    {
        using (GameRun run = new GameRun())
        {
            // On the default platform a share click logs no Android calls.
            run.Do("click Share");
            Assert.DoesNotContain("[android]", run.Out.ToString());
            // After the platform switch, one click logs each step of the share intent in turn.
            // These are action SEND and type text/plain, the challenge text as an extra, a chooser
            // titled Share, and starting the chooser on the current activity.
            run.Do("platform Android", "click Share");
            string log = run.Out.ToString();
            Assert.Contains("[android] android.content.Intent.setAction(android.intent.action.SEND)", log);
            Assert.Contains("[android] android.content.Intent.setType(text/plain)", log);
            // Only the start of the shared text is matched, so the rest of the message can vary.
            Assert.Contains("[android] android.content.Intent.putExtra(android.intent.extra.TEXT, I challenge you to beat my high score", log);
            Assert.Contains("[android] android.content.Intent.createChooser(android.content.Intent, Share)", log);
            Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent.createChooser)", log);
        }
    }

    [Fact]
    public void InternetCheckAnswersAfterItsTimeoutTrueForLoopbackAndFalseForAnAddressThatDoesNotAnswer()
    {
        using (GameRun run = new GameRun())
        {
            // With 1 as the argument, no answer has arrived at 0.9 s and the answer is there by
            // 1.1 s. The check therefore reports when its time is up.
            run.Do("send Internet StartCheking 1", "wait 0.9");
            Assert.DoesNotContain("[callback]", run.Out.ToString());
            run.Do("wait 0.2");
            Assert.Contains("[callback] StartCheking(True)", run.Out.ToString());

            // A name that cannot resolve: nothing leaves this machine and nothing answers. Each check,
            // one started while another runs too, answers once, to its own call, for its own address.
            InternetChecker checker = GameRun.Get<InternetChecker>("Internet");
            // The output length at this point, so that only callbacks logged after it are read.
            int before = run.Out.ToString().Length;
            run.Do("send Internet StartCheking 1", "wait 0.5");
            // Sets the private pingAddress field through reflection, after the first check has
            // already started. The reserved .invalid top-level name never resolves.
            typeof(InternetChecker).GetField("pingAddress", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(checker, "no-such-host.invalid");
            // The first check answers about halfway into this wait and the second at its end.
            // Exactly two callbacks must appear, True then False.
            run.Do("send Internet StartCheking 1", "wait 1.1");
            string[] answers = run.Out.ToString().Substring(before).Split('\n').Where(l => l.StartsWith("[callback]")).ToArray();
            Assert.Equal(new[] { "[callback] StartCheking(True)", "[callback] StartCheking(False)" }, answers);
        }
    }

    [Fact]
    public void BackgroundEffectsStartOnARandomOneAndStepShowPlayAndStopTheSavedCurrentOne()
    {
        using (GameRun run = new GameRun())
        {
            GameObject[] effects = GameRun.Get<BackgroundParticleController>("Background").particleObjects;
            // Reads the saved current-effect index by parsing the digits after its key in the
            // prefs file.
            Func<int> saved = () => int.Parse(Regex.Match(File.ReadAllText(run.Prefs), @"duet\.fx\.background\.current=(\d+)").Groups[1].Value);
            // The indexes, among the first three effects, whose objects are active themselves.
            Func<int[]> shown = () => Enumerable.Range(0, 3).Where(i => effects[i].activeSelf).ToArray();
            // At start exactly one effect shows, and it is the saved one.
            int start = saved();
            Assert.Equal(new[] { start }, shown());

            // Next moves the saved index only; Show, Play, Stop and Hide act on the saved one.
            run.Do("send Background Next");
            // With three effects the index wraps, so 2 goes to 0.
            int next = (start + 1) % 3;
            Assert.Equal(next, saved());
            // Next changes the saved index but no visibility.
            Assert.Equal(new[] { start }, shown());
            run.Do("send Background ShowCurrent", "send Background PlayCurrent");
            Assert.True(effects[next].activeSelf);
            Assert.True(effects[next].GetComponent<ParticleSystem>().isPlaying);
            // After StopCurrent and HideCurrent, only the starting effect is still shown.
            run.Do("send Background StopCurrent", "send Background HideCurrent");
            Assert.False(effects[next].GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(new[] { start }, shown());

            // Prev hides the current one and shows the one before, wrapping round.
            run.Do("send Background Prev");
            // One Prev brings the saved index back to start, and start stays the only effect
            // shown.
            Assert.Equal(start, saved());
            Assert.Equal(new[] { start }, shown());
            // Three more Prevs wrap through all three effects back to start, and three Nexts do
            // the same.
            run.Do("send Background Prev", "send Background Prev", "send Background Prev");
            Assert.Equal(start, saved());
            Assert.Equal(new[] { start }, shown());
            run.Do("send Background Next", "send Background Next", "send Background Next");
            Assert.Equal(start, saved());
            // Whatever index Randomize picks is both saved and the only effect shown.
            run.Do("send Background Randomize");
            Assert.Equal(new[] { saved() }, shown());
        }
    }

    [Fact]
    public void ObstacleColoursChangeByIndexIgnoreOneOutOfRangeAndNeverRepeatWhenNew()
    {
        using (GameRun run = new GameRun())
        {
            ObstacleColorControler shape = GameRun.Get<ObstacleColorControler>("Shape");
            // A valid index sets the current colour to that palette entry.
            run.Do("send Shape ChangeColor 1");
            Assert.Equal(shape.colors[1], shape.CurrentColor);
            // Index 3 and index -1 are each rejected with one logged message, so two messages in
            // all, and the colour stays as it was.
            run.Do("send Shape ChangeColor 3", "send Shape ChangeColor -1");
            Assert.Equal(2, Regex.Matches(run.Out.ToString(), "Index out of bound in fn\\(ChangeColor\\)").Count);
            Assert.Equal(shape.colors[1], shape.CurrentColor);
            // Over 20 rounds, ChangeColorRandom may repeat a colour. ChangeColorNew always gives a
            // palette colour different from the one before it.
            for (int i = 0; i < 20; i++)
            {
                run.Do("send Shape ChangeColorRandom");
                Assert.Contains(shape.CurrentColor, shape.colors);
                Color before = shape.CurrentColor;
                run.Do("send Shape ChangeColorNew");
                Assert.Contains(shape.CurrentColor, shape.colors);
                Assert.NotEqual(before, shape.CurrentColor);
            }
        }
    }

    [Fact]
    public void DialogsFadeInAndOutWithTheOverlayCloseThemselvesAndFireTheirEvents()
    {
        using (GameRun run = new GameRun())
        {
            CanvasGroup dialog = GameRun.Get<CanvasGroup>("UnlockDialog");
            Image overlay = GameRun.Get<Image>("Overlay");
            // Nine frames after Open, the dialog and the overlay are both part way through their
            // fade-in.
            run.Do("send UnlockDialog Open", "frames 9");
            Assert.InRange(dialog.alpha, 0.1f, 0.9f);
            Assert.InRange(overlay.color.a, 0.1f, 0.9f);
            run.Do("wait 0.3");
            Assert.Equal(1f, dialog.alpha);
            Assert.Equal(1f, overlay.color.a);
            // The close button fades the dialog to 0 within 0.45 s, after which Find no longer
            // returns the dialog or the overlay.
            run.Do("click UnlockClose", "wait 0.45");
            Assert.Equal(0f, dialog.alpha);
            Assert.Null(GameRun.Find("UnlockDialog"));
            Assert.Null(GameRun.Find("Overlay"));

            // Confirm closes it with the overlay; Cancel leaves the overlay up.
            run.Do("send UnlockDialog Open", "wait 0.4", "click UnlockOk", "wait 0.4");
            Assert.Null(GameRun.Find("UnlockDialog"));
            Assert.Null(GameRun.Find("Overlay"));
            // Cancel removes the dialog but leaves the overlay at full alpha.
            run.Do("send UnlockDialog Open", "wait 0.4", "send UnlockDialog Cancel", "wait 0.4");
            Assert.Null(GameRun.Find("UnlockDialog"));
            Assert.Equal(1f, overlay.color.a);

            // Auto close: Close after autoCloseAfter (1 s).
            run.Do("send UnlockDialog SetAutoClose true", "send UnlockDialog Open", "wait 0.9");
            Assert.Equal(1f, dialog.alpha);
            run.Do("wait 0.5");
            Assert.Null(GameRun.Find("UnlockDialog"));
            Assert.Null(GameRun.Find("Overlay"));

            // ConfirmDialogController: the panel starts hidden and each call fires its own event.
            GameObject panel = GameRun.Get<Transform>("ConfirmPanel").gameObject;
            Assert.False(panel.activeSelf);
            run.Do("send ConfirmDialog Open");
            Assert.True(panel.activeSelf);
            // IsOpen is called through send, which logs its return value. The panel's state is
            // therefore read as True before Confirm and False after it.
            run.Do("send ConfirmDialog IsOpen", "send ConfirmDialog Confirm", "send ConfirmDialog IsOpen");
            Assert.False(panel.activeSelf);
            run.Do("send ConfirmDialog Open", "send ConfirmDialog Cancel", "send ConfirmDialog Open", "send ConfirmDialog Close");
            Assert.False(panel.activeSelf);
            // Keeps only the confirm events and the send results from the whole run's output, in
            // order, with surrounding whitespace removed.
            string[] events = run.Out.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("[confirm]") || l.StartsWith("[send]")).ToArray();
            Assert.Equal(new[] { "[confirm] opened", "[send] IsOpen -> True", "[confirm] confirmed", "[send] IsOpen -> False",
                "[confirm] opened", "[confirm] cancelled", "[confirm] opened", "[confirm] closed" }, events);

            // fadeAndScale fades the overlay in too. The overlay's tween stops at the alpha it is
            // given, and a fade-out hides it there.
            GameRun.Get<ModalDialogController>("UnlockDialog").transition = ModalDialogController.Transition.fadeAndScale;
            run.Do("send UnlockDialog Open", "wait 0.4");
            Assert.Equal(1f, overlay.color.a);
            ImageTween tween = GameRun.Get<ImageTween>("Overlay");
            // The fade-out stops at 0.25 rather than 0. Once it finishes, the overlay is no longer
            // found, yet its alpha stays at 0.25.
            tween.FadeOut(0.25f, 0.2f);
            run.Do("wait 0.3");
            Assert.Null(GameRun.Find("Overlay"));
            Assert.Equal(0.25f, overlay.color.a);
            tween.FadeIn(0.5f, 0.2f);
            run.Do("wait 0.3");
            // An alpha set by hand after the fade-in has finished stays unchanged for two frames,
            // so the finished tween no longer writes alpha.
            overlay.color = new Color(0, 0, 0, 0.2f);
            run.Do("frames 2");
            Assert.Equal(0.2f, overlay.color.a);
        }
    }

    [Fact]
    public void MenuTweensFadeToTheirTargetAndStopWhileScaleAndBlinkKeepPulsing()
    {
        using (GameRun run = new GameRun())
        {
            // Fade: reaches its target and stops there.
            SpriteRenderer splash = GameRun.Get<SpriteRenderer>("Splash");
            // Fifteen frames into the fade-out the alpha is near its middle, and twenty frames
            // later it is exactly 0.
            run.Do("send Splash FadeOut", "frames 15");
            Assert.InRange(splash.color.a, 0.3f, 0.7f);
            run.Do("frames 20");
            Assert.Equal(0f, splash.color.a);
            // An alpha set by hand stays put, showing that the finished fade has stopped.
            splash.color = new Color(1, 1, 1, 0.4f);
            run.Do("frames 10");
            Assert.Equal(0.4f, splash.color.a);
            // FadeIn reaches full alpha within 0.6 s.
            run.Do("send Splash FadeIn", "wait 0.6");
            Assert.Equal(1f, splash.color.a);

            // Scale repeats between max (1.2) and min (0.8); Blink between 1 +- 0.1, a step a frame.
            Assert.StartsWith("+-+-+-", Ends(run, GameRun.Get<Transform>("Logo"), 0.8f, 1.2f, 240));
            // A wide range, where no frame falls within 0.01 of the end before the time is up.
            Scale logo = GameRun.Get<Scale>("Logo");
            logo.min = new Vector3(0.1f, 0.1f, 1);
            logo.max = new Vector3(10, 10, 1);
            // A swing of 0.11 s across 0.1 to 10 takes large steps each frame. The ends must still
            // be reached, with neither end overshot by more than the slack.
            logo.scaleDuration = 0.11f;
            // Deactivating and then reactivating the object sends the component through disable
            // and enable with the new values set.
            logo.gameObject.SetActive(false);
            logo.gameObject.SetActive(true);
            Assert.StartsWith("+-+-", Ends(run, logo.transform, 0.1f, 10, 120));
            // The title blinks between 0.9 and 1.1.
            Assert.StartsWith("+-+-", Ends(run, GameRun.Get<Transform>("Title"), 0.9f, 1.1f, 180));
        }
    }

    [Fact]
    public void ReachedLevelButtonPulsesAndTheLevelOverlayFadesInAndOutThenShowsThePlayingMenu()
    {
        // The prefs start with the tutorial complete and MaxLevelReached set to 2.
        using (GameRun run = new GameRun("IsTutorialComplete=1\nMaxLevelReached=2"))
        {
            run.Do("send MainMenu LoadLevelSelect", "frames 2");
            List<GameObject> buttons = Runner.Objects().Where(g => g.name == "LevelButton(Clone)" && g.activeInHierarchy).ToList();
            // The button at index 2 pulses between 1 and 1.2, while every other button stays at
            // scale 1.
            Assert.StartsWith("+-+-", Ends(run, buttons[2].transform, 1f, 1.2f, 150));
            Assert.All(buttons.Where((b, i) => i != 2), b => Assert.Equal(1f, b.transform.localScale.x));

            // Clicking the third button loads the level scene. Showing the paused menu then hides
            // the playing menu.
            run.Do("click LevelButton(Clone) 2", "frames 2", "send LevelUI ShowPausedMenu");
            Assert.Equal("gameLevel", Runner.SceneName);
            Assert.Null(GameRun.Find("LevelPlaying"));
            CanvasGroup overlay = GameRun.Get<CanvasGroup>("LevelOverlay");
            float peak = 0;
            run.Do("send LevelOverlay FadeInAndOut");
            // Records the overlay's highest alpha, frame by frame, until the playing menu appears,
            // for at most 120 frames.
            for (int i = 0; i < 120 && GameRun.Find("LevelPlaying") == null; i++)
            {
                peak = Math.Max(peak, overlay.alpha);
                run.Do("frames 1");
            }
            Assert.NotNull(GameRun.Find("LevelPlaying"));
            // The overlay reached nearly full alpha, ended at 0, and the paused menu is gone.
            Assert.InRange(peak, 0.95f, 1f);
            Assert.Equal(0f, overlay.alpha);
            Assert.Null(GameRun.Find("LevelPaused"));
        }
    }

    [Fact]
    public void OlderMoversDropTheMenuShapeSpeedItUpToTheMaximumOrBackAndTurnIt()
    {
        using (GameRun run = new GameRun())
        {
            Transform shape = GameRun.Get<Transform>("Shape");
            Fall fall = GameRun.Get<Fall>("Shape");
            float y = shape.position.y, angle = shape.rotation.zAngle;
            run.Do("wait 0.5");
            // After 0.5 s at speed 1 the shape has fallen 0.5, checked to one decimal, and has
            // turned 45 degrees.
            Assert.Equal(y - 0.5f, shape.position.y, 1);
            Assert.Equal(1f, fall.FallingSpeed);
            Assert.Equal(45f, shape.rotation.zAngle - angle, 0);

            // Once it has fallen startY (1 s at speed 1) the speed rises 2 a second up to 4 and stays.
            run.Do("wait 2.5");
            // One second at speed 1, then 1.5 s rising at 2 a second from 1 to 4. By 3 s the speed
            // has held the cap for 0.5 s, and the range allows up to 0.04 above it.
            Assert.InRange(fall.FallingSpeed, 4f, 4.04f);
            y = shape.position.y;
            run.Do("wait 0.5");
            // Half a second at speed 4 is a fall of 2.
            Assert.Equal(y - 2f, shape.position.y, 1);
            Assert.InRange(fall.FallingSpeed, 4f, 4.04f);
        }
        using (GameRun run = new GameRun())
        {
            // Deceleration is switched on before any frame runs.
            GameRun.Get<Accelerate>("Shape").IsDeccelerate = true;
            Fall fall = GameRun.Get<Fall>("Shape");
            run.Do("wait 2");
            // After 2 s the speed lies between 2 and 3.5, and by 3 s it is back at exactly 1.
            Assert.InRange(fall.FallingSpeed, 2f, 3.5f);
            run.Do("wait 1");
            Assert.Equal(1f, fall.FallingSpeed);
        }
    }
}
