using UnityEngine;

public class bringSoulToElevator : MonoBehaviour
{
    public GameObject memoryCanvas;

    public void TriggerAction()
    {
        //if soul present & soul is at 270.
        if (FindAnyObjectByType<WorldData>().currentSoul != null && FindAnyObjectByType<WorldData>().isSoulAt270)
        {
            //move soul.
            FindAnyObjectByType<WorldData>().currentSoul.GetComponent<Animator>()
                .SetTrigger("Soul270To360");
            // Judgement only commits a decision while this flag is set.
            FindAnyObjectByType<WorldData>().isSoulAt360 = true;

            //turn off memories
            memoryCanvas.SetActive(false);
            // The soul leaves the table too, so the next soul's first table click puts it on.
            FindAnyObjectByType<bringSoulToTable>().isSoulAtTable = false;
        }
    }
}
