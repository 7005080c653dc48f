/*
 * Drives the menus through Program.Start and the text commands of Program.Run ("click", "wait",
 * "slide", "escape"), then checks the active scene's name, PlayerLoop.objects, PlayerPrefs,
 * Time.timeScale and AudioListener.volume. All of that is static state, which is why the assembly
 * attribute turns off parallel test runs, and why each test first calls Program.Start. LevelTests
 * imports Run, Find, Scene and Play through using static.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.LowLevel;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The menus' jobs, run through the host's commands as `dotnet run --project host` runs them.
public class GameTests
{
    /// <summary>
    /// Commands run one at a time, in order, so a later command sees the objects and scene the
    /// earlier ones left.
    /// </summary>
    internal static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Program.Run(command);
    }

    /// <summary>
    /// Matches the exact name, so a clone such as "Main(Clone)" is found only by that full name.
    /// </summary>
    internal static GameObject Find(string name) => PlayerLoop.objects.Find(g => g.name == name);

    /// <summary>
    /// Per the stub SceneManager, this is the file name of the active build entry's path without
    /// its extension, e.g. "MainMenu".
    /// </summary>
    internal static string Scene => SceneManager.GetActiveScene().name;

    // From the main menu, Play with this level reached.
    internal static void Play(int reachedLevel)
    {
        // The level must be saved before Play is clicked. Five waits are enough for the loading
        // scene to open the level, as the loading test shows.
        PlayerPrefs.SetInt("reachedlevel", reachedLevel);
        Run("click Play", "wait 5");
    }

    private static string Music()
    {
        // Uses the first AudioSource among the live objects and gives its clip's name only while
        // it plays, otherwise null.
        var source = PlayerLoop.objects.Select(g => g.GetComponent<AudioSource>()).First(a => a != null);
        return source.isPlaying ? source.clip.name : null;
    }

    [Fact]
    public void StartMakesMainBeforeTheMenuAndKeepsIt()
    {
        // The status line from Start names scene, time scale, track and volume; a fresh start is
        // expected to show the main menu at build index 0 at full volume.
        Assert.StartsWith("== MainMenu (scene 0) | time scale 1 | music menus | volume 1", Program.Start(null));
        var main = PlayerLoop.objects[0];
        Assert.Equal("Main(Clone)", main.name);
        Run("click Select Level", "click Back");
        Assert.Equal("MainMenu", Scene);
        // Main stays first and unique across scene changes, so returning to the menu neither
        // replaces nor duplicates it.
        Assert.Same(main, PlayerLoop.objects[0]);
        Assert.Single(PlayerLoop.objects, g => g.GetComponent<GameManager>() != null);
    }

    [Fact]
    public void MainMenuPlaysThroughLoadingOpensLevelSelectShowsOptionsAndExits()
    {
        Program.Start(null);
        // With no saved progress, Play goes through the Loading scene and lands on Level1.
        Run("click Play");
        Assert.Equal("Loading", Scene);
        Run("wait 5");
        Assert.Equal("Level1", Scene);
        Run("click Back", "click Select Level");
        Assert.Equal("SelectLevel", Scene);
        Run("click Back", "click Options");
        Assert.True(Find("Volume").activeSelf);
        Run("click Exit");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void LoadingStartsThePendingLoadAndItsBarFollowsIt()
    {
        Program.Start(null);
        Run("click Play");
        Assert.NotNull(Find("Loading Game Object"));
        var bar = Find("Progress").GetComponent<Slider>();
        // Two waits show a third of the bar, three show two thirds, and five have the level open.
        Run("wait 2");
        Assert.Equal(0.33f, bar.value, 2);
        Run("wait 1");
        Assert.Equal(0.67f, bar.value, 2);
        Run("wait 2");
        Assert.Equal("Level1", Scene);
    }

    [Fact]
    public void LevelSelectOpensReachedLevelsAndResetForgetsProgressAndWin()
    {
        Program.Start(null);
        // Reached level 4 is Level2's build index, so Level 1 and Level 2 are unlocked and Level 3
        // is not.
        PlayerPrefs.SetInt("reachedlevel", 4);
        PlayerPrefs.SetInt("win", 1);
        Run("click Select Level");
        Assert.False(Find("Level 3").GetComponent<Button>().interactable);
        // A click on a button that is not interactable is ignored, so the scene does not change.
        Run("click Level 3");
        Assert.Equal("SelectLevel", Scene);
        Run("click Level 2", "wait 5");
        Assert.Equal("Level2", Scene);
        Run("click Back", "click Select Level", "click Reset");
        Assert.False(PlayerPrefs.HasKey("reachedlevel") || PlayerPrefs.HasKey("win"));
        Assert.False(Find("Level 2").GetComponent<Button>().interactable);
        Run("click Back");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void VolumeSliderShowsAndSavesTheVolumeAndARestartKeepsIt()
    {
        // A random temporary file stands as the save file; starting again with the same file shows
        // the volume persisting.
        var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Program.Start(file);
        Run("click Options");
        Assert.Equal(1f, Find("Volume").GetComponent<Slider>().value);
        Run("slide Volume 0.25");
        Assert.Equal(0.25f, AudioListener.volume);
        Program.Start(file);
        Assert.Equal(0.25f, AudioListener.volume);
        Run("click Options");
        Assert.Equal(0.25f, Find("Volume").GetComponent<Slider>().value);
        File.Delete(file);
    }

    [Fact]
    public void EachRangeOfScenesPlaysItsOwnClipAndLoadingKeepsTheTrack()
    {
        Program.Start(null);
        Assert.Equal("menus", Music());
        Run("click Play");
        Assert.Equal("menus", Music());
        Run("wait 5");
        Assert.Equal("forest", Music());
        Run("click Back");
        Assert.Equal("menus", Music());
        // Build index 6 plays the lava clip and 9 the ice clip, while Level1 at index 3 plays
        // forest.
        Play(6);
        Assert.Equal("lava", Music());
        Run("click Back");
        Play(9);
        Assert.Equal("ice", Music());
        // With the win flag saved, Play from the menu opens the Win scene and its own track.
        PlayerPrefs.SetInt("win", 1);
        Run("click Back", "click Play");
        Assert.Equal("win", Music());
    }

    [Fact]
    public void PauseOrEscapeStopsTimeAndResumeOrEscapeLetsItRun()
    {
        Program.Start(null);
        Play(3);
        var options = Find("Volume");
        Run("click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(options.activeSelf);
        // Escape toggles the pause: it hides the options and restores time after a pause, and
        // pauses again when pressed once more.
        Run("escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(options.activeSelf);
        Run("escape");
        Assert.Equal(0, Time.timeScale);
        Run("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(options.activeSelf);
        // Leaving a paused level must put time back to normal speed.
        Run("click Pause", "click Back");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(1, Time.timeScale);
        Play(3);
        Run("click Quit");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void WinScreenShowsTheTextOnceThenThePanel()
    {
        Program.Start(null);
        // The last build index is the Win scene; opening it first shows the text, hides the panel
        // and saves the win flag.
        SceneLoader.LoadLevel(SceneManager.sceneCountInBuildSettings - 1);
        Run("wait 1");
        Assert.True(Find("Win Text").GetComponent<Text>().enabled);
        Assert.False(Find("Panel").activeSelf);
        Assert.True(PlayerPrefs.HasKey("win"));
        Run("click Back");
        Assert.Equal("MainMenu", Scene);
        // On later visits the panel shows instead of the text.
        Run("click Play");
        Assert.Equal("Win", Scene);
        Assert.False(Find("Win Text").GetComponent<Text>().enabled);
        Assert.True(Find("Panel").activeSelf);
        Run("click Quit");
        Assert.False(Application.isPlaying);
    }
}
