using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NextWaveScript : MonoBehaviour
{
    [SerializeField] Animator animator;
    [SerializeField] float displayTime;
    [SerializeField] GameObject startWaveButton;


    private void Awake()
    {
        // The static event outlives this object, so OnDestroy removes the handler again.
        WaveSpawnManager.WaveChanged += WaveSpawnManager_WaveChanged;
    }

    private void OnDestroy()
    {
        WaveSpawnManager.WaveChanged -= WaveSpawnManager_WaveChanged;
    }

    private void WaveSpawnManager_WaveChanged()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // call on a destroyed handler does nothing.
        if(this != null)
        {
            StartCoroutine(NextWaveAnimation(animator));
        } 
    }

    IEnumerator NextWaveAnimation(Animator anim) 
    {
        // The banner stays open for displayTime seconds and then closes.
        anim.SetBool("IsOpen", true);

        yield return new WaitForSeconds(displayTime);
        anim.SetBool("IsOpen", false);
    }

    public void StartFirstWave()
    {
        // Moves the shared state machine out of NotStarted. The first wave begins on the next
        // WaveSpawnManager Update.
        WaveSpawnManager.ChangeGameState(GameState.StartWave);
        // The short delay lets the button's click finish before the object is removed.
        Destroy(startWaveButton, 0.2f);
    }

}
