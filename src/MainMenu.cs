/*
 * Menu button handlers: Start sets the Scene animator's Started bool, the guide buttons show or
 * hide a panel, and Quit closes the application.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    private Animator Animator;
    public GameObject guidePannel;

    void Start()
    {
        // Found by name, so an object called Scene with an Animator must exist when the menu
        // starts.
        Animator = GameObject.Find("Scene").GetComponent<Animator>();
    }

    //Start button
    public void BtnStart()
    {
        Animator.SetBool("Started", true);
    }

    //Show Guide
    public void BtnShowGuide()
    {
        guidePannel.SetActive(true);
    }

    //Hide Guide
    public void BtnHideGuide()
    {
        guidePannel.SetActive(false);
    }

    //Quit
    public void BtnQuit()
    {
        Application.Quit();
    }
}
