using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Holds gold, base health and the selected build node for the current scene.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the last GameManager to wake becomes Instance.
    /// </summary>
    public static GameManager Instance;

    [SerializeField] private int gold;
    [SerializeField] private int health;

    /// <summary>
    /// Static, so the selection survives for as long as the domain does, not just for one scene.
    /// </summary>
    public static Node selectedNode;

    // Custom property with Action from GeeksForGeeks added to it's backing field (gold and health) through get and set.
    public int Gold
    {
        get
        {
            return gold;
        }
        set
        {
            gold = value;
            GoldChanged?.Invoke();
        }
    }

    public int Health
    {
        get
        {
            return health;
        }
        set 
        { 
            health = value;
            HealthChanged?.Invoke();

            // Any drop to zero or below sends the game back to the main menu, right after
            // listeners have shown the new value.
            if(health <= 0)
            {
                SceneManager.LoadScene("MainMenu");
            }
        }
    }

    // Custom Action
    public static event System.Action GoldChanged;
    public static event System.Action HealthChanged;

    private void Awake()
    {
        Instance = this;
    }
}
