using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The host's part: the prefabs and the two scenes as Unity would load them, with their inspector
// values, and the UI buttons' clicks.
public static class Scenes
{
    // The UI buttons of the scene last built, by name, and what their click calls.
    public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();

    static readonly Vector3[] path = { new(-20, 0, 0), new(-10, 0, 0), new(-10, 0, 10), new(10, 0, 10), new(10, 0, 0), new(20, 0, 0) };
    static GameObject enemy, lightTower, laserTower;

    public static void Register()
    {
        Engine.RegisterLayer("Enemy");
        enemy = Engine.Prefab("Enemy");
        Engine.SetLayer(enemy, "Enemy");
        Engine.Add<Collider>(enemy);
        Slider slider = Engine.Add<Slider>(Engine.Create("HealthBar", enemy.transform, Vector3.up));
        Set(Engine.Add<Enemy>(enemy), ("maxHealth", 50), ("minHealth", 0), ("health", 50), ("enemySpeed", 4f), ("slider", slider));
        lightTower = Tower<LightTower>("LightTower", "_shootAudio", ("_damage", 10), ("_fireRate", 0.5f), ("_towerRange", 8f), ("_amountOfGoldToAdd", 1));
        laserTower = Tower<LaserTower>("LaserTower", "_towerAudio", ("_damage", 2), ("_fireRate", 0.1f), ("_towerRange", 10f), ("goldAmountToAdd", 1));
        Engine.Set(laserTower.transform.GetComponent<LaserTower>(), "_towerTransform", laserTower.transform);
        Engine.RegisterScene("MainMenu", MainMenuScene);
        Engine.RegisterScene("MainScene", MainScene);
    }

    // A tower prefab: a turret that turns, with the muzzle in front of it.
    static GameObject Tower<T>(string name, string audioField, params (string, object)[] stats) where T : MonoBehaviour, new()
    {
        GameObject tower = Engine.Prefab(name);
        Engine.Add<LineRenderer>(tower);
        Transform turret = Engine.Create("Turret", tower.transform, Vector3.up).transform;
        Transform muzzle = Engine.Create("Muzzle", turret, new Vector3(0, 0, 1)).transform;
        Set(Set(Engine.Add<T>(tower), stats), ("_spawnPos", muzzle), ("_rotateTransform", turret), (audioField, Engine.Add<AudioSource>(tower)));
        return tower;
    }

    static void MainMenuScene()
    {
        Buttons.Clear();
        Engine.Add<Camera>(Engine.Create("Main Camera", null, new Vector3(0, 15, -30)));
        MainMenu menu = Set(Engine.Add<MainMenu>(Engine.Create("MainMenu")),
            ("enemyPrefabs", new[] { enemy }), ("rotateSpeed", 10f), ("enemyHolderTransform", Path()));
        Button("StartButton", menu.StartButton);
        Button("ExitButton", menu.ExitButton);
    }

    static void MainScene()
    {
        Buttons.Clear();
        GameObject camera = Engine.Create("Main Camera", null, new Vector3(0, 20, -10));
        Engine.Add<Camera>(camera);
        Set(Engine.Add<CameraMovement>(camera), ("cameraSpeed", 10f));
        GameObject manager = Engine.Create("GameManager");
        Set(Engine.Add<GameManager>(manager), ("gold", 100), ("health", 500));
        Engine.Add<Highscore>(manager);
        Set(Engine.Add<WaveSpawnManager>(Engine.Create("WaveSpawnManager")), ("enemyPrefabs", new[] { enemy }), ("enemiesPerWave", 0),
            ("waveGoldAmount", 50), ("spawnTimeBetweenEnemies", 1f), ("delayBeforeNextWave", 2f), ("enemyHolderTransform", Path()));
        for (int i = 0; i < 3; i++)
        {
            GameObject node = Engine.Create("Node" + (i + 1), null, new Vector3(-5 + 5 * i, 0, 5));
            Engine.Add<Renderer>(node);
            Set(Engine.Add<Node>(node), ("defaultColor", new Color(1, 1, 1)), ("selectedNodeColor", new Color(0, 1, 0)));
        }
        Transform ui = Engine.Create("UIManager").transform;
        Set(Engine.Add<UIManager>(ui.gameObject), ("goldText", Text("GoldText", ui)), ("healthText", Text("HealthText", ui)),
            ("waveText", Text("WaveText", ui, "Wave: 0")), ("enemiesAliveCountText", Text("EnemiesAliveText", ui)));
        ShopManager shop = Set(Engine.Add<ShopManager>(Engine.Create("ShopManager")),
            ("lightTower", 50), ("laserTower", 150), ("towers", new[] { lightTower, laserTower }));
        GameObject panel = Engine.Create("TowerShopPanel");
        Engine.Add<Animator>(panel);
        Engine.Add<TowerShopUI>(panel);
        Button("LightTowerButton", shop.BuyLightTower, panel.transform);
        Button("LaserTowerButton", shop.BuyLaserTower, panel.transform);
        GameObject banner = Engine.Create("NextWaveBanner");
        NextWaveScript next = Engine.Add<NextWaveScript>(banner);
        Set(next, ("animator", Engine.Add<Animator>(banner)), ("displayTime", 2f), ("startWaveButton", Button("StartWaveButton", next.StartFirstWave)));
    }

    // The waypoints, which Enemy finds by the name WaveTargetPoints, and the holder for spawned enemies.
    static Transform Path()
    {
        Transform points = Engine.Create("WaveTargetPoints").transform;
        for (int i = 0; i < path.Length; i++) Engine.Create("Point" + (i + 1), points, path[i]);
        return Engine.Create("EnemyHolder").transform;
    }

    static GameObject Button(string name, Action click, Transform parent = null)
    {
        Buttons[name] = click;
        return Engine.Create(name, parent);
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI t = Engine.Add<TextMeshProUGUI>(Engine.Create(name, parent));
        t.text = text;
        return t;
    }

    static T Set<T>(T target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields) Engine.Set(target, field, value);
        return target;
    }
}
