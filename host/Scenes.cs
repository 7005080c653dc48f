// The engine's part that the editor's project holds: the build's scene list, Resources, and each
// scene's objects with the scripts' serialized fields set as the editor would set them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.LowLevel;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The list order sets the build indices: MainMenu is 0, Loading 1, SelectLevel 2, Level1 to
    /// Level7 are 3 to 9, and Win is 10. All seven levels are built by the same Level method.
    /// </summary>
    public static void Boot(string prefsFile)
    {
        var levels = Enumerable.Range(1, 7).Select(i => ($"Assets/Scenes/Level{i}.unity", (Action)Level));
        // The assembly that holds Main is the one scanned for BeforeSceneLoad methods. Each
        // builder runs inside PlayerLoop's quiet build, so no Awake runs until every field set
        // here is in place.
        PlayerLoop.Boot(typeof(Main).Assembly, prefsFile, MakeResources, new[]
        {
            ("Assets/Scenes/MainMenu.unity", (Action)MainMenu),
            ("Assets/Scenes/Loading.unity", Loading),
            ("Assets/Scenes/SelectLevel.unity", SelectLevel),
        }.Concat(levels).Append(("Assets/Scenes/Win.unity", Win)).ToArray());
    }

    /// <summary>
    /// The field is looked up by name on the component's runtime type. It must be declared there,
    /// or be public in a base type, because otherwise GetField gives null and SetValue throws.
    /// Returning the component lets calls chain.
    /// </summary>
    private static T Set<T>(this T component, string field, object value) where T : Component
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    private static GameObject At(this GameObject gameObject, float x, float y)
    {
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    private static Button Button(string name) => new GameObject(name).AddComponent<Button>();

    private static void MakeResources()
    {
        var main = new GameObject("Main");
        main.AddComponent<GameManager>().Set("respawnTime", 1f);
        main.AddComponent<ResetManager>();
        var sound = main.AddComponent<SoundManager>();
        // Sets the fields forestBGM, iceBGM, lavaBGM, menusBGM and winBGM, each to a clip of that
        // name.
        foreach (var clip in new[] { "forest", "ice", "lava", "menus", "win" })
            sound.Set(clip + "BGM", new AudioClip { name = clip });
        // Add takes both objects out of the scene list, so they stay as prefabs across scene loads
        // and are reached only through Resources.
        Resources.Add("Main", main);
        Resources.Add("Meteor", new GameObject("Meteor"));
    }

    // An options panel, hidden at start, holding Options and its volume slider.
    private static GameObject Volume()
    {
        var panel = new GameObject("Volume");
        panel.AddComponent<Options>().Set("volumeSlider", panel.AddComponent<Slider>());
        // An inactive object's components are not woken when the scene opens, so Options gets
        // Awake only when the panel is first shown.
        panel.SetActive(false);
        return panel;
    }

    private static void MainMenu()
    {
        var menu = new GameObject("Main Menu").AddComponent<MainMenu>().Set("playBtn", Button("Play")).Set("levelSelectBtn", Button("Select Level"));
        var options = Button("Options");
        menu.Set("optionsBtn", options).Set("exitBtn", Button("Exit"));
        var panel = Volume();
        // The editor's own onClick wiring: Options shows and hides the panel.
        options.onClick.AddListener(() => panel.SetActive(!panel.activeSelf));
    }

    private static void Loading()
    {
        new GameObject("Loading").AddComponent<SceneLoaderCallback>();
        var bar = new GameObject("Progress");
        // The slider sits on the same object as the LoadingProgressBar that is given it.
        bar.AddComponent<LoadingProgressBar>().Set("loadingBar", bar.AddComponent<Slider>());
    }

    private static void SelectLevel()
    {
        // Seven buttons named "Level 1" to "Level 7", in the order the array gives LevelSelector.
        var levels = Enumerable.Range(1, 7).Select(i => Button("Level " + i)).ToArray();
        new GameObject("Level Selector").AddComponent<LevelSelector>().Set("levelButtons", levels).Set("resetProgressBtn", Button("Reset")).Set("backBtn", Button("Back"));
    }

    private static void Level()
    {
        var player = new GameObject("Player") { tag = "Player" }.At(1.5f, 1.5f);
        player.AddComponent<Player>();
        player.AddComponent<BoxCollider2D>();

        var floor = new GameObject("Floor");
        var tiles = floor.AddComponent<Tilemap>();
        var tile = new TileBase();
        // Thirty tiles on row -1, covering x from 0 to 29, with their tops at y 0.
        for (int x = 0; x < 30; x++)
            tiles.SetTile(new Vector3Int(x, -1, 0), tile);
        floor.AddComponent<TrapTiles>();

        new GameObject("Goal").At(29.5f, 5).AddComponent<EndLevel>();
        new GameObject("Platform").At(15, 2).AddComponent<MovableObject>().Set("moveSpeed", 2f).Set("distance", 4f);
        var spawner = new GameObject("Spawner").At(15, 12);
        // The pool lives on the spawner's own object. Meteor is found because MakeResources runs
        // at boot, before any scene is built.
        spawner.AddComponent<Spawner>().Set("timeToSpawn", 2f).Set("objectPool", spawner.AddComponent<ObjectPool>())
            .Set("prefabs", new[] { (GameObject)Resources.Load("Meteor") });

        // Each level gets its own hidden options panel for the pause menu.
        new GameObject("Pause Menu").AddComponent<PauseGameMenu>().Set("pauseButton", Button("Pause")).Set("PlayButton", Button("Resume"))
            .Set("backBtn", Button("Back")).Set("quitBtn", Button("Quit")).Set("optionsMenu", Volume());
    }

    private static void Win()
    {
        var text = new GameObject("Win Text").AddComponent<Text>();
        text.text = "You won!";
        new GameObject("Pop Up").AddComponent<PopUp>().Set("backBtn", Button("Back")).Set("quitBtn", Button("Quit"))
            .Set("winText", text).Set("panel", new GameObject("Panel"));
    }
}
