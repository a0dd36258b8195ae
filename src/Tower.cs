using UnityEngine;

// Wanted to create a tower blueprint to add all the shared stuff between the towers, such as firerate, bullet prefab, spawnpos, towerRange etc.
// When shooting, the towers can shoot at different shooting patterns, like the lightTower can shoot in three lanes with a fork,
// while the laserTower shoots right in front, and the windTower shoots in a cone.
#region Tower (Old Class)
public class Tower
{

    // In my Tower class, I'm using a SPECIFIC constructor that initializes the transforms to the transforms of the towers created in the Tower class, instead of doing it inside a custom Start() method.


    // Fields

    public int damage;
    public float towerRange;
    public float fireRate;
    public float timeUntilNextShot;
    public int amountOfGoldToAdd;

    // Transforms
    public Transform spawnPos;
    public Transform rotateTransform;
    public Transform towerTransform;

    // Audio
    public AudioSource shootAudio;

    // Colliders
    Collider[] colliders;
    public RaycastHit hit;

    // Custom Action
    // (Could check main enemy script for more in depth with Game Manager gold addition)
    // https://www.geeksforgeeks.org/action-delegate-c-sharp/
    public event System.Action OnShoot;

    /// <summary>
    /// All four references are needed, since LookAtClosestTarget, Shoot and DrawTowerRange read
    /// them without null checks.
    /// </summary>
    public Tower(Transform _spawnPos, Transform _rotateTransform, Transform _towerTransform, AudioSource _shootAudio)
    {
        spawnPos = _spawnPos;
        rotateTransform = _rotateTransform;
        towerTransform = _towerTransform;
        shootAudio = _shootAudio;
        
    }

    /// <summary>
    /// Leaves every reference null, so this instance cannot look, shoot or draw until the fields
    /// are set.
    /// </summary>
    public Tower()
    {
    }

    // Making sure towers look at the target, and only rotating around the y axis by freezing constraints in Inspector for the turret in question.
    public bool LookAtClosestTarget()
    {
        // Only colliders on the "Enemy" layer count. The sphere is centred on towerTransform with
        // radius towerRange.
        colliders = Physics.OverlapSphere(towerTransform.position, towerRange, LayerMask.GetMask("Enemy")); // This will get all colliders from enemy layer mask, and set them in range of tower.

        if (colliders.Length != 0) // Only if there are colliders, should it look at the closest target.
        {
            // Starting at Infinity means the first collider always becomes the candidate, so
            // closestTarget is never null after the loop.
            float closest = Mathf.Infinity;
            Transform closestTarget = null;

            foreach (Collider target in colliders)
            {
                var distance = Vector3.Distance(target.transform.position, towerTransform.position);

                // Strict less-than keeps the first of several equally distant enemies.
                if (distance < closest) // If the distance between the target collider and the tower position is smaller than the closest elemenent that the colliders have (down to 0 pretty much)
                {
                    closest = distance;
                    closestTarget = target.transform; // Set the closest target to the above collider get that distance.
                }
            }

            // Rotation is only limited to the Y axis if the turret has constraints set in the
            // inspector. LookAt itself turns freely.
            rotateTransform.LookAt(closestTarget.position, Vector3.up); // Have the turret look at the closest target
            
            return true;
        }
        return false;
    }

    public void Shoot()
    {
        // The cooldown only counts down while a target is in range, so time spent idle does not
        // bank a ready shot.
        if (LookAtClosestTarget()) 
        {
            // With timeUntilNextShot starting at 0, the first shot fires on the first frame a
            // target is in range. After that, shots come every fireRate seconds.
            timeUntilNextShot -= Time.deltaTime;
            if (timeUntilNextShot <= 0)
            {
                // Audio plays on every shot attempt, even when the raycast then misses.
                shootAudio.Play();

                // The ray goes straight along the muzzle's forward axis, so it hits only if the
                // turret is aimed at an enemy-layer collider.
                Physics.Raycast(spawnPos.position, spawnPos.forward, out hit, Mathf.Infinity, LayerMask.GetMask("Enemy"));


                if (hit.collider != null)
                {
                    // Assumes every enemy-layer collider has an Enemy component. The Health setter
                    // may destroy the enemy on this line.
                    hit.collider.GetComponent<Enemy>().Health = hit.collider.GetComponent<Enemy>().Health - damage;
                    // Gold is paid per hit, not per kill.
                    AddGoldOnHit(amountOfGoldToAdd);
                }

                // I never unsubscribed to the event through the OnDisable momvform the Light Tower Class.
                // Keep in mind when using Actions (so far I only know GeeksForGeeks material about them",
                // That you need to unsubscribe from the event in some way or another.
                // Oftentimes you do this so the object with the event won't be null if you switch to another scene, or then won't have the event subscribed to destroyed objects,
                // such as waves spawning, etc.

                OnShoot?.Invoke();
                // The remainder below zero is dropped, so the real interval is slightly longer
                // than fireRate.
                timeUntilNextShot = fireRate;
            }
        }

    }

    public void UpgradeDamage(int _damage)
    {
        #region UpgradeSystem
        // Adds to the current damage. A negative value lowers it.
        damage = damage + _damage;
        #endregion
    }

    public void UpgradeRange(float _range)
    {
        #region UpgradeSystem
        towerRange = towerRange + _range;
        #endregion
    }

    public void UpgradeFireRate(float _fireRate)
    {
        #region UpgradeSystem
        // Replaces the interval instead of adding to it. A smaller value means faster shooting.
        fireRate = _fireRate;
        #endregion
    }

    void AddGoldOnHit(int amount)
    {
        GameManager.Instance.Gold = GameManager.Instance.Gold + amount;
    }

    #region Debugging / Gizmos
    public void DrawTowerRange()
    {
        // Must be called from OnDrawGizmos or a similar callback for Gizmos to draw.
        Gizmos.DrawWireSphere(towerTransform.position, towerRange);
    }
    #endregion
}
#endregion
