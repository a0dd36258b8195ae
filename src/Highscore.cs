using UnityEngine;

public class Highscore : MonoBehaviour
{
    [SerializeField] private int newHighscore;

    private void Awake()
    {
        // The static event keeps this handler after a scene reload unless it is removed.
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
        // Written only on application quit, so a crash loses any best reached in this run.
        PlayerPrefs.SetInt("Highscore", newHighscore);
    }

    void OnApplicationQuit()
    {
        SetHighscore();
    }
}
