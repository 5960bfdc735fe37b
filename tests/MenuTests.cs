/*
 * Tests the main menu's jobs by resetting PlayerPrefs and the game before each test, then sending
 * text commands to Program.Run. Results are read from the returned status, from singletons such as
 * Game.script and MyVariables.script, or from console output. Find and Printed are shared with
 * LevelTests, which uses Printed to catch printed ad messages. The assembly attribute turns off
 * parallel runs, because every test shares PlayerPrefs, Console, Time and the static singletons.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The main menu's jobs, through Program.Load and Program.Run, from a fresh start.</summary>
public class MenuTests
{
    public MenuTests()
    {
        PlayerPrefs.DeleteAll();
        Program.Load();
    }

    internal static T Find<T>() where T : Component
    {
        // First(c => c) uses Unity objects' implicit bool conversion to skip objects without T. It
        // throws if no live object has one.
        return UnityEngine.Object.FindObjectsOfType<GameObject>().Select(g => g.GetComponent<T>()).First(c => c);
    }

    /// <summary>
    /// Swaps Console.Out around the commands and returns only what they printed; Program.Run's
    /// return values are dropped.
    /// </summary>
    internal static string Printed(params string[] commands)
    {
        var output = new StringWriter();
        TextWriter was = Console.Out;
        Console.SetOut(output);
        commands.ToList().ForEach(c => Program.Run(c));
        Console.SetOut(was);
        return output.ToString();
    }

    [Fact]
    public void StartFadesInTheMenuOpensSavedLevelsAndKeepsOrientationAndLanguage()
    {
        Program.Run("wait 0.1");
        // During the first second's fade, input is blocked; it opens once the menu is up.
        Assert.False(MyVariables.script.myGraphicRaycaster.enabled);
        Assert.Contains("main menu (menu)", Program.Run("wait 1"));
        Assert.True(MyVariables.script.myGraphicRaycaster.enabled);
        // A fresh start saves progress 1. The button array is indexed by level number, so button 1
        // is open and button 2 is locked.
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Assert.True(Game.script.array[1].interactable);
        Assert.False(Game.script.array[2].interactable);
        bool russian = Application.systemLanguage == SystemLanguage.Russian;
        Assert.Equal(russian, Game.script.LanguageRus[0].activeSelf);
        Assert.Equal(!russian, Game.script.LanguageEng[0].activeSelf);

        PlayerPrefs.SetInt("level", 3);
        PlayerPrefs.SetInt("screen", 1);
        // Load rereads the saved level 3 and the screen flag of 1, which gives LandscapeLeft.
        Program.Load();
        Program.Run("wait 1");
        Assert.True(Game.script.array[3].interactable);
        Assert.False(Game.script.array[4].interactable);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void MenuButtonsSwapWindowsAndLockedLevelsOnlySaySo()
    {
        Program.Run("wait 1");
        PlayerPrefs.SetInt("level", 5);
        Assert.Contains("main menu (levels)", Program.Run("open levels"));
        Assert.True(Game.script.array[5].interactable);
        // A locked level answers with this exact line and nothing else.
        Assert.Equal("Level 6 is locked.", Program.Run("level 6"));
        Assert.Contains("main menu (settings)", Program.Run("open settings"));
        Assert.Contains("main menu (menu)", Program.Run("open menu"));
        // The level command works only while the levels window is showing.
        Assert.Equal("The level buttons are not on screen.", Program.Run("level 1"));
    }

    [Fact]
    public void MusicNeverRepeatsATrackAndItsMuteIsSavedAndShown()
    {
        var audio = Find<Audio>();
        // 300 samples every 0.1 s cover 30 s of music.
        var played = Enumerable.Range(0, 300).Select(_ => { Program.Run("wait 0.1"); return audio.musicSource.clip; }).ToList();
        int run = 1;
        for (int i = 1; i < played.Count; i++)
        {
            // run counts samples in a row on one clip. It may reach the clip's length plus 0.2 s,
            // so a 2 s clip may appear in up to 22 samples; more means it played again straight
            // away.
            run = played[i] == played[i - 1] ? run + 1 : 1;
            Assert.True(run * 0.1f <= played[i].length + 0.2f, "a track played twice in a row");
        }

        Program.Run("open settings");
        Assert.Contains("silent", Program.Run("music"));
        // A muted state shows as both toggles on.
        Assert.True(audio.musicToggle.isOn && audio.musicToggle2.isOn);
        Program.Load();
        // The mute survives a reload.
        Assert.Contains("silent", Program.Run("wait 2"));
        Assert.True(Find<Audio>().musicToggle2.isOn);
        Program.Run("open settings");
        Assert.Contains("playing", Program.Run("music"));
    }

    [Fact]
    public void ScreenToggleFlipsAndSavesTheOrientation()
    {
        Program.Run("wait 1");
        Program.Run("open settings");
        // From the default orientation, one toggle gives LandscapeLeft.
        Program.Run("screen");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Program.Load();
        Program.Run("wait 1");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.True(Game.script.screenToggle.isOn);
    }

    [Fact]
    public void LinkOpensTheAddressAndQuitEndsTheProgram()
    {
        Assert.Contains("Opening https://example.org/game", Printed("wait 1", "link https://example.org/game"));
        // Main reads commands from standard input. Output ending in "Bye." shows that quit stopped
        // the loop before "wait 1" ran.
        Console.SetIn(new StringReader("quit\nwait 1\n"));
        var output = new StringWriter();
        TextWriter was = Console.Out;
        Console.SetOut(output);
        Program.Main();
        Console.SetOut(was);
        Assert.True(Application.quitRequested);
        Assert.EndsWith("Bye.", output.ToString().Trim());
    }

    [Fact]
    public void EditorContextMenusFixFontsAndListOddWindows()
    {
        Program.Run("wait 1");
        // The banner image starts fully transparent.
        Assert.Equal(0, GameObject.FindObjectsOfType<GameObject>().First(g => g.name == "MobileBanner").GetComponent<Image>().color.a);
        // The CheckMark menu gives labels the Test component's font at size 28.
        Program.Run("contextmenu CheckMark");
        var label = Game.script.LanguageEng[0].GetComponent<Text>();
        Assert.Equal(Find<Test>().myFont, label.font);
        Assert.Equal(28, label.fontSize);
        // ClearSizes prints "menu" while the menu window is open and nothing once the levels
        // window is.
        Assert.Equal("menu", Printed("contextmenu ClearSizes").Trim());
        Program.Run("open levels");
        Assert.Equal("", Printed("contextmenu ClearSizes").Trim());
    }
}
