/*
 * Runs the title screen: each frame the main camera orbits the world origin around the vertical
 * axis, while a coroutine adds a random enemy prefab under the holder transform every second, up
 * to 1000 times. The two public button handlers load the game scene or quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    [SerializeField] GameObject[] enemyPrefabs;
    Camera mainCam;
    [SerializeField] float rotateSpeed;
    [SerializeField] Transform enemyHolderTransform;

    private void Start()
    {
        mainCam = Camera.main;
        StartCoroutine(SpawnEnemies(enemyPrefabs));

    }

    private void Update()
    {
        RotateCamera(mainCam);
    }


    void RotateCamera(Camera cam)
    {
        cam.transform.RotateAround(Vector3.zero, Vector3.up, rotateSpeed * Time.deltaTime);

    }

    IEnumerator SpawnEnemies(GameObject[] enemyArray)
    {
        for (int i = 0; i < 1000; i++)
        {
            // The integer Random.Range excludes its upper bound, so every prefab can be picked;
            // the array needs at least one entry.
            Instantiate(enemyArray[Random.Range(0, enemyArray.Length)], new Vector3(200, 200, 200), Quaternion.identity, enemyHolderTransform);
            yield return new WaitForSeconds(1f);
        }
    }


    public void StartButton()
    {
        SceneManager.LoadScene("MainScene");
    }

    public void ExitButton()
    {
        Application.Quit();
    }
}
