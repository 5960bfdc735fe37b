/*
 * Each test plays levels from a reset start: the constructor clears PlayerPrefs and reloads. It
 * then drives the game only through text commands given to Program.Run, such as wait, tilt, open,
 * level, menu and revive. It reads the results back through static singletons like Hero.script and
 * Game.script, and through Pool.array, the grid of pooled objects indexed by type number and slot.
 * The helpers build on each other: Enter sets saved progress, lets the menu fade end and presses a
 * level button. Play then waits for the hero's release, Fly steers until the hero stops, and Die
 * flies into a wall.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using admob;
using UnityEngine;
using Xunit;

/// <summary>Playing the levels, through Program.Load and Program.Run, from a fresh start.</summary>
public class LevelTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so this reset runs before each one. Prefs are
    /// deleted first so that Load finds no saved progress.
    /// </summary>
    public LevelTests()
    {
        PlayerPrefs.DeleteAll();
        Program.Load();
    }

    /// <summary>
    /// A property rather than a cached field, so it gives whatever Hero.script holds at each read,
    /// including after a later Program.Load.
    /// </summary>
    static Hero hero => Hero.script;
    /// <summary>
    /// Slot 0 is the first pooled object of a type; a null in slot 1 shows that no second object
    /// was made.
    /// </summary>
    static GameObject Pooled(int type, int slot = 0) => Pool.array[type, slot];
    static string Run(string command) => Program.Run(command);

    /// <summary>
    /// The default progress of 36 opens every level button. "wait 1" lets the start fade finish
    /// before the levels window opens. The level command's status text is returned so that callers
    /// can check which screen came up.
    /// </summary>
    static string Enter(int level, int progress = 36)
    {
        PlayerPrefs.SetInt("level", progress);
        Run("wait 1");
        Run("open levels");
        return Run("level " + level);
    }
    /// <summary>Enters a level and waits until the hand lets the hero go.</summary>
    static void Play(int level, int progress = 36)
    {
        Enter(level, progress);
        Run("wait 1.2");
    }
    static void Fly(string tilt)
    {
        // At most 300 steps of 0.02 s, so 6 s of game time. The loop ends early once hero.stop is
        // set by a wall or a portal.
        for (int i = 0; i < 300 && !hero.stop; i++)
        {
            Run("tilt " + tilt + " 0.02");
        }
        // Sets the tilt back to zero with no time passing, so later waits do not keep steering the
        // hero.
        Run("tilt 0 0 0");
    }
    /// <summary>Flies into the wall beside the spawn; the losing window has faded in.</summary>
    static void Die()
    {
        Fly("-0.4 0.25");
        Run("wait 0.6");
    }
    static List<T> Sample<T>(int frames, System.Func<T> read)
    {
        // Each reading is taken after its wait, so element i is the state at (i + 1) × 0.02 s; 300
        // frames cover 6 s.
        return Enumerable.Range(0, frames).Select(_ => { Run("wait 0.02"); return read(); }).ToList();
    }

    [Fact]
    public void EnteringALevelPlacesItsObjectsAndBringsTheHeroToTheSpawn()
    {
        string status = Enter(2);
        Assert.Contains("level screen 2", status);
        Assert.DoesNotContain("main menu", status);
        // Type 4 in level 2 is the electric field; its position must match the level file exactly.
        Assert.Equal(new Vector3(-3, 2.5f, 0), Pooled(4).transform.position);
        var cross = Pooled(7).GetComponent<Rotating>();
        Assert.Equal(new Vector3(5, 2.5f, 0), cross.transform.position);
        // The rotating cross's speed and arm count are compared together as one tuple.
        Assert.Equal((90f, 2f), (cross.speed, cross.count));
        // Before the release the hero is held still, below the spawn point.
        Assert.True(hero.stop && hero.myPosition.y < 0);
        Run("wait 1.2");
        Assert.Equal(Vector2.zero, hero.myPosition);
        Assert.False(hero.stop);
        // Tilting right for 0.5 s moves the hero to positive x.
        Run("tilt 0.2 0 0.5");
        Assert.True(hero.myPosition.x > 0);

        // A phone with a decimal comma reads the level files alike.
        CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
        // "menu" comes back to the levels window, so "level 21" works without "open levels".
        Run("menu");
        Run("level 21");
        Assert.Equal(new Vector3(-3, 2.5f, 0), Pooled(3).transform.position);
        // Level 21's wall scale of 1.5 must be parsed despite the comma culture; level 1 shows 2
        // for the same type.
        Assert.Equal(1.5f, Pooled(3).transform.localScale.x);
    }

    [Fact]
    public void LevelOneShowsTheLearningScreenFirst()
    {
        Run("wait 1");
        Run("open levels");
        // Level 1 stops at the learning screen with the hero hidden; the tutorial command
        // dismisses it.
        Assert.Contains("learning", Run("level 1"));
        Assert.False(hero.gameObject.activeSelf);
        string status = Run("tutorial");
        Assert.DoesNotContain("learning", status);
        Assert.Contains("level screen 1", status);
        Assert.True(hero.gameObject.activeSelf && Pooled(3).activeSelf);
        Assert.Equal(2, Pooled(3).transform.localScale.x);
    }

    [Fact]
    public void TiltSpeedsTheHeroUpToFourASecondAndTheCameraAndSkiesFollow()
    {
        Play(2);
        Transform sky0 = CameraScript.script.sky0, sky1 = CameraScript.script.sky1;
        float start0 = sky0.localPosition.y, start1 = sky1.localPosition.y;
        // After 0.1 s the hero has dropped only 0.05 to 0.1, well under the 0.4 that top speed
        // would give, because it is still speeding up. It faces straight down.
        Run("tilt 0 -5 0.1");
        Assert.InRange(-hero.myPosition.y, 0.05f, 0.1f);
        Assert.Equal(-90, hero.myTransform.eulerAngles.z, 3);
        // By 1.5 s the speed is capped, so the next 0.5 s covers exactly 4 × 0.5 = 2 units
        // downward.
        Run("wait 1.5");
        float y = hero.myPosition.y;
        Run("wait 0.5");
        Assert.Equal(-2, hero.myPosition.y - y, 3);
        Assert.Equal(hero.myPosition.y, CameraScript.script.myTransform.position.y);
        // The skies move against the hero's y by 5% and 10% of it, checked to two decimal places.
        Assert.Equal(-hero.myPosition.y * 0.05f, sky0.localPosition.y - start0, 2);
        Assert.Equal(-hero.myPosition.y * 0.1f, sky1.localPosition.y - start1, 2);
    }

    [Fact]
    public void DeathStopsTimeCountsAndShowsTheLosingWindow()
    {
        Play(11);
        Die();
        // "wait 0" returns the status without advancing time.
        Assert.Contains("losing", Run("wait 0"));
        Assert.Equal(0, Time.timeScale);
        // The death count is saved and shown at once, counting from 1.
        Assert.Equal(1, PlayerPrefs.GetInt("death"));
        Assert.Equal("1", hero.deathText.text);
        Assert.True(hero.deathAnimation.activeSelf);
        // The death animation turns off after 0.5 s even though timeScale is 0.
        Run("wait 0.5");
        Assert.False(hero.deathAnimation.activeSelf);
        Run("revive");
        Run("wait 1.5");
        Die();
        Assert.True(hero.deathAnimation.activeSelf);
        Run("wait 0.5");
        Assert.False(hero.deathAnimation.activeSelf);

        // Load keeps PlayerPrefs here, so two earlier deaths plus this one show "3".
        Program.Load();
        Play(11);
        Die();
        Assert.Equal("3", hero.deathText.text);
    }

    [Fact]
    public void ReviveCarriesTheHeroBackAndInterstitialsKeepTheirSpacing()
    {
        Play(11);
        Die();
        // The first revive shows no interstitial.
        Assert.DoesNotContain("interstitial", MenuTests.Printed("revive", "wait 1.5"));
        Assert.DoesNotContain("losing", Run("wait 0"));
        Assert.Equal(Vector2.zero, hero.myPosition);
        Assert.False(hero.stop);
        Assert.Equal(1, Time.timeScale);

        // After 300 s of play, the next revive shows no ad yet but leaves one loaded. The revive
        // after that shows it.
        Run("wait 300");
        Die();
        Assert.DoesNotContain("interstitial", MenuTests.Printed("revive", "wait 1.5"));
        Assert.True(Admob.Instance().isInterstitialReady());
        Die();
        Assert.Contains("An interstitial ad shows.", MenuTests.Printed("revive", "wait 1.5"));
        Die();
        // Right after an ad has shown, a revive leaves nothing loaded.
        Run("revive");
        Assert.False(Admob.Instance().isInterstitialReady());
    }

    [Fact]
    public void ThePortalSavesProgressAndCarriesTheHeroIntoTheNextLevel()
    {
        // With saved progress 2, finishing level 2 must raise it to 3.
        Play(2, progress: 2);
        Fly("0 0.4");
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        float angle = hero.myTransform.eulerAngles.z;
        // The hero keeps turning inside the portal after it stops.
        Run("wait 0.1");
        Assert.NotEqual(angle, hero.myTransform.eulerAngles.z);
        Assert.Contains("level screen 3", Run("wait 4"));
        // Type 5 is level 3's chain, so it must be active once level 3 loads.
        Assert.True(Pooled(5).activeSelf);
        Assert.Equal(Vector2.zero, hero.myPosition);
        Assert.False(hero.stop);
    }

    [Fact]
    public void ProgressNeverDropsNorPasses36AndLevel36Ends()
    {
        Play(2);
        Fly("0 0.4");
        // Progress is already 36, so finishing level 2 must not lower it to 3.
        Assert.Equal(36, PlayerPrefs.GetInt("level"));
        Run("wait 4");
        Run("menu");
        Run("level 36");
        Run("wait 1.2");
        Fly("0 0.4");
        Assert.Equal(36, PlayerPrefs.GetInt("level"));
        // Finishing level 36 leads to the ending rather than a next level, and its objects stay
        // placed.
        Assert.Contains("ending", Run("wait 3"));
        Assert.DoesNotContain("Level objects: 0", Run("wait 0"));
    }

    [Fact]
    public void TheMenuClearsTheLevelAndPooledObjectsAreReused()
    {
        Play(6);
        GameObject wall = Pooled(3);
        // The wall hangs under the moving bar, the first child of node type 29.
        Assert.Equal(Pooled(29).transform.GetChild(0), wall.transform.parent);
        string status = Run("menu");
        Assert.Contains("main menu (levels)", status);
        Assert.Contains("Level objects: 0", status);
        Assert.False(hero.gameObject.activeSelf || Level.script.floor.activeSelf);
        // Leaving the level detaches pooled objects from their parents and hides them.
        Assert.Null(wall.transform.parent);
        Run("level 16");
        // Level 16 reuses the same wall object instead of making a second one.
        Assert.Same(wall, Pooled(3));
        Assert.Null(Pool.array[3, 1]);

        Run("wait 1.2");
        Die();
        // "menu" from the losing window closes that window.
        status = Run("menu");
        Assert.DoesNotContain("losing", status);
        Assert.Contains("main menu", status);
    }

    [Fact]
    public void ChainsWaitTheirDelayThenExtendSegmentBySegmentAndRetract()
    {
        Enter(3);
        Transform chain = Pooled(5).transform;
        // Only the first three of five segments are active for this chain.
        Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(0, 5).Select(i => chain.GetChild(i).gameObject.activeSelf));
        float X(int i) => chain.GetChild(i).localPosition.x;
        // After 0.5 s the chain is still in its delay, with both segments at 0.
        Run("wait 0.5");
        Assert.Equal((0f, 0f), (X(1), X(2)));
        // Each second: moving out, segment 1 stopped at 1, segment 2 on its way back, both back.
        foreach (var (one, two) in new[] { (0.5f, 0.5f), (1f, 1.5f), (1f, 1.5f), (0.5f, 0.5f) })
        {
            Run("wait 1");
            Assert.Equal(one, X(1), 1);
            Assert.Equal(two, X(2), 1);
        }
        // Segment 0 is the chain's base and never moves.
        Assert.Equal(0, X(0));
    }

    [Fact]
    public void ElectricFieldsSwitchSpriteAndColliderTogetherOnForOneSecondOffForOneAndAHalf()
    {
        Enter(2);
        var sprite = Pooled(4).GetComponent<SpriteRenderer>();
        var collider = Pooled(4).GetComponent<Collider2D>();
        // 300 frames of 0.02 s cover 6 s, about two and a half on/off cycles.
        var states = Sample(300, () => (sprite.enabled, collider.enabled));
        Assert.All(states, s => Assert.Equal(s.Item1, s.Item2));
        var runs = new List<(bool on, int frames)>();
        foreach (var (on, _) in states)
        {
            if (runs.Count > 0 && runs[^1].on == on)
            {
                runs[^1] = (on, runs[^1].frames + 1);
            }
            else
            {
                runs.Add((on, 1));
            }
        }
        // The first and last runs are cut short by the sampling window and are skipped. One second
        // is 50 frames and 1.5 s is 75, each allowed ±1 frame.
        Assert.All(runs.Skip(1).SkipLast(1), r => Assert.InRange(r.frames, r.on ? 49 : 74, r.on ? 51 : 76));
    }

    [Fact]
    public void RotatingObjectsTurnWithTheirCountCappedAndTheCrossPlacedAtIt()
    {
        Enter(4);
        Transform arms = Pooled(6).transform;
        // With a count of 2, two of the four arms are active.
        Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(0, 4).Select(i => arms.GetChild(i).gameObject.activeSelf));
        float angle = arms.eulerAngles.z;
        Run("wait 1");
        // 45 degrees a second, to one decimal place.
        Assert.Equal(angle + 45, arms.eulerAngles.z, 1);
        Run("menu");
        Run("level 1");
        Run("tutorial");
        Assert.Same(arms, Pooled(6).transform);
        // The same pooled arms object, reused in level 1, has all four arms on again, so arms
        // turned off for one level do not stay off.
        Assert.All(Enumerable.Range(0, 4), i => Assert.True(arms.GetChild(i).gameObject.activeSelf));
        Run("menu");
        Run("level 2");
        // Level 2's cross child sits at x = 2, its arm count.
        Assert.Equal(2, Pooled(7).transform.GetChild(0).localPosition.x);
        Run("menu");
        Run("level 3");
        angle = Pooled(8).transform.eulerAngles.z;
        Run("wait 1");
        Assert.Equal(angle + 30, Pooled(8).transform.eulerAngles.z, 1);
    }

    [Fact]
    public void MovingBarsGoBackAndForthAndCarryTheNodesChildren()
    {
        Enter(6);
        Transform node = Pooled(29).transform, bar = node.GetChild(0), wall = Pooled(3).transform;
        var ys = Sample(150, () =>
        {
            // Checked every frame: the wall's world position is the node's position plus the bar's
            // local offset.
            Assert.Equal(node.position + bar.localPosition, wall.position);
            return bar.localPosition.y;
        });
        Assert.InRange(ys.Min(), -0.05f, 0.05f);
        Assert.InRange(ys.Max(), 0.95f, 1.05f);
        // The bar moves only along y.
        Assert.Equal(0, bar.localPosition.x);

        // Level 16's bar starts half a second in, halfway along the same range.
        Run("menu");
        Run("level 16");
        ys = Sample(150, () => bar.localPosition.y);
        Assert.InRange(ys.Min(), -0.05f, 0.05f);
        Assert.InRange(ys.Max(), 0.95f, 1.05f);
    }

    [Fact]
    public void EffectsSpinFadePulseAndFollowTheGameAngle()
    {
        PlayerPrefs.SetInt("level", 36);
        Run("wait 1");
        Run("open levels");
        // The spinner is found by walking from the object named Scene to its Transition child,
        // which exists before any level loads.
        Transform root = GameObject.FindObjectsOfType<GameObject>().First(g => g.name == "Scene").transform;
        Transform spinner = Enumerable.Range(0, root.childCount).Select(root.GetChild).First(t => t.name == "Transition").GetChild(0);
        Run("level 5");
        Assert.True(spinner.eulerAngles.z > 0);
        // The spinner's angle stays at most 22.5 degrees behind Game.script.angle.z.
        Assert.InRange(Game.script.angle.z - spinner.eulerAngles.z, 0, 22.5f);
        GameObject bubble = Pooled(10);
        // Type 10 is a bubble: active, above y = 2.5 and partly faded.
        Assert.True(bubble.activeSelf && bubble.transform.position.y > 2.5f);
        Assert.InRange(bubble.GetComponent<SpriteRenderer>().color.a, 0, 0.9f);
        Transform portal = Pooled(2).transform.GetChild(0);
        float angle = portal.eulerAngles.z;
        Run("wait 1");
        Assert.False(bubble.activeSelf);
        // The portal's inner child turns 180 degrees a second.
        Assert.Equal(angle + 180, portal.eulerAngles.z, 1);
        Material sky = CameraScript.script.sky0.GetComponent<Renderer>().material;
        // 400 frames cover 8 s. The sky's emission red channel must swing between about 0.3 and 1.
        var brightness = Sample(400, () => sky.GetColor("_EmisColor").r);
        Assert.InRange(brightness.Min(), 0.25f, 0.35f);
        Assert.InRange(brightness.Max(), 0.95f, 1.05f);
    }
}
