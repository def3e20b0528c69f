using UnityEngine;

public class bringSoulToElevator : MonoBehaviour
{
    public GameObject memoryCanvas;

    public void TriggerAction()
    {
        //if soul present
        if (FindAnyObjectByType<WorldData>().currentSoul != null)
        {
            //move soul.
            FindAnyObjectByType<WorldData>().currentSoul.GetComponent<Animator>()
                .SetTrigger("Soul270To360");
            // Judgement only commits a decision while this flag is set.
            FindAnyObjectByType<WorldData>().isSoulAt360 = true;

            //turn off memories
            memoryCanvas.SetActive(false);
        }
    }
}
