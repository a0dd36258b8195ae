/*
 * Keeps the HUD text in step with game values. Gold, health and wave labels are rewritten when
 * GameManager or WaveSpawnManager raises its static change event. The alive-enemy label is polled
 * every frame, because that count is a plain static field with no event. Handlers are removed in
 * OnDestroy because the static events outlive this object.
 */
using UnityEngine;
using TMPro;

public class UIManager : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI goldText;
    [SerializeField] TextMeshProUGUI healthText;
    [SerializeField] TextMeshProUGUI waveText;
    [SerializeField] TextMeshProUGUI enemiesAliveCountText;

    private void Start()
    {
        GameManager.GoldChanged += UpdateGold;
        GameManager.HealthChanged += UpdateHealth;
        WaveSpawnManager.WaveChanged += UpdateWaveCount;

        // Writes the current values once, since the events fire only on later changes. It needs
        // GameManager.Instance, which GameManager sets in Awake. The wave label keeps its scene
        // text until the first WaveChanged.
        UpdateValuesOnStart();
    }

    private void OnDestroy()
    {
        GameManager.GoldChanged -= UpdateGold;
        GameManager.HealthChanged -= UpdateHealth;
        WaveSpawnManager.WaveChanged -= UpdateWaveCount;
    }

    void UpdateValuesOnStart()
    {
        goldText.text = GameManager.Instance.Gold.ToString();
        healthText.text = GameManager.Instance.Health.ToString();
        enemiesAliveCountText.text = "Enemies Alive: " + WaveSpawnManager.enemiesAliveCount.ToString();
    }


    void UpdateGold()
    {
        goldText.text = GameManager.Instance.Gold.ToString();
    }

    void UpdateHealth()
    {
        healthText.text = GameManager.Instance.Health.ToString();
    }

    void UpdateWaveCount()
    {
        waveText.text = "Wave: " + WaveSpawnManager.waveCount.ToString();
    }

    void UpdateEnemiesAlive()
    {
        enemiesAliveCountText.text = "Enemies Alive: " + WaveSpawnManager.enemiesAliveCount.ToString();
    }

    private void Update()
    {
        UpdateEnemiesAlive();
    }


}
