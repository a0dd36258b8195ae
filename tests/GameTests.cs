/*
 * xUnit tests that load the MainMenu and MainScene scenes, drive them with Player.Do commands
 * (click, press, axis, key, wait, quit), Engine.Frame and Engine.Run, then check positions,
 * colours, texts, animator flags, gold, health, wave counts and the saved highscore. The static
 * constructor sets up Engine and the scenes once, and each test begins with Load to start from a
 * known scene. Tests share static state such as GameManager.selectedNode,
 * WaveSpawnManager.waveCount and Engine.Quitted, and parallel runs are turned off for the
 * assembly.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, through the example's scenes, prefabs and buttons; then the error paths.
public class GameTests
{
    static GameTests()
    {
        // Path.GetTempFileName creates a new, empty, uniquely named file on each test run.
        Engine.PrefsFile = Path.GetTempFileName();
        Scenes.Register();
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // One frame after the load, so each test starts from the scene as it stands after its
        // first frame.
        Engine.Frame();
    }

    static T Find<T>(string name) => GameObject.Find(name).transform.GetComponent<T>();
    static string Text(string name) => Find<TextMeshProUGUI>(name).text;
    static Color Colour(string node) => Find<Renderer>(node).material.color;
    /// <summary>
    /// Queried anew on each read, so it sees enemies spawned or destroyed since the last frame.
    /// </summary>
    static Enemy[] Enemies => UnityEngine.Object.FindObjectsOfType<Enemy>();

    // Runs frames until the condition holds, at most the given game time; returns the time it took.
    static float RunUntil(Func<bool> done, float seconds)
    {
        int frames = 0;
        // The condition is checked before each frame, so one already true costs no frame and
        // returns 0; with a delta time of 0.02, a limit of 30 seconds allows at most 1500 frames
        // before the assertion below fails.
        for (; frames < seconds / Time.deltaTime && !done(); frames++) Engine.Frame();
        Assert.True(done());
        return frames * Time.deltaTime;
    }

    static void Buy(string node, string button)
    {
        // The node is clicked first because the shop buttons buy for the selected node.
        Player.Do("click " + node);
        Player.Do("press " + button);
    }

    [Fact]
    public void MainMenu_CameraCirclesTheOrigin_AndEnemiesSpawn()
    {
        Load("MainMenu");
        Vector3 before = Camera.main.transform.position;
        Engine.Run(2);
        Vector3 after = Camera.main.transform.position;
        Assert.NotEqual(before, after);
        // The distance from the vertical axis through the origin stays equal to three places while
        // the position changes, so the camera moves on a circle around it.
        Assert.Equal(MathF.Sqrt(before.x * before.x + before.z * before.z), MathF.Sqrt(after.x * after.x + after.z * after.z), 3);
        Assert.True(Find<Transform>("EnemyHolder").GetComponentsInChildren<Enemy>().Length >= 2);
    }

    [Fact]
    public void StartButton_LoadsMainScene_AndExitButton_Quits()
    {
        Load("MainMenu");
        // Reset first: the flag is static and an earlier test may have left it set.
        Engine.Quitted = false;
        Player.Do("press ExitButton");
        Assert.True(Engine.Quitted);
        Player.Do("press StartButton");
        Assert.Equal("MainScene", Engine.Scene);
    }

    [Fact]
    public void HorizontalAxis_MovesTheCameraAlongXOnly()
    {
        Load("MainScene");
        Vector3 before = Camera.main.transform.position;
        Player.Do("axis Horizontal 1");
        Player.Do("wait 1");
        Player.Do("axis Horizontal 0");
        Vector3 after = Camera.main.transform.position;
        // More than 5 units for one second on the axis; y and z must match exactly, so any drift
        // off x fails.
        Assert.True(after.x > before.x + 5);
        Assert.Equal(before.y, after.y);
        Assert.Equal(before.z, after.z);
    }

    [Fact]
    public void ClickingANode_SelectsIt_AndTheOtherGoesBackToDefault()
    {
        Load("MainScene");
        Player.Do("click Node1");
        // Assert.Equal goes through Color.Equals, which compares exactly: green for the selected
        // node, white for the default.
        Assert.Equal(new Color(0, 1, 0), Colour("Node1"));
        Player.Do("click Node2");
        Assert.Equal(new Color(0, 1, 0), Colour("Node2"));
        Assert.Equal(new Color(1, 1, 1), Colour("Node1"));
        Assert.True(GameManager.selectedNode == Find<Node>("Node2"));
    }

    [Fact]
    public void BuyingTowers_PlacesThemOnTheSelectedNode_AndTakesThePrice()
    {
        Load("MainScene");
        Buy("Node1", "LightTowerButton");
        // Gold starts at 100 and the light tower costs 50, leaving 50; the laser tower then takes
        // 150 of the 200 set here.
        Assert.Equal("50", Text("GoldText"));
        GameManager.Instance.Gold = 200;
        Buy("Node2", "LaserTowerButton");
        Assert.Equal(50, GameManager.Instance.Gold);
        Assert.Equal(new Vector3(-5, 0, 5), Find<Transform>("Node1").GetComponentsInChildren<LightTower>().Single().transform.position);
        Assert.Single(Find<Transform>("Node2").GetComponentsInChildren<LaserTower>());
    }

    [Fact]
    public void Tab_OpensAndClosesTheShopPanel()
    {
        Load("MainScene");
        Player.Do("key Tab");
        // Each Tab press flips the panel animator's IsOpen flag.
        Assert.True(Find<Animator>("TowerShopPanel").GetBool("IsOpen"));
        Player.Do("key Tab");
        Assert.False(Find<Animator>("TowerShopPanel").GetBool("IsOpen"));
    }

    [Fact]
    public void StartWaveButton_StartsWaveOne_OpensTheBanner_AndIsRemoved()
    {
        Load("MainScene");
        Player.Do("press StartWaveButton");
        Assert.Equal(1, WaveSpawnManager.waveCount);
        Assert.Equal("Wave: 1", Text("WaveText"));
        Assert.True(Find<Animator>("NextWaveBanner").GetBool("IsOpen"));
        // The button is still there 0.1 s after the press and gone by 0.2 s, so its removal is
        // delayed.
        Engine.Run(0.1f);
        Assert.NotNull(GameObject.Find("StartWaveButton"));
        Engine.Run(0.1f);
        Assert.Null(GameObject.Find("StartWaveButton"));
        // About 2.1 s after the press the banner closes again.
        Engine.Run(1.9f);
        Assert.False(Find<Animator>("NextWaveBanner").GetBool("IsOpen"));
    }

    [Fact]
    public void NextWave_StartsWhenAllAreGone_PaysGold_AndGrows()
    {
        Load("MainScene");
        Player.Do("press StartWaveButton");
        int first = WaveSpawnManager.enemiesAliveCount;
        RunUntil(() => WaveSpawnManager.waveCount == 2, 40);
        Assert.Empty(Enemies);
        // Gold rises from 100 to 150 without any tower bought.
        Assert.Equal(150, GameManager.Instance.Gold);
        Assert.InRange(WaveSpawnManager.enemiesAliveCount - first, 1, 3);
    }

    [Fact]
    public void EnemyReachingTheEnd_CostsItsHealth_AndTheHudFollows()
    {
        Load("MainScene");
        Player.Do("press StartWaveButton");
        int alive = WaveSpawnManager.enemiesAliveCount;
        // The path from the first waypoint is 60 long, at a speed of 4.
        Assert.InRange(RunUntil(() => GameManager.Instance.Health < 500, 30), 15f, 15.2f);
        // The 0.2 s above the 15 s path allows for whole frames; health falls from 500 by the
        // enemy's 50 to 450, and one enemy fewer is alive.
        Assert.Equal("450", Text("HealthText"));
        Assert.Equal("Enemies Alive: " + (alive - 1), Text("EnemiesAliveText"));
    }

    [Fact]
    public void LightTower_HitsAnEnemy_ForDamageAndGold_WithABeam()
    {
        Load("MainScene");
        Buy("Node2", "LightTowerButton");
        Player.Do("press StartWaveButton");
        RunUntil(() => Enemies.Any(e => e.Health < 50), 20);
        Enemy hit = Enemies.Single(e => e.Health < 50);
        // One hit of 10 takes 50 health to 40, the enemy's slider shows the same, and the hit pays
        // 1 gold on top of the 50 left.
        Assert.Equal(40, hit.Health);
        Assert.Equal(40, hit.transform.GetComponentsInChildren<Slider>().Single().value);
        Assert.Equal("51", Text("GoldText"));
        Vector3 beamEnd = Engine.Line(Find<Transform>("Node2").GetComponentsInChildren<LineRenderer>().Single())[1];
        Assert.Equal(0.5f, Vector3.Distance(beamEnd, hit.transform.position), 3);
        // No second hit by 0.4 s, one by 0.6 s: the next shot comes between the two.
        Engine.Run(0.4f);
        Assert.Equal(40, hit.Health);
        Engine.Run(0.2f);
        Assert.Equal(30, hit.Health);
    }

    [Fact]
    public void LaserTower_BeamsToTheEnemyInRange_AndHidesOtherwise()
    {
        Load("MainScene");
        // Exactly the laser tower's price, leaving no gold.
        GameManager.Instance.Gold = 150;
        Buy("Node2", "LaserTowerButton");
        LineRenderer beam = Find<Transform>("Node2").GetComponentsInChildren<LineRenderer>().Single();
        // With no target the beam's far end sits at (500, 500, 500); the wait below ends when it
        // moves.
        Assert.Equal(new Vector3(500, 500, 500), Engine.Line(beam)[1]);
        Player.Do("press StartWaveButton");
        RunUntil(() => Engine.Line(beam)[1] != new Vector3(500, 500, 500), 20);
        Assert.Contains(Enemies, e => Math.Abs(Vector3.Distance(Engine.Line(beam)[1], e.transform.position) - 0.5f) < 1e-3);
    }

    [Fact]
    public void UndefendedWaves_EndTheGame_InTheMainMenu()
    {
        Load("MainScene");
        Player.Do("press StartWaveButton");
        // With no towers, the game must end in MainMenu within 300 s of game time, after more than
        // one wave.
        RunUntil(() => Engine.Scene == "MainMenu", 300);
        Assert.True(WaveSpawnManager.waveCount > 1);
    }

    [Fact]
    public void Highscore_KeepsTheBestWave_OnQuitAndOnGameOver()
    {
        // Cases are (saved highscore, value expected, end by health rather than quit): wave 1
        // beats a saved 0 and is stored as 1, while a saved 5 is kept.
        foreach (var (saved, kept, gameOver) in new[] { (0, 1, false), (5, 5, false), (0, 1, true) })
        {
            Load("MainMenu");
            PlayerPrefs.SetInt("Highscore", saved);
            Load("MainScene");
            Player.Do("press StartWaveButton");
            if (gameOver) GameManager.Instance.Health = 0;
            else Player.Do("quit");
            // One frame for the quit or the zero health to take effect before the value is read.
            Engine.Frame();
            Assert.Equal(kept, PlayerPrefs.GetInt("Highscore", -1));
        }
        // The last case is a game over, which leaves the game in MainMenu.
        Assert.Equal("MainMenu", Engine.Scene);
    }

    [Fact]
    public void TowerUpgrades_AddDamageAndRange_AndReplaceFireRate()
    {
        var tower = new Tower { damage = 10, towerRange = 8, fireRate = 0.5f };
        tower.UpgradeDamage(5);
        tower.UpgradeRange(2);
        tower.UpgradeFireRate(0.2f);
        // 10 + 5 gives 15 damage and 8 + 2 gives 10 range, while the fire rate becomes 0.2, not
        // 0.7.
        Assert.Equal((15, 10f, 0.2f), (tower.damage, tower.towerRange, tower.fireRate));
    }

    [Fact]
    public void Shop_RefusesWithoutGold_WithoutNode_AndOnATakenNode()
    {
        var log = new StringWriter();
        // Console output is captured so the shop's refusal messages can be counted.
        Console.SetOut(log);
        Load("MainScene");
        Player.Do("press LightTowerButton");
        Assert.Contains("No node Selected", log.ToString());
        GameManager.Instance.Gold = 40;
        Buy("Node1", "LaserTowerButton");
        Player.Do("press LightTowerButton");
        // With 40 gold both the laser and the 50-gold light tower are refused, so the message
        // appears twice.
        Assert.Equal(2, log.ToString().Split("Not enough gold").Length - 1);
        GameManager.Instance.Gold = 100;
        Player.Do("press LightTowerButton");
        Player.Do("press LightTowerButton");
        Assert.Contains("Tower is already placed on that node", log.ToString());
        // The second press on the now taken Node1 is refused: gold stays 50 and Node1 holds one
        // light tower.
        Assert.Equal(50, GameManager.Instance.Gold);
        Assert.Single(Find<Transform>("Node1").GetComponentsInChildren<LightTower>());
        Player.Do("click Node2");
        Player.Do("click Node1");
        // Clicking Node1, which has a tower, leaves Node2 selected.
        Assert.True(GameManager.selectedNode == Find<Node>("Node2"));
    }

    [Fact]
    public void EnemyAtMinHealth_IsDestroyed_AndCountedOnce()
    {
        Load("MainScene");
        Player.Do("press StartWaveButton");
        Engine.Run(0.1f);
        Enemy enemy = Enemies.First();
        int alive = WaveSpawnManager.enemiesAliveCount;
        enemy.Health = 0;
        enemy.Health = -10;
        Engine.Frame();
        // Unity's == on a destroyed object gives true against null.
        Assert.True(enemy == null);
        // Down by one, not two, despite two lethal values in the same frame.
        Assert.Equal(alive - 1, WaveSpawnManager.enemiesAliveCount);
        // A kill in the frame before the enemy reaches the last waypoint counts once too.
        RunUntil(() => Enemies.Any(), 2);
        enemy = Enemies.First();
        // GetComponentsInChildren lists the parent's own transform first, then its children in
        // hierarchy order, so Last() is taken as the end of the path.
        Vector3 end = Find<Transform>("WaveTargetPoints").GetComponentsInChildren<Transform>().Last().position;
        // Above 0 and below 0.1: near the end but not on it, so the kill lands in the frame before
        // arrival.
        RunUntil(() => Vector3.Distance(enemy.transform.position, end) is > 0 and < 0.1f, 20);
        alive = WaveSpawnManager.enemiesAliveCount;
        enemy.Health = 0;
        Engine.Frame();
        Assert.Equal(alive - 1, WaveSpawnManager.enemiesAliveCount);
    }
}
