/*
 * Creates a soul through the NewSoul component on Managers, but only when WorldData has no current
 * soul.
 */
using UnityEngine;

public class spawnSoul : MonoBehaviour
{
    public void instantiateSoul()
    {
        if (FindAnyObjectByType<WorldData>().currentSoul == null)
        {
            GameObject.Find("Managers").GetComponent<NewSoul>().CreateSoul();
        }
    }
}
