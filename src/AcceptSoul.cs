/*
 * When a soul exists, plays its 180-to-270 animation and sets WorldData.isSoulAt270, which the
 * table and elevator stations require.
 */
using UnityEngine;

public class AcceptSoul : MonoBehaviour
{
    public void TriggerAction()
    {
        //if soul present
        if (FindAnyObjectByType<WorldData>().currentSoul != null)
        {
            //move soul
            FindAnyObjectByType<WorldData>().currentSoul.GetComponent<Animator>()
                .SetTrigger("Soul180To270");
            FindAnyObjectByType<WorldData>().isSoulAt270 = true;

        }
    }
}
