using UnityEngine;
using UnityEngine.UI;

public class TowerShopUI : MonoBehaviour
{
    Animator animator;
    private void Start()
    {
        // The Animator needs an "IsOpen" bool parameter.
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        TowerShopAnimation();
    }



    void TowerShopAnimation()
    {
        // Toggles on each Tab press by reading the current bool, so open and close always
        // alternate.
        if(Input.GetKeyDown(KeyCode.Tab) && !animator.GetBool("IsOpen"))
        {
            animator.SetBool("IsOpen", true);
        }
        // Need to add this in the else if so we can interact with the game world (ie. scrolling, clicking)
        // Without this if Tab gets pressed again, the animation will play from different state to close the shop (shop and roll sliding into their original places)
        else if (Input.GetKeyDown(KeyCode.Tab) && animator.GetBool("IsOpen"))
        {
            animator.SetBool("IsOpen", false);
        }
    }

}
