using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flow: NotStarted waits for the button, StartWave sets up a wave, SpawnEnemies starts spawning,
/// and EndWave waits for the field to clear.
/// </summary>
public enum GameState { NotStarted, StartWave, SpawnEnemies, EndWave }

public class WaveSpawnManager : MonoBehaviour
{
    [SerializeField] GameObject[] enemyPrefabs;
    /// <summary>
    /// Static so other scripts can read it and Highscore can compare against it without a
    /// reference.
    /// </summary>
    public static int waveCount; // Make this static,
    /// <summary>
    /// Set to the wave size when a wave starts and lowered by each enemy that dies or reaches the
    /// end.
    /// </summary>
    public static int enemiesAliveCount; // Make static in order to have the count here, and not make another and count / update it in the UIManager
    [SerializeField] int enemiesPerWave;
    [SerializeField] int waveGoldAmount;
    [SerializeField] float spawnTimeBetweenEnemies;
    [SerializeField] float delayBeforeNextWave;
    [SerializeField] Transform enemyHolderTransform;
    [SerializeField] Enemy[] enemiesAlive;
    /// <summary>
    /// Static so ChangeGameState can be called without an instance. It persists across reloads
    /// until Start resets it.
    /// </summary>
    static GameState currentState;

    // Custom Action
    public static event System.Action WaveChanged;

    
    private void Start()
    {
        // Statics survive scene reloads, so they are reset here for each new game.
        waveCount = 0;
        enemiesAliveCount = 0;

        ChangeGameState(GameState.NotStarted);
    }


    #region GameStateMachine
    private void Update()
    {
        // Found every frame so the end-of-wave check sees enemies that are still spawning or
        // alive.
        enemiesAlive = FindObjectsOfType<Enemy>(); // This will always find them if they are alive (in seen, they are still seen after death it seems).
        
        
        switch (currentState)
        {
            case GameState.NotStarted:
                break;
            case GameState.StartWave:
                // Gold is added before waveCount is increased, so wave n pays amount × (n − 1).
                // The first wave pays 0.
                AddWaveGold(waveGoldAmount);
                waveCount++;
                // Random.Range with ints excludes the maximum, so this adds 1 to 3. For example, 5
                // becomes 6, 7 or 8.
                enemiesPerWave = enemiesPerWave + Random.Range(1, 4); // With each wave increase the enemy amount per wave randomly with ranges from 1 to 3
                enemiesAliveCount = enemiesPerWave;
                Debug.Log("Wave: " + waveCount);
                // Raised after waveCount changes, so listeners read the new wave number.
                WaveChanged?.Invoke();
                ChangeGameState(GameState.SpawnEnemies);
                break;
            case GameState.SpawnEnemies:
                // Runs for exactly one frame before the state moves on, so only one spawn
                // coroutine starts per wave.
                StartCoroutine(SpawnEnemies(enemyPrefabs));
                ChangeGameState(GameState.EndWave);
                break; 
            case GameState.EndWave:
                // Both the object search and the counter must show no enemies before the next wave
                // starts.
                if (!AreEnemiesAlive(enemiesAlive) && enemiesAliveCount <= 0)
                {
                    ChangeGameState(GameState.StartWave);
                   
                }
                break;
        }
    }
    #endregion

    // Changes to public static void to use here in NextWaveScript.
    public static void ChangeGameState(GameState state)
    {
        currentState = state;
    }

    // Enemies living check. 
    bool AreEnemiesAlive(Enemy[] enemyArray)
    {
        // An empty array means no enemies remain, so this returns false and the wave can end.
        if(enemyArray.Length == 0) // If the enemyArray is of length 0, it means there are no more enemies to destroy, so we say it's negated by returning false, because we donlt want to call a new wave.
        {
            return false;
        }
        return true;
    }

    IEnumerator SpawnEnemies(GameObject[] enemyArray)
    {
        // Reads enemiesPerWave on each step, so a change during the wave alters how many spawn.
        for(int i = 0;  i < enemiesPerWave; i++) 
        {
            // Spawned off-map. Enemy.Start moves each one onto the first waypoint.
            Instantiate(enemyArray[Random.Range(0, enemyArray.Length)], new Vector3(200, 200, 200), Quaternion.identity, enemyHolderTransform); // position kinda random, and we assign the "EnemyHolder" object as the parent.
                                                                                                            // Then we drag and drop our entire gameObjectArray of enemies here.
            yield return new WaitForSeconds(spawnTimeBetweenEnemies);
        }
    }

    void AddWaveGold(int amount)
    {
        // Gold scales with the current wave number. With 10 gold and waveCount 3, the player gains
        // 30.
        GameManager.Instance.Gold = GameManager.Instance.Gold + amount * waveCount;
    }
}
