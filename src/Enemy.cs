using UnityEngine;
using UnityEngine.UI;

//Put the script on the enemy prefab so other enemies are not all together
public class Enemy : MonoBehaviour
{
    /// <summary>
    /// The enemy dies when health falls to minHealth or below, and the slider spans minHealth to
    /// maxHealth.
    /// </summary>
    [Header("Enemy Stats")]
    [SerializeField] private int maxHealth;
    [Header("Enemy Stats")]
    [SerializeField] private int minHealth;
    [SerializeField] private int health;
    [SerializeField] private float enemySpeed;
    [SerializeField] private Slider slider;
    [Header("Enemy Movement Stuff")]
    private Transform pointHolder;
    private Transform[] points;
    private Vector3 targetPos;
    private int i;
    private float lerpSpeed = 0.3f;
    private bool dead;



    // Custom property with Action from GeeksForGeeks added to it's backing field (health) through get and set.
    public int Health
    {
        // Setting Health raises HealthChanged and then checks for death, so every hit both updates
        // the bar and may destroy the enemy.
        get
        {
            return health;
        }
        set
        {
            health = value;
            HealthChanged?.Invoke();
            KillEnemy();
        }
    }

    // Custom Action
    public event System.Action HealthChanged;
    private void Awake()
    {
        #region (MY CODE) Subscribing the Action to the method
        // Subscribed in Awake so the slider follows health changes from the first hit, even one
        // before Start.
        HealthChanged += SliderValues;
        #endregion
    }

    // Start is called before the first frame update
    void Start()
    {
        // Waypoints must be found before movement starts, since MoveEnemy reads points and
        // targetPos every frame.
        StartingValues();
        EnemyStartValues();
        SliderValues();
    }

    
    // Update is called once per frame
    void Update()
    {
        MoveEnemy();
    }

    void EnemyStartValues()
    {
        health = maxHealth;
    }

    void StartingValues()
    {
        pointHolder = GameObject.Find("WaveTargetPoints").transform;
        // GetComponentsInChildren includes the holder itself at index 0, so the real waypoints
        // start at index 1.
        points = pointHolder.GetComponentsInChildren<Transform>(); // I = 0 points
        // Starting at 1 skips the holder. With 7 entries, the enemy visits indices 1 to 6.
        i = 1;
        targetPos = points[i].position;
        // The enemy is placed straight on the first waypoint, away from its spawn position of
        // (200, 200, 200).
        transform.position = targetPos;
    }

    void SliderValues()
    {
        // Only check for slider changes when slider exists (is loaded), and when it's min or max value is different than the game will now update the health bar.
        if (slider != null && (slider.minValue != minHealth || slider.maxValue != maxHealth))
        {
            slider.minValue = minHealth;
            slider.maxValue = maxHealth;
        }

        // Runs even when slider is null, so every enemy prefab needs a slider assigned.
        slider.value = Health;
    }


    void MoveEnemy()
    {
        transform.position = Vector3.MoveTowards(transform.position, targetPos, enemySpeed * Time.deltaTime);

        // If enemy position is equal to its target position, and I does NOT equal points.Length (7), change targetPoint to the next Point, which is called points[i].position.
        // Post increment I by 1 so the next time the enemy reaches targetPos, they move to the next target point, which is +1 for sure as I is incremented by 1.

        if (transform.position == targetPos && i != points.Length)
        {
            
            // Post-increment targets points[i] and then advances i. Once i reaches points.Length,
            // no further index is read.
            targetPos = points[i++].position;
        }    
        // Comparing to the last element (point) in the array, if enemy position is equal to the LAST target position, destroy the enemy.
        // When i == points.Length (7), we want the enemy to move towards the LAST point (also the 7th point).
        // So we need to comapre the enemy position to the LAST point position, and once they are equal, destroy the enemy.
        // Hardcoded value of minus one as 7-1=6 which is the LAST point (array is [0,1,2,3,4,5,6]).
        // i != points.Length check is needed so the enemy can even get to the last point.
        else if (transform.position == points[points.Length-1].position)
        {
            // Reached only at the last waypoint after i has passed the end, because the first
            // branch takes priority while i is below points.Length.
            DestroyEnemy();
        }

    }

    void DestroyEnemy()
    {
        // A killed enemy was counted already, even when it reaches the end before its Destroy.
        if(GameManager.Instance != null && !dead)
        {
            WaveSpawnManager.enemiesAliveCount--;
            // The base loses the enemy's remaining health, so a half-damaged enemy costs half as
            // much.
            GameManager.Instance.Health = GameManager.Instance.Health - Health;
        }
        Destroy(this.gameObject);
    }

    void KillEnemy()
    {
        if (Health <= minHealth && !dead)
        {
            // Each kill lowers the shared alive count that the wave state machine waits on, once,
            // even when more hits land before the deferred Destroy.
            dead = true;
            WaveSpawnManager.enemiesAliveCount--;
            Destroy(gameObject);
        }
    }
}
