// Play through the host's builders and runner, entered from the menu as a user would (tutorial
// done, "Start"), then the rules play rests on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using duet.core.obstacle;
using duet.misc;

/// <summary>
/// Tests share static state such as LevelController.dynamicSeed and Social.best, and the assembly
/// turns off parallel runs, so tests that change the seed put it back.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// Tried in this order when the current angle is blocked: flat, upright, then the two
    /// diagonals; the first clear one wins.
    /// </summary>
    static readonly float[] Angles = { 0, 90, 45, 135 };

    // The shapes as they spawn: "tag x", with "* " before those of dynamic play and " splatter" after
    // those that come with one; ids holds each one's place in play.
    sealed class Spawns : List<string>
    {
        /// <summary>
        /// ids runs alongside the list's strings, so one index gives a spawn's label and its Id;
        /// this lets a test look up a label through LastIndexOf on ids.
        /// </summary>
        public readonly List<int> ids = new List<int>();
        /// <summary>
        /// Each distinct controller seen; when this set is smaller than the number of spawns, some
        /// objects must have come back for later shapes.
        /// </summary>
        public readonly HashSet<ObstacleController> objects = new HashSet<ObstacleController>();
        /// <summary>
        /// Each shape seen at the last look, mapped to its Id at that time.
        /// </summary>
        Dictionary<ObstacleController, int> live = new Dictionary<ObstacleController, int>();

        /// <summary>
        /// A shape counts as a new spawn when it was not live at the last look or its Id has
        /// changed, so a reused object taking a new place in play counts again, while one still
        /// falling does not.
        /// </summary>
        public void Look(bool dynamic)
        {
            Dictionary<ObstacleController, int> now = Shapes().ToDictionary(s => s, s => Id(s, 0));
            foreach (ObstacleController s in now.Keys.Where(s => !live.ContainsKey(s) || live[s] != now[s]))
            {
                ids.Add(now[s]);
                objects.Add(s);
                Add((dynamic ? "* " : "") + Label(s.obstacleTag, s.transform.position.x) + (s.hitSplatters.Count > 0 ? " splatter" : ""));
            }
            live = now;
        }
    }

    // The shape's place in play (chapter and index), less the given count.
    static int Id(ObstacleController s, int back) => s.obstacleInfo.chapter * 1000 + s.obstacleInfo.index - back;
    /// <summary>
    /// One decimal in the invariant culture, so the medium at x 1.5 gives "ObstacleMedium 1.5" and
    /// at -1.5 "ObstacleMedium -1.5" on any machine, even where the decimal separator is a comma.
    /// </summary>
    static string Label(string tag, float x) => tag + " " + x.ToString("0.0", CultureInfo.InvariantCulture);
    static string[] Lines(GameRun run) => run.Show().Split('\n');
    static T Get<T>(string name) => GameRun.Get<T>(name);
    // The names of those objects that are showing.
    static string Showing(params string[] names) => string.Join(" ", names.Where(n => GameRun.Find(n) != null));
    /// <summary>
    /// Solid only while every ball's collider is on; the tests use false to tell that a revive is
    /// still pending.
    /// </summary>
    static bool Solid(PlayerController player) => player.balls.All(b => b.GetComponent<CircleCollider2D>().enabled);
    static int Count(GameRun run, string pattern) => Regex.Matches(run.Out.ToString(), pattern).Count;
    // Sets a value whose setter is private, where reaching it by play is not what the test is about.
    static void Set(object target, string property, int value) => target.GetType().GetProperty(property).SetValue(target, value);

    // A fresh start (the seed is static; a fresh launch has 3537), tutorial done, "Start" clicked.
    static GameRun Endless(string prefs = "")
    {
        LevelController.dynamicSeed = 3537;
        // The prefs always start with the tutorial mark, so Start leads to gameEndless rather than
        // the tutorial.
        return new GameRun("IsTutorialComplete=1\n" + prefs).Do("click Start", "frames 2");
    }

    /// <summary>
    /// Only active objects count; live true gives the shapes in play, false the inactive-in-play
    /// ones the rewind test watches while they replay.
    /// </summary>
    static List<ObstacleController> Shapes(bool live = true)
    {
        return Runner.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<ObstacleController>())
            .Where(c => c != null && c.isObActive == live).ToList();
    }

    // Whether both balls of the rig, turned to the angle, stay clear of every shape and of where it falls next.
    static bool Clear(Transform rig, float angle)
    {
        // The balls sit one unit either side of the rig along this angle: at 0 they are at x ±1,
        // at 90 at y ±1.
        float a = angle * Mathf.PI / 180;
        foreach (ObstacleController s in Shapes())
        {
            Vector2 size = s.GetComponent<BoxCollider2D>().size;
            // t is the shape's own rotation; the offsets below are turned by -t into the box's
            // frame, so its half sizes apply along its own axes.
            float t = s.transform.rotation.zAngle * Mathf.PI / 180, cos = (float)Math.Cos(t), sin = (float)Math.Sin(t);
            for (int side = -1; side <= 1; side += 2)
                for (float ahead = 0; ahead <= 1.2f; ahead += 0.2f)
                {
                    float dx = rig.position.x + side * (float)Math.Cos(a) - s.transform.position.x;
                    // Adding ahead (0 to about 1.2 in steps of 0.2) is the same as testing the
                    // shape that much further down its fall.
                    float dy = rig.position.y + side * (float)Math.Sin(a) - s.transform.position.y + ahead;
                    // ox and oy are how far the ball's centre lies outside the box along each of
                    // its axes, zero inside, so their length is the distance to the box.
                    float ox = Math.Max(Math.Abs(dx * cos + dy * sin) - size.x / 2, 0), oy = Math.Max(Math.Abs(dy * cos - dx * sin) - size.y / 2, 0);
                    // Closer than 0.3 (0.09 squared) counts as blocked; a ball 0.2 beyond one edge
                    // and 0.2 beyond the other is at 0.04 + 0.04 = 0.08, so it is blocked.
                    if (ox * ox + oy * oy < 0.09f) return false;
                }
        }
        return true;
    }

    // Plays frame by frame until done (failing after max seconds). With steer, as a player steering
    // clear: the rig is placed at 0, 90, 45 or 135 degrees, keeping its angle while that is clear.
    static void Until(Func<bool> done, bool steer = false, Spawns spawns = null, Action<ObstacleController> watch = null, float max = 60)
    {
        for (int frame = 0; !done(); frame++)
        {
            // The budget is max times 60 frames, so the default 60 seconds allows 3600 frames.
            Assert.True(frame < max * 60, "timed out");
            Transform rig = steer ? GameRun.Find("Player").transform : null;
            // When the current angle is blocked the first clear angle in Angles is taken; if none
            // is clear, FirstOrDefault falls back to the current angle and the rig stays as it is.
            if (steer && !Clear(rig, rig.rotation.zAngle))
                rig.rotation = Quaternion.Euler(0, 0, Angles.FirstOrDefault(a => Clear(rig, a), rig.rotation.zAngle));
            // The mode is read before the frame runs, so spawns that appear during that frame are
            // marked by the mode it started in.
            bool dynamic = LevelController.isPlayDynamic;
            Host.Frames(1);
            if (spawns != null) spawns.Look(dynamic);
            if (watch != null) Shapes().ForEach(watch);
        }
    }

    [Fact]
    public void EndlessPlayTurnsByKeyAndTouchRunsTheChaptersThenDynamicGroupsAndScoresPassedShapes()
    {
        using (GameRun run = Endless())
        {
            Transform rig = GameRun.Find("Player").transform;
            // Each step starts from the angle the previous one left; the rig must end within 30
            // degrees above low: left and a touch at x 100 give 20 to 50, right and a touch at x
            // 1000 give 310 to 340.
            foreach (var (input, frames, low) in new[] { ("hold left", 10, 20), ("hold right", 20, 310), ("touch 100", 20, 20), ("touch 1000", 20, 310) })
            {
                run.Do(input, "frames " + frames, "hold none", "touch none", "frames 5");
                Assert.InRange(rig.rotation.zAngle, low, low + 30);
            }
            Spawns spawns = new Spawns();
            HashSet<ObstacleController> rising = new HashSet<ObstacleController>();
            // Each flag records whether any shape did one kind of motion on any frame; all six
            // must be true by the time 20 dynamic shapes have spawned.
            bool turned = false, shifted = false, shiftedZ = false, sped = false, slowed = false, vanished = false;
            float lowest = 0;
            Until(() => spawns.Count(s => s.StartsWith("*")) >= 20, true, spawns, s =>
            {
                // Being within 170 of 180 means an angle between 10 and 350, so a rotable shape
                // has turned at least 10 degrees away from its rest angle.
                turned |= s.IsRotable && Math.Abs(s.transform.rotation.zAngle - 180) < 170;
                shifted |= s.isShiftX && Math.Abs(s.transform.position.x) < 1;
                shiftedZ |= Math.Abs(s.transform.position.z) > 0.2f;
                // sped needs an accelerating shape at its top gravity, where that top is exactly
                // twice its minimum.
                sped |= s.IsAccelerate && s.Gravity == s.MaxGravity && s.MaxGravity == 2 * s.MinGravity;
                // slowed needs a decelerating shape back at its minimum that was once in rising; a
                // shape enters rising when accelerating above its minimum and leaves once seen
                // above y 5, near where shapes appear.
                slowed |= s.IsDeccelerate && s.Gravity == s.MinGravity && rising.Contains(s);
                if (s.IsAccelerate && s.Gravity > s.MinGravity) rising.Add(s);
                else if (s.transform.position.y > 5) rising.Remove(s);
                vanished |= s.spriteRender.color.a == 0;
                // The lowest height any shape reached, which must fall between -8.5 and -7.
                lowest = Math.Min(lowest, s.transform.position.y);
            });
            Assert.Equal("True True True True True True", string.Join(" ", turned, shifted, shiftedZ, sped, slowed, vanished));
            Assert.InRange(lowest, -8.5f, -7);
            // At most ten fewer objects than spawns means at least ten spawns reused an object
            // already seen.
            Assert.InRange(spawns.objects.Count, 5, spawns.Count - 10);
            // The expected order rebuilt from LevelData, every obstacle of every chapter as "tag
            // x"; the first spawns must match it one for one, and every spawn after it must be
            // dynamic.
            List<string> chapters = LevelData.BuildChapters().SelectMany(c => c.GetList())
                .Select(o => Label(Obstacle.GetTag(o.type), o.position.GetPosition().x)).ToList();
            Assert.Equal(chapters, spawns.Take(chapters.Count));
            Assert.All(spawns.Skip(chapters.Count), s => Assert.StartsWith("* ", s));
            // Once no shape is at the score line, every shape below it has scored and none above it has.
            Until(() => Shapes().All(s => s.transform.position.y > -4.4f || s.transform.position.y < -6.6f), true, spawns);
            int score = Get<ScoreController>("ScoreLine").Score;
            // All three lives left shows that steering avoided every hit.
            Assert.Equal(3, Get<LifeController>("Lives").Life);
            // Every spawn scores except those still above the line, e.g. 40 spawns with 3 shapes
            // above y -4.4 must give a score of 37.
            Assert.Equal(spawns.Count - Shapes().Count(s => s.transform.position.y > -4.4f), score);
            Assert.Contains("text Score: " + score, Lines(run));
        }
    }

    [Fact]
    public void AfterTheChaptersARevivedRoundReplaysTheDynamicPatternOfTheHit()
    {
        using (GameRun run = Endless())
        {
            PlayerController player = Get<PlayerController>("Player");
            Spawns spawns = new Spawns();
            // Steered into dynamic play, then left flat until a shape hits.
            Until(() => spawns.Count(s => s.StartsWith("*")) >= 4, true, spawns);
            // Identity puts the rig flat with the balls level and steering is now off, so a shape
            // is expected to hit.
            player.transform.rotation = Quaternion.identity;
            Until(() => player.IsDead, false, spawns);
            // The hit shape is the one carrying a splatter; Single fails if none or more than one
            // does.
            ObstacleController hit = Shapes().Single(s => s.hitSplatters.Count > 0);
            // Id less indexInGroup is the Id of its group's first shape, e.g. chapter 2, index 7,
            // third in its group (indexInGroup 2) gives 2005; LastIndexOf finds that shape's most
            // recent spawn.
            string start = spawns[spawns.ids.LastIndexOf(Id(hit, hit.obstacleInfo.indexInGroup))];
            Assert.StartsWith("* ", start);
            int before = spawns.Count;
            // After two more spawns, the first spawn after the hit must be that first shape again,
            // splatter aside, with play still dynamic.
            Until(() => spawns.Count > before + 1, false, spawns);
            Assert.True(LevelController.isPlayDynamic);
            Assert.Equal(start, spawns[before].Replace(" splatter", ""));
            Assert.All(spawns.Skip(before), s => Assert.StartsWith("* ", s));
        }
    }

    [Fact]
    public void AHitKillsTheBallCostsALifeAndReplaysItsPatternFromTheStartWithTheSplatterBack()
    {
        using (GameRun run = Endless())
        {
            PlayerController player = Get<PlayerController>("Player");
            Animator animator = Get<Animator>("Player");
            LifeController lives = Get<LifeController>("Lives");
            Spawns spawns = new Spawns();
            // Steered past the smalls and the first medium, then flat: ball 1 is in the second medium's lane.
            Until(() => Get<ScoreController>("ScoreLine").Score == 3, true, spawns);
            player.transform.rotation = Quaternion.identity;
            Until(() => player.IsDead, false, spawns);
            ObstacleController hit = Shapes().Single(s => s.hitSplatters.Count > 0);
            // With the rig flat, the hit must be the medium at x 1.5, in ball 1's lane.
            Assert.Equal("ObstacleMedium 1.5", Label(hit.obstacleTag, hit.transform.position.x));
            Assert.True(hit.hitSplatters[0].activeInHierarchy);
            // Right after the hit: isAlive false, id 1 for the ball hit, colliders off, and lives
            // still at 3 until the short wait below takes one.
            Assert.Equal("False 1 False 3", string.Join(" ", animator.parameters["isAlive"], animator.parameters["id"], Solid(player), lives.Life));
            run.Do("wait 0.3");
            Assert.Equal(2, lives.Life);
            Assert.Empty(Shapes());
            // No shapes appear over 3.5 seconds after the hit, and the player stays not solid
            // until the replay starts.
            run.Do("wait 3.2");
            Assert.Empty(Shapes());
            Assert.False(Solid(player));
            int before = spawns.Count;
            Until(() => spawns.Count >= before + 2, false, spawns);
            Assert.True(Solid(player) && (bool)animator.parameters["isAlive"]);
            // The replay begins at its pattern's first shape, the medium at -1.5, and the hit
            // medium comes back with its splatter.
            Assert.Equal(new[] { "ObstacleMedium -1.5", "ObstacleMedium 1.5 splatter" }, spawns.Skip(before));
        }
    }

    // The upright rig passes ten shapes, then the first spinning bar takes all three lives; the shapes
    // still falling pass the score line uncounted, as a hit turns counting off.
    [Fact]
    public void WithTheLivesGoneScoringStopsAndTheGameOverModalLeadsToTheScoreMenuSavingOnlyAHigherBest()
    {
        // A best of 4 is below the final 10, so 10 must be saved and printed; with 50 the prefs
        // keep 50 and no HighestScore=10 is ever written.
        foreach (int best in new[] { 4, 50 })
        {
            using (GameRun run = Endless("HighestScore=" + best))
            {
                ModalDialogController gameOver = Get<ModalDialogController>("GameOverModal");
                run.Do("hold left", "frames 27", "hold none");
                Until(() => Get<LifeController>("Lives").Life == 0);
                // The modal is not open on the frame the last life goes; it opens on a later
                // frame.
                Assert.False(gameOver.IsOpen());
                Until(() => gameOver.IsOpen());
                // A score of 10 is under the 20 that the offer needs, so game over comes with no
                // extra life offer.
                Assert.False(Get<ExtraLifeDialogController>("ExtraLifeDialog").IsOpen());
                Assert.Contains("[leaderboard] report 10 to YOUR_LEADERBOARD_ID", run.Out.ToString());
                run.Do("wait 1");
                Assert.Empty(Shapes());
                run.Do("click GameOverClose", "wait 1");
                // The best text has two spaces after BEST and must match exactly.
                Assert.Subset(new HashSet<string>(Lines(run)), new HashSet<string> { "text FinalScore: 10", "text BestScore: BEST  " + Math.Max(10, best) });
                Assert.Equal(best < 10, run.Out.ToString().Contains("[prefs] HighestScore=10"));
                Assert.Contains("HighestScore=" + Math.Max(10, best), File.ReadAllLines(run.Prefs));
            }
        }
    }

    [Fact]
    public void TheExtraLifeOfferRevivesThroughTheRewardedVideoAtMostTwiceARound()
    {
        using (GameRun run = Endless())
        {
            // 20 is the lowest score that brings the offer, as the next test shows by trying 19.
            Set(Get<ScoreController>("ScoreLine"), "Score", 20);
            ExtraLifeDialogController offer = Get<ExtraLifeDialogController>("ExtraLifeDialog");
            ModalDialogController gameOver = Get<ModalDialogController>("GameOverModal");
            PlayerController player = Get<PlayerController>("Player");
            // Videos 1 and 2 each revive the player; on the third death game over opens instead of
            // a third offer.
            for (int video = 1; video <= 3; video++)
            {
                Until(() => offer.IsOpen() || gameOver.IsOpen());
                Assert.Equal(video < 3, offer.IsOpen());
                Assert.Equal(video == 3, gameOver.IsOpen());
                if (video == 3) break;
                // The cancel button is not shown yet when the offer opens.
                Assert.Null(GameRun.Find("ExtraLifeCancel"));
                run.Do("wait 1", "click ExtraLifeOk");
                // One "rewarded video shown" line per Ok clicked so far, so the count equals the
                // video number.
                Assert.Equal(video, Count(run, "rewarded video shown"));
                Until(() => Solid(player) && Shapes().Count > 0);
                Assert.False(player.IsDead);
            }
        }
    }

    [Fact]
    public void TheOfferNeedsScore20ItsCountdownEndsInGameOverAndInterstitialsFollowACountedGameOver()
    {
        using (GameRun run = Endless())
        {
            // Both rounds run in one session: at 19 game over opens straight away; at 20 the offer
            // opens and its countdown runs out into game over.
            foreach (int score in new[] { 19, 20 })
            {
                // The controllers are fetched anew each round because Replay loads a new scene
                // with new objects.
                Set(Get<ScoreController>("ScoreLine"), "Score", score);
                ExtraLifeDialogController offer = Get<ExtraLifeDialogController>("ExtraLifeDialog");
                ModalDialogController gameOver = Get<ModalDialogController>("GameOverModal");
                Until(() => offer.IsOpen() || gameOver.IsOpen());
                Assert.Equal(score >= 20, offer.IsOpen());
                Until(() => gameOver.IsOpen());
                Assert.Equal(score >= 20, GameRun.Find("ExtraLifeCancel") != null);
                // Game overs this session: 19-18 = 1 after the first round and 20-18 = 2 after the
                // second; interstitials 0 then 1, so the first counted game over shows none and
                // the second shows one.
                Assert.Equal(score - 18, AppStart.Instance.GameOverCountThisSession);
                Assert.Equal(score - 19, Count(run, "interstitial shown"));
                run.Do("click GameOverClose", "wait 0.5", "click Replay", "frames 2");
            }
        }
    }

    [Fact]
    public void EscapeOrLostFocusPausesFreezingSpawnsAndResumeRetryAndHomeWork()
    {
        using (GameRun run = Endless())
        {
            AudioSource music = Get<AudioSource>("Music");
            run.Do("wait 0.5", "key Escape");
            // Escape pauses: timeScale 0, the paused menu showing and music stopped; five seconds
            // later still no shape has spawned.
            Assert.Equal("0 PausedMenu False", Time.timeScale + " " + Showing("PlayingMenu", "PausedMenu") + " " + music.isPlaying);
            run.Do("wait 5");
            Assert.Empty(Shapes());
            run.Do("key Escape", "frames 1");
            // Resuming brings timeScale back to 1.1, not 1, and the music plays again.
            Assert.Equal("1.1 PlayingMenu True", Time.timeScale.ToString(CultureInfo.InvariantCulture) + " " + Showing("PlayingMenu", "PausedMenu") + " " + music.isPlaying);
            Until(() => Shapes().Count > 0, max: 2);
            // Losing focus also pauses: the first shape keeps its height over two seconds, then
            // Resume lets it fall more than one unit in half a second.
            run.Do("focus false");
            float y = Shapes()[0].transform.position.y;
            run.Do("wait 2");
            Assert.Equal(y, Shapes()[0].transform.position.y);
            Assert.Equal("PausedMenu", Showing("PlayingMenu", "PausedMenu"));
            run.Do("click Resume", "wait 0.5");
            Assert.True(Shapes()[0].transform.position.y < y - 1);
            run.Do("key Escape", "click Retry", "frames 2");
            // Retry reloads gameEndless with no shapes yet and timeScale 1.1 again.
            Assert.Equal("gameEndless 0 1.1", Runner.SceneName + " " + Shapes().Count + " " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
            run.Do("key Escape", "click Home", "frames 1");
            Assert.Equal("main", Runner.SceneName);
        }
    }

    [Fact]
    public void TheSeedTypedOnTheMenuDrivesTheDynamicGroupsTheSameSeedTheSameSequence()
    {
        using (GameRun run = new GameRun("IsTutorialComplete=1"))
        {
            // Empty, non-numeric, zero and negative text all leave the seed at 3537.
            foreach (string text in new[] { "", "abc", "0", "-7" })
            {
                run.Do("type Seed " + text, "click SetSeed");
                Assert.Equal(3537, LevelController.dynamicSeed);
            }
            // Each call sets a seed, starts, collects the first ten dynamic spawns with no life
            // lost, then goes home, so the next call starts from the menu again.
            Func<string, List<string>> play = seed =>
            {
                run.Do("type Seed " + seed, "click SetSeed", "click Start", "frames 2");
                Assert.Equal(int.Parse(seed), LevelController.dynamicSeed);
                Spawns spawns = new Spawns();
                Until(() => spawns.Count(s => s.StartsWith("*")) >= 10, true, spawns);
                Assert.Equal(3, Get<LifeController>("Lives").Life);
                run.Do("key Escape", "click Home", "frames 1");
                return spawns.Where(s => s.StartsWith("*")).Take(10).ToList();
            };
            List<string> first = play("1234");
            // The same seed twice must give the same ten shapes, and another seed a different ten.
            Assert.Equal(first, play("1234"));
            Assert.NotEqual(first, play("4321"));
            // Put back because the seed is static and other tests expect 3537.
            LevelController.dynamicSeed = 3537;
        }
    }

    [Fact]
    public void RewindReplaysTheFreedShapesBackwardsThenRevivesThePlayer()
    {
        using (GameRun run = Endless())
        {
            PlayerController player = Get<PlayerController>("Player");
            HistoryController history = Get<HistoryController>("History");
            // With no input the lives run out; waiting until no shapes are left lets every shape
            // free itself into the history.
            Until(() => Get<ModalDialogController>("GameOverModal").IsOpen());
            Until(() => Shapes().Count == 0);
            int freed = history.GetHistoryItemCount();
            Assert.InRange(freed, 6, 20);
            // Each replayed path, by the height its shape was last seen at: backwards, each ends where it spawned.
            List<HistoryController.HistoryItem> items = new List<HistoryController.HistoryItem>((List<HistoryController.HistoryItem>)
                typeof(HistoryController).GetField("history", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(history));
            // The history list was copied just before this, so the checks below use the items as
            // they stood before the rewind; the host calls StartRewind by name.
            run.Do("send History StartRewind");
            // Both are keyed by each shape's pointsInTime record, so a reused object replaying a
            // second path counts as a second entry.
            Dictionary<object, float> ends = new Dictionary<object, float>(), starts = new Dictionary<object, float>();
            Until(() =>
            {
                foreach (ObstacleController s in Shapes(false))
                {
                    // ends is overwritten every frame and keeps the last height seen; TryAdd keeps
                    // starts at the first time a path was seen.
                    ends[s.GetComponent<Rewind>().pointsInTime] = s.transform.position.y;
                    starts.TryAdd(s.GetComponent<Rewind>().pointsInTime, Time.time);
                }
                return !history.isRewinding;
            });
            // One replayed path per freed item, each ending between 5.5 and 6.5.
            Assert.Equal(freed, ends.Count);
            Assert.All(ends.Values, y => Assert.InRange(y, 5.5f, 6.5f));
            // Below index 5 each older path follows the newer one after the gap between their frees.
            for (int i = 4; i >= 1; i--)
                Assert.InRange(starts[items[i - 1].pointsInTime] - starts[items[i].pointsInTime] - (items[i].time - items[i - 1].time), -0.02f, 0.02f);
            // Once the rewind ends, the playback complete message has been printed, the player is
            // alive, and shapes fall again within six seconds.
            Assert.Contains("handling history Playback complete event", run.Out.ToString());
            Assert.False(player.IsDead);
            Until(() => Solid(player) && Shapes().Count > 0, max: 6);
        }
    }

    [Fact]
    public void LevelHudShowsTheLevelTheOverlayThenPlayingAndTheCompleteAndFailedMenus()
    {
        using (GameRun run = new GameRun("IsTutorialComplete=1"))
        {
            string[] menus = { "LevelPlaying", "LevelPaused", "LevelComplete" };
            SceneManager.LoadScene("gameLevel");
            // SetLevel 3 shows 5, the index plus 2 as on the level select buttons;
            // ShowLevelCompleteMenu 0 likewise shows Level 2.
            run.Do("frames 2", "send LevelUI SetLevel 3");
            Assert.Contains("text LevelText: 5", Lines(run));
            run.Do("send LevelUI HideMenu", "frames 1");
            Assert.Equal("", Showing(menus));
            CanvasGroup overlay = Get<CanvasGroup>("LevelOverlay");
            // Fifteen frames in, the overlay is midway through its fade (alpha 0.3 to 0.9); it
            // reaches 1 within half a second with no menu showing, and a second later it is gone
            // and LevelPlaying shows.
            run.Do("send LevelUI ShowLevelOverlay 3", "frames 15");
            Assert.Contains("text LevelOverlayText: Level  5", Lines(run));
            Assert.InRange(overlay.alpha, 0.3f, 0.9f);
            Until(() => overlay.alpha == 1, max: 0.5f);
            Assert.Equal("", Showing(menus));
            run.Do("wait 1");
            Assert.Equal("0 LevelPlaying", overlay.alpha + " " + Showing(menus));
            run.Do("send LevelUI ShowLevelCompleteMenu 0");
            Assert.Subset(new HashSet<string>(Lines(run)), new HashSet<string> { "text LevelCompleteText: Level  2  Complete", "button NextLevel" });
            Assert.Equal("LevelComplete", Showing(menus));
            // The failed menu is not one of the three, so none of them is showing.
            run.Do("send LevelUI ShowLevelFailedMenu");
            Assert.Equal("", Showing(menus));
        }
    }

    [Fact]
    public void LevelDataV2SplitsTheChaptersIntoItsTwelveLevelsByGroupPerLevel()
    {
        using (GameRun run = new GameRun("IsTutorialComplete=1"))
        {
            SceneManager.LoadScene("gameLevel");
            run.Do("frames 2");
            LevelDataV2 data = Get<LevelDataV2>("GameController");
            Assert.Equal(12, data.GetLevelCount());
            Assert.Equal(LevelData.BuildChapters().Count, data.GetChapterCount());
            // Levels 0 and 1 hold one group each, level 2 holds two and the rest none; since the
            // flattened groups must equal the chapters one for one, there are 1 + 1 + 2 = 4
            // chapters.
            Assert.Equal(new[] { 1, 1, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, Enumerable.Range(0, 12).Select(i => data.GetLevel(i).ObstacleGroupCount()));
            IEnumerable<ObstacleGroup> groups = Enumerable.Range(0, 12).SelectMany(i => Enumerable.Range(0, data.GetLevel(i).ObstacleGroupCount()).Select(data.GetLevel(i).GetGroup));
            Assert.Equal(Enumerable.Range(0, data.GetChapterCount()).Select(data.GetChapter), groups);
        }
    }

    [Fact]
    public void AnimationEventsRestoreAndFlipTheRigExplodeTheBallPlayTheDeadSoundAndShowTheLives()
    {
        using (GameRun run = Endless())
        {
            PlayerController player = Get<PlayerController>("Player");
            Transform rig = player.transform;
            // After 20 frames of left, SetRestoreRotationTrue takes control away: ten frames later
            // the angle is 5 to 40 with IsManual false; it then swings through 0 and control
            // returns at about 180.
            run.Do("hold left", "frames 20", "send Player SetRestoreRotationTrue", "frames 10");
            Assert.InRange(rig.rotation.zAngle, 5, 40);
            Assert.False(player.IsManual);
            Until(() => rig.rotation.zAngle < 0.5f || rig.rotation.zAngle > 359.5f, max: 2);
            Until(() => player.IsManual, max: 2);
            Assert.InRange(rig.rotation.zAngle, 179, 181);
            run.Do("frames 5", "hold none");
            // Left is still held for five frames after control returns, moving the rig to 185 to
            // 200.
            Assert.InRange(rig.rotation.zAngle, 185, 200);
            // Explode 0 puts an Explosion0 clone under ball 0; it is still there after 2.5 seconds
            // and gone by 2.8.
            run.Do("send Player Explode 0");
            GameObject effect = Runner.Objects().Single(g => g.name == "Explosion0(Clone)");
            Assert.Same(player.balls[0].transform, effect.transform.parent);
            run.Do("wait 2.5");
            Assert.True(effect.activeInHierarchy);
            run.Do("wait 0.3");
            Assert.DoesNotContain(effect, Runner.Objects());
            Until(() => Get<LifeController>("Lives").Life == 2);
            // Lives state 2 matches two lives left; PlayDeadSound plays one clip, and none after
            // Sound is switched off on the menu.
            run.Do("send Lives UpdateState", "send Player PlayDeadSound");
            Assert.Equal(2, Get<Animator>("Lives").parameters["state"]);
            Assert.Equal(1, Get<AudioSource>("Player").oneShots);
            run.Do("key Escape", "click Home", "frames 1", "click Sound", "click Start", "frames 2", "send Player PlayDeadSound");
            Assert.Equal(0, Get<AudioSource>("Player").oneShots);
        }
    }

    [Fact]
    public void PlayerDataCountsPlaysKeepsMaxLevelAndHighScoreAndClearDataResetsAllButTheHighScore()
    {
        using (GameRun run = new GameRun("IsTutorialComplete=1\nPlayCount=4\nMaxLevelReached=15\nHighestScore=30"))
        {
            // MaxLevelReached=15 unlocks endless on the menu.
            Assert.Contains("image EndlessImage: endlessUnlocked", Lines(run));
            run.Do("click Start", "frames 2");
            Assert.Contains("PlayCount=5", File.ReadAllLines(run.Prefs));
            Assert.Equal(30, ScoreController.HighScore);
            // ClearData sets MaxLevelReached and PlayCount to 0 in the file and keeps
            // HighestScore=30, so back on the menu endless is locked again.
            PlayerDataController.ClearData();
            Assert.Subset(new HashSet<string>(File.ReadAllLines(run.Prefs)), new HashSet<string> { "HighestScore=30", "MaxLevelReached=0", "PlayCount=0" });
            run.Do("key Escape", "click Home", "frames 2");
            Assert.Contains("image EndlessImage: endlessLocked", Lines(run));
        }
    }
}
