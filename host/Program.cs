// Starts the game and does the engine's part at the console: typed commands in, one a line, and
// after each, the frames it runs and the screen they leave.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.LowLevel;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Printed for a command word this switch does not know, and by Main when a number in the
    /// command fails to parse.
    /// </summary>
    private const string Usage = "commands: click NAME, escape, slide NAME VALUE, wait N, move X Y, respawn";

    public static void Main()
    {
        Console.WriteLine(Start("playerprefs.txt"));
        string line;
        // The loop ends when the game quits, which clears Application.isPlaying, or when input
        // runs out and ReadLine gives null.
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.WriteLine(Run(line));
            }
            catch (FormatException)
            {
                Console.WriteLine(Usage);
            }
        }
    }

    // A new run with the prefs of that file, and its first frame.
    public static string Start(string prefsFile)
    {
        Scenes.Boot(prefsFile);
        return Run("wait 1");
    }

    public static string Run(string command)
    {
        // Splitting drops empty entries, so "click  Select   Level" still finds "Select Level":
        // the words after the command are joined back with single spaces.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var name = string.Join(' ', words.Skip(1));
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "click":
                // A name with no Button gives null here, and a Click that returns false is treated
                // the same way.
                if (Find<Button>(name)?.Click() != true)
                    return name + " is not on screen or can't be pressed";
                break;
            case "escape":
                // Press marks the key for the next frameCount, and Frame increments frameCount
                // before the scripts run, so the single frame run below reads the press.
                InputState.Press(Keyboard.current.escapeKey);
                break;
            case "slide":
                // The last word is the value and the words before it are the name: "slide Volume
                // 0.5" sets the slider on "Volume" to 0.5.
                name = string.Join(' ', words.Skip(1).SkipLast(1));
                var slider = Find<Slider>(name);
                // An inactive object counts as missing, so the slider of a hidden options panel
                // cannot be set until the panel is shown.
                if (slider?.gameObject.activeSelf != true)
                    return name + " is not on screen";
                slider.value = Number(words.Last());
                break;
            case "wait":
                // The cast truncates: "wait 2.7" runs 2 frames. "wait 0" or a negative count runs
                // none but still prints the screen.
                frames = (int)Number(name);
                break;
            case "move":
                var player = PlayerLoop.objects.Find(g => g.CompareTag("Player"));
                if (player == null)
                    return "there is no player here";
                player.transform.position = new Vector3(Number(words.ElementAtOrDefault(1)), Number(words.ElementAtOrDefault(2)), 0);
                break;
            case "respawn":
                GameManager.instance.Respawn();
                break;
            default:
                return Usage;
        }

        // Frames stop early once a script quits the game.
        for (int i = 0; i < frames && Application.isPlaying; i++)
            PlayerLoop.Frame();
        return Screen();
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same way under any system locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word ?? "", CultureInfo.InvariantCulture);

    private static T Find<T>(string name) where T : Component
    {
        // Takes the first object with this name that has a T. A same-named object without one is
        // skipped.
        return PlayerLoop.objects.Where(g => g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    // The scene, time scale, music and volume, then each active object with what it shows.
    private static string Screen()
    {
        var scene = SceneManager.GetActiveScene();
        // The music is the first object with an AudioSource, whether or not that object is active.
        var music = PlayerLoop.objects.Select(g => g.GetComponent<AudioSource>()).FirstOrDefault(a => a != null);
        var lines = PlayerLoop.objects.Where(g => g.activeSelf).Select(g => "  " + Shows(g)).Prepend(
            $"== {scene.name} (scene {scene.buildIndex}) | time scale {Time.timeScale} | music {(music?.isPlaying == true ? music.clip.name : "none")} | volume {AudioListener.volume:0.##}");
        return string.Join('\n', Application.isPlaying ? lines : lines.Append("The game has quit."));
    }

    private static string Shows(GameObject gameObject)
    {
        var name = gameObject.name;
        var tilemap = gameObject.GetComponent<Tilemap>();
        // The checks run in a fixed order, so an object with both a Button and a Text shows only
        // as a button.
        if (gameObject.GetComponent<Button>() is Button button)
            return $"[{name}]" + (button.interactable ? "" : " (can't be pressed)");
        if (gameObject.GetComponent<Slider>() is Slider slider)
            return $"{name}: slider {slider.value:0.##}";
        if (gameObject.GetComponent<Text>() is Text text)
            return $"{name}: \"{text.text}\" {(text.enabled ? "shown" : "hidden")}";
        if (tilemap != null)
            return $"{name} at {gameObject.transform.position}, {tilemap.GetTilesBlock(tilemap.cellBounds).Count(t => t != null)} tiles";
        return $"{name} at {gameObject.transform.position}";
    }
}
