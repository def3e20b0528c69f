/*
 * Holds state shared by every station: the current soul, its tags, the 270 and 360 position flags
 * and the points; reaching exactly 5 or -5 points ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldData : MonoBehaviour
{
    public GameObject currentSoul;

    public GameObject winLight;
    public GameObject failLight;

    public GameObject winScreen;
    public GameObject failScreen;

    public string currentSoulPrimaryTag;
    public string currentSoulSecondaryTag;

    public bool isSoulAt270;
    public bool isSoulAt360;

    public int points;

    void Update()
    {
        // Checked every frame, so while points stays at -5 the light brightens by 0.03 each frame
        // and the fail screen appears three seconds later.
        if (points == -5)
        {
            failLight.GetComponent<Light>().intensity += 0.03f;

            // Started by name, so the string has to match the coroutine's method name.
            StartCoroutine("failcoroutine");
        }

        if (points == 5)
        {
            winLight.GetComponent<Light>().intensity += 0.03f;

            StartCoroutine("wincoroutine");
        }
    }

    IEnumerator failcoroutine()
    {
        yield return new WaitForSeconds(3f);
        failScreen.SetActive(true);
    }

    IEnumerator wincoroutine()
    {
        yield return new WaitForSeconds(3f);
        winScreen.SetActive(true);
    }
}
