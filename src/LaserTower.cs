using UnityEngine;

public class LaserTower : MonoBehaviour
{
    Tower laserTower;
    [Header("Tower Stats")]
    [SerializeField] int _damage;
    [SerializeField] float _towerRange;
    [SerializeField] float _fireRate;
    [SerializeField] int goldAmountToAdd;
    [Header("Transforms")]
    [SerializeField] Transform _spawnPos;
    [SerializeField] Transform _rotateTransform;
    [SerializeField] Transform _towerTransform;
    [Header("Audio")]
    [SerializeField] AudioSource _towerAudio;
    LineRenderer lr;


    private void Start()
    {
        // The Tower needs its transforms and audio before it can look, shoot or draw range, so the
        // stats are copied straight after it is built.
        laserTower = new Tower(_spawnPos, _rotateTransform, _towerTransform, _towerAudio);
        laserTower.damage = _damage;
        laserTower.towerRange = _towerRange;
        laserTower.fireRate = _fireRate;
        laserTower.amountOfGoldToAdd = goldAmountToAdd;
        // The LineRenderer must be on the same GameObject, and it needs at least two positions.
        lr = GetComponent<LineRenderer>();
    }

    void DrawLine() 
    {
        // Returns true only when an enemy-layer collider is within range, and it also turns the
        // turret toward it.
        if(laserTower.LookAtClosestTarget())
        {
            RaycastHit hit;
            // With no layer mask, the beam stops at the first collider of any kind. If nothing is
            // hit, hit.point stays at its default value.
            Physics.Raycast(_spawnPos.position, _spawnPos.forward, out hit); // Originally wanted to use a layer mask so towers don't treat towers/nodes and other unrelated colliders as targets.

            lr.SetPosition(0, _spawnPos.position);
            lr.SetPosition(1, hit.point);
        }
        else
        {
            // Moving both ends far off-screen hides the beam without disabling the renderer.
            lr.SetPosition(0, new Vector3(500, 500, 500)); // If no target set to 500,500,500 to make lineRenderer disappear (inefficient?)
            lr.SetPosition(1, new Vector3(500, 500, 500));
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Shoot calls LookAtClosestTarget again, so the overlap check runs several times per
        // frame.
        laserTower.LookAtClosestTarget();
        laserTower.Shoot();
        DrawLine();
    }

    private void OnDrawGizmos()
    {
        // laserTower only exists after Start, so gizmos drawn in edit mode skip the range sphere.
        if (laserTower != null)
            laserTower.DrawTowerRange();
    }
}
