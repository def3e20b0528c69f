using UnityEngine;

public class bringSoulToTable : MonoBehaviour
{
    /// <summary>
    /// Tracks which side the soul is on, so each click toggles between table and 270.
    /// </summary>
    public bool isSoulAtTable = false;
    public GameObject soulMemoryUI;

    public void TriggerAction()
    {
        //if soul present & soul is at 270.
        if (FindAnyObjectByType<WorldData>().currentSoul != null && FindAnyObjectByType<WorldData>().isSoulAt270)
        {
            //if soul is at table, move them back.
            if (isSoulAtTable)
            {
                FindAnyObjectByType<WorldData>().currentSoul.GetComponent<Animator>()
                .SetTrigger("SoulTableTo270");
                isSoulAtTable = false;

                //turn off soul memory UI
                soulMemoryUI.SetActive(false);
                // Returning here is needed: the check below would otherwise see false and send the
                // soul straight back to the table on the same click.
                return;
            }

            //if soul is at 270: move them to table.
            if (!isSoulAtTable)
            {
                FindAnyObjectByType<WorldData>().currentSoul.GetComponent<Animator>()
                .SetTrigger("Soul270ToTable");
                isSoulAtTable = true;

                //turn on soul memory UI
                soulMemoryUI.SetActive(true);
            }

        }
    }
}
