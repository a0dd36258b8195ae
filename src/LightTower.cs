using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Towers could have a scriptableObject with the tower values (damage, fireRate, sound, etc.), and then use that on each tower, instead of having them inside individual towers.
// Right now I'm using transforms imported to the Tower class from each derived tower class (transforms are unique for each tower prefab in the inspector).
// Could also serializefield each tower separately with it's distinct transforms,
// but since I'm trying to create as many shared components as possible that make sense I'll opt to serialize the transforms in each derived class instead.
// Another option could be to NOT make them serializeField and assign them via code in the Awake() method.
// Not sure which is the best way of doing it, but this is a game jam so I don't know if I personally want to optimize it more than it is now.
public class LightTower : MonoBehaviour
{
    [SerializeField] int _damage;
    [SerializeField] float _fireRate;
    [SerializeField] float _towerRange;
    [SerializeField] int _amountOfGoldToAdd;
    [SerializeField] Transform _spawnPos;
    [SerializeField] Transform _rotateTransform;
    [SerializeField] AudioSource _shootAudio;
    LineRenderer lr;

    Tower lightTower;

    void Start()
    {
        // The tower's own transform is used as the range centre.
        lightTower = new Tower(_spawnPos, _rotateTransform, transform, _shootAudio);
        lightTower.damage = _damage;
        lightTower.fireRate = _fireRate;
        lightTower.towerRange = _towerRange;
        lightTower.amountOfGoldToAdd = _amountOfGoldToAdd;
        // The beam is drawn only on frames when Shoot actually fires.
        lightTower.OnShoot += DrawLine;
        lr = GetComponent<LineRenderer>();
    }

    void DrawLine()
    {
        // Each shot starts its own coroutine, so if a shot comes within 0.03 s of the last, an
        // earlier coroutine can clear a newer beam.
        StartCoroutine(ShowProjectile());
    }

    IEnumerator ShowProjectile()
    {
        lr.SetPosition(0, _spawnPos.position);
        // hit holds the result of the last raycast in Shoot, which may be a miss with a default
        // point.
        lr.SetPosition(1, lightTower.hit.point);

        // The beam stays visible for about 0.03 s, roughly two frames at 60 fps.
        yield return new WaitForSeconds(0.03f);

        // Both ends collapse to the origin, which gives the line zero length so it is not seen.
        lr.SetPosition(0, Vector3.zero);
        lr.SetPosition(1, Vector3.zero);
    }

    // Update is called once per frame
    void Update()
    {
        lightTower.LookAtClosestTarget();
        lightTower.Shoot();
    }

    

    private void OnDrawGizmos()
    {
        // Null until Start runs, so this guards gizmo drawing in the editor.
        if (lightTower != null)
            lightTower.DrawTowerRange();
    }
}
