/*
 * Plays levels through the same host commands, moving the player with "move x y" and "respawn",
 * then checks saved progress, floor tiles, platform height, meteors, the object pool and
 * reloading. xUnit builds a new instance for each test, so the constructor gives every test a
 * fresh Program.Start. Play(3) opens Level1, whose goal is reached by standing at (29.5, 3).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.LowLevel;
using UnityEngine.Tilemaps;
using Xunit;
using static GameTests;

// The level's jobs, run through the host's commands as `dotnet run --project host` runs them.
public class LevelTests
{
    /// <summary>
    /// With the tilemap at the origin, a player at (2.5, 0.5) is in cell (2, 0) after flooring, and
    /// the tile beneath is (2, -1).
    /// </summary>
    private static readonly Vector3Int underFoot = new Vector3Int(2, -1, 0);

    public LevelTests()
    {
        Program.Start(null);
    }

    [Fact]
    public void PlayerUnderTheGoalSavesTheNextLevelAndOpensItThroughLoading()
    {
        Play(3);
        // Progress is saved as soon as the goal is reached (3 becomes 4), but the scene changes
        // only after a wait, through Loading.
        Run("move 29.5 3");
        Assert.Equal(4, PlayerPrefs.GetInt("reachedlevel", 0));
        Run("wait 1");
        Assert.Equal("Loading", Scene);
        Run("wait 5");
        Assert.Equal("Level2", Scene);
    }

    [Fact]
    public void ReplayingAnEarlierLevelKeepsProgressAndTheLastLevelOpensTheWinScene()
    {
        Play(3);
        // Clears Level1 and Level2 (reached 5), then replays Level1; winning it again must not
        // lower the saved 5.
        Run("move 29.5 3", "wait 6", "move 29.5 3", "wait 6", "click Back", "click Select Level", "click Level 1", "wait 5");
        Run("move 29.5 3", "wait 6");
        Assert.Equal("Level2", Scene);
        Assert.Equal(5, PlayerPrefs.GetInt("reachedlevel", 0));
        Run("click Back");
        Play(9);
        // From the last level, the Win scene opens after a single wait.
        Run("move 29.5 3", "wait 1");
        Assert.Equal("Win", Scene);
    }

    [Fact]
    public void PlayerElsewhereOrHiddenFromTheGoalWinsNothing()
    {
        Play(3);
        Run("move 20 3", "wait 10");
        // A collider at (29.5, 4) stands between the player's spot and the goal, so standing there
        // wins nothing.
        var wall = new GameObject("Wall");
        wall.transform.position = new Vector3(29.5f, 4, 0);
        wall.AddComponent<BoxCollider2D>();
        Run("move 29.5 3", "wait 10");
        Assert.Equal("Level1", Scene);
        Assert.Equal(3, PlayerPrefs.GetInt("reachedlevel", 0));
    }

    [Fact]
    public void StandingOnTheFloorRemovesOnlyTheTileUnderFoot()
    {
        Play(3);
        var floor = Find("Floor").GetComponent<Tilemap>();
        Run("wait 5");
        Assert.True(floor.HasTile(underFoot));
        Run("move 2.5 0.5");
        Assert.False(floor.HasTile(underFoot));
        Assert.True(floor.HasTile(new Vector3Int(1, -1, 0)) && floor.HasTile(new Vector3Int(3, -1, 0)));
    }

    [Fact]
    public void RespawnResetsTheTilesAfterRespawnTimeOfGameTimeWhereverTheFloorStandsAndALeftLevelDoesNotAnswer()
    {
        Play(3);
        var floor = Find("Floor").GetComponent<Tilemap>();
        // The 120 paused waits must not count: 50 running waits are too few to bring the tile back
        // and 60 are enough.
        Run("move 2.5 0.5", "move 5 5", "respawn", "click Pause", "wait 120", "click Resume", "wait 50");
        Assert.False(floor.HasTile(underFoot));
        Run("wait 10");
        Assert.True(floor.HasTile(underFoot));

        // A tilemap raised to (40, 3) at runtime, with TrapTiles added, works the same: (42.5,
        // 3.5) is local (2.5, 0.5).
        var raised = new GameObject("Raised").AddComponent<Tilemap>();
        raised.transform.position = new Vector3(40, 3, 0);
        raised.SetTile(underFoot, new TileBase());
        raised.gameObject.AddComponent<TrapTiles>();
        Run("move 42.5 3.5", "move 5 5", "respawn");
        Assert.False(raised.HasTile(underFoot));
        Run("wait 61");
        Assert.True(raised.HasTile(underFoot));

        Run("move 2.5 0.5", "click Back");
        // The floor of a level already left is not restored by a scene reset.
        ResetManager.ResetScene();
        Assert.False(floor.HasTile(underFoot));
    }

    [Fact]
    public void PlatformRisesByItsDistanceGlidesBackStartsOverAndStandsStillWhilePaused()
    {
        Play(3);
        var platform = Find("Platform").transform;
        // Samples the platform's height once per wait over 260 waits.
        var heights = Enumerable.Range(0, 260).Select(_ =>
        {
            Run("wait 1");
            return platform.position.y;
        }).ToList();
        int top = heights.IndexOf(heights.Max());
        // The platform starts at height 2, peaks near 6 after about 118 waits, returns to 2 in
        // about as many, then rises again.
        int back = heights.FindIndex(top, y => y == 2);
        Assert.InRange(heights[top], 5.95f, 6.05f);
        Assert.InRange(top, 115, 122);
        Assert.InRange(back - top, 115, 122);
        Assert.True(heights[back + 10] > 2.3f);

        Run("click Pause");
        var height = platform.position.y;
        Run("wait 30");
        Assert.Equal(height, platform.position.y);
    }

    [Fact]
    public void SpawnerTakesAMeteorEveryTimeToSpawnWithinItsBoundsButNoneWhilePaused()
    {
        Play(3);
        var meteors = () => PlayerLoop.objects.Where(g => g.name == "Meteor").ToList();
        // No meteor before 110 waits and one by 125; each appears at height 12 with x between 10
        // and 20.
        Run("wait 110");
        Assert.Empty(meteors());
        Run("wait 15");
        var meteor = Assert.Single(meteors()).transform.position;
        Assert.Equal(12, meteor.y);
        Assert.InRange(meteor.x, 10, 20);
        // Pausing for 300 waits spawns nothing; 120 running waits after resume bring the second.
        Run("click Pause", "wait 300");
        Assert.Single(meteors());
        Run("click Resume", "wait 120");
        Assert.Equal(2, meteors().Count);
    }

    [Fact]
    public void PoolHandsAReturnedObjectBackShown()
    {
        Play(3);
        var pool = Find("Spawner").GetComponent<ObjectPool>();
        var prefab = (GameObject)Resources.Load("Meteor");
        // The pooled object keeps the prefab's name, without a clone suffix.
        var meteor = pool.GetObject(prefab);
        Assert.Equal("Meteor", meteor.name);
        pool.ReturnGameObject(meteor);
        Assert.False(meteor.activeSelf);
        Assert.Same(meteor, pool.GetObject(prefab));
        Assert.True(meteor.activeSelf);
        // With nothing returned, the pool makes a new object.
        Assert.NotSame(meteor, pool.GetObject(prefab));
    }

    [Fact]
    public void ReloadLevelOpensTheActiveSceneAfresh()
    {
        // Build index 4 is Level2.
        Play(4);
        Assert.Equal(4, SceneLoader.GetCurrentlyLoadedScene());
        var player = Find("Player");
        Run("move 2.5 0.5");
        SceneLoader.ReloadLevel();
        Run("wait 1");
        Assert.Equal("Level2", Scene);
        // The old Player compares equal to null, and the new Floor has its tile back.
        Assert.True(player == null);
        Assert.True(Find("Floor").GetComponent<Tilemap>().HasTile(underFoot));
    }
}
