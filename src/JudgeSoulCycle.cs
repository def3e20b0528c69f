using UnityEngine;

public class JudgeSoulCycle : MonoBehaviour
{
    //cycle between the four choices
    public bool isLeftButton; //if true, subtract, else add.
    /// <summary>
    /// Taken from Judgement.key before each step, so both arrows step from the choice shown.
    /// </summary>
    private int currentIndex = 0; //0 = heaven, 1 = hell. 2 = earth, 3 = delete

    //signs
    public GameObject sign1; //heaven
    public GameObject sign2; //hell
    public GameObject sign3; //earth
    public GameObject sign4; //forget

    public void TriggerAction()
    {
        currentIndex = FindAnyObjectByType<Judgement>().key;

        //check button input
        if (isLeftButton)
        {
            // Left steps back, right steps forward; the checks below wrap the result.
            currentIndex--;
        }
        else
        {
            currentIndex++;
        }

        //control index cycle
        if (currentIndex < 0)
        {
            // Wraps around, so -1 becomes 3 and 4 becomes 0.
            currentIndex = 3;
        }
        else if (currentIndex > 3)
        {
            currentIndex = 0;
        }

        Debug.Log(currentIndex);

        changeSign();

    }

    void changeSign()
    {
        //turn off all signs
        disableSigns();

        //0 = heaven | 1 = hell | 2 = earth | 3 = forget
        //switch statement to keep on track with signs.
        switch (currentIndex)
        {
            case 0:
                sign1.SetActive(true);
                break;

            case 1:
                sign2.SetActive(true);
                break;

            case 2:
                sign3.SetActive(true);
                break;

            case 3:
                sign4.SetActive(true);
                break;
        }

        // Judgement.key uses the same 0-3 order, so the shown sign is the committed choice.
        FindAnyObjectByType<Judgement>().key = currentIndex;
    }

    public void disableSigns()
    {
        sign1.SetActive(false);
        sign2.SetActive(false);
        sign3.SetActive(false);
        sign4.SetActive(false);
    }
}
