using UnityEngine;

public class Highscore : MonoBehaviour
{
    [SerializeField] private int newHighscore;

    private void Awake()
    {
        // The static event outlives this object, so OnDestroy removes the handler again.
        WaveSpawnManager.WaveChanged += ChangeHighScore;

        // If no saved value exists, the stored best starts at 0.
        newHighscore = PlayerPrefs.GetInt("Highscore", 0);
    }

    void ChangeHighScore()
    {
        // Only a higher wave replaces the best, so the saved value never goes down.
        if(newHighscore < WaveSpawnManager.waveCount)
        {
            newHighscore = WaveSpawnManager.waveCount; // If we changed back to public or serializefield, we could do in the inspector
        }
    }

    void SetHighscore()
    {
        // Written on application quit and when the scene is left, so a crash loses any best
        // reached in this run.
        PlayerPrefs.SetInt("Highscore", newHighscore);
    }

    void OnApplicationQuit()
    {
        SetHighscore();
    }

    void OnDestroy()
    {
        WaveSpawnManager.WaveChanged -= ChangeHighScore;
        SetHighscore();
    }
}
