/*
 * Commits the verdict held in key once the soul has reached the 360 side: it plays the matching
 * destination animation, adjusts WorldData.points by the soul's primary tag and writes the result
 * to pointsText. isSoulJudged blocks further verdicts until killSoul, started by each destination
 * method, has closed the elevator, waited five seconds, cleared the position flags and this flag,
 * destroyed the memory objects and the soul, and reopened the elevator. Destroying the soul makes
 * WorldData.currentSoul read as null, which lets a new soul be spawned.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Judgement : MonoBehaviour
{
    public int key; // 0 = heaven | 1 = hell | 2 = earth | 3 = delete
    private Animator soulAnimator;
    public GameObject elevator;
    public GameObject memoryCanvas;
    /// <summary>
    /// Cached in TriggerAction and reused by killSoul to destroy the soul, so TriggerAction must
    /// run first.
    /// </summary>
    WorldData worldData;
    /// <summary>
    /// Needs a TMP_Text component; each verdict overwrites the whole text with the new score and a
    /// remark.
    /// </summary>
    public GameObject pointsText;
    bool isSoulJudged; // set when a verdict is committed, cleared when that soul is destroyed

    //we're gonna run animation relative to the judgement.
    public void TriggerAction()
    {
        //setup
        worldData = FindAnyObjectByType<WorldData>();
        if (worldData.currentSoul != null)
        {
            soulAnimator = FindAnyObjectByType<WorldData>().currentSoul.GetComponent<Animator>();
        }

        //if soul is at 360 and not judged yet
        if (FindAnyObjectByType<WorldData>().isSoulAt360 && !isSoulJudged)
        {
            // Set before the verdict is applied, so clicks during the five-second wait fail the
            // guard; killSoul clears it again.
            isSoulJudged = true;

            //Make the decision.
            if (key == 0)
            {
                // Heaven: good +1, evil -1, bad or any other tag leaves points unchanged. The text
                // is built after the change, so points 2 with MemoriesGood shows "points: 3 |
                // ...".
                sendToHeaven();

                if (worldData.currentSoulPrimaryTag == "MemoriesGood")
                {
                    worldData.points++;
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | They were a good soul. They deserved heaven.";
                }
                else if (worldData.currentSoulPrimaryTag == "MemoriesBad")
                {
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | Maybe they should have another go at life.";
                }
                else if (worldData.currentSoulPrimaryTag == "MemoriesEvil")
                {
                    worldData.points--;
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | They were evil. Why should they join us?";
                }
                else
                {
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | An empty life should be filled before they join us. It's fine..";
                }
            }

            // Hell: evil +1; good, bad and every other tag -1. For example, points 4 with
            // MemoriesEvil becomes 5, which WorldData's win check picks up on its next Update.
            if (key == 1)
            {
                sendToHell();

                if (worldData.currentSoulPrimaryTag == "MemoriesEvil")
                {
                    worldData.points++;
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | Right where they belong...";
                }
                else if (worldData.currentSoulPrimaryTag == "MemoriesGood")
                {
                    worldData.points--;
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | Why did you send them there?? Were they that bad?";
                }
                else if (worldData.currentSoulPrimaryTag == "MemoriesBad")
                {
                    worldData.points--;
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | That's uncalled for.";
                }
                else
                {
                    worldData.points--;
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | If they had a good life, why need another one?";
                }
            }

            // Earth: bad and filler +1, evil -1, and any other tag, such as good, leaves points
            // unchanged.
            if (key == 2)
            {
                sendToEarth();

                if (worldData.currentSoulPrimaryTag == "MemoriesBad")
                {
                    worldData.points++;
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | Yeah they needed another chance.";
                }
                else if (worldData.currentSoulPrimaryTag == "MemoriesFiller")
                {
                    worldData.points++;
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | They didn't do much in their life; perhaps a second chance is good.";
                }
                else if (worldData.currentSoulPrimaryTag == "MemoriesEvil")
                {
                    worldData.points--;
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | You do realise what you did, right?";
                }
                else
                {
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | If they had a good life, why need another one?";
                }
            }

            // Delete: evil +1, good and bad -1, and any other tag leaves points unchanged.
            if (key == 3)
            {
                deleted();

                if (worldData.currentSoulPrimaryTag == "MemoriesEvil")
                {
                    worldData.points++;
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | They could have been a threat to us.";
                }
                else if (worldData.currentSoulPrimaryTag == "MemoriesGood")
                {
                    worldData.points--;
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | They were good... That poor soul-wait what soul?";
                }
                else if (worldData.currentSoulPrimaryTag == "MemoriesBad")
                {
                    worldData.points--;
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | Bless them. That was just adding salt to their wound... Whose wound?";
                }
                else
                {
                    pointsText.GetComponent<TMP_Text>().text = "points: " + worldData.points + " | They wouldn't have noticed. Who am I on about?";
                }
            }


        }
    }

    //Decision Animations
    void sendToHeaven()
    {
        // Each destination method fires one trigger on soulAnimator and starts killSoul, so
        // soulAnimator must already be set by TriggerAction.
        soulAnimator.SetTrigger("SoulToHeaven");

        StartCoroutine(killSoul());
    }

    void sendToHell()
    {
        soulAnimator.SetTrigger("SoulToHell");

        StartCoroutine(killSoul());
    }

    void sendToEarth()
    {
        soulAnimator.SetTrigger("SoulToEarth");

        StartCoroutine(killSoul());
    }

    void deleted()
    {
        soulAnimator.SetTrigger("SoulDeleted");

        StartCoroutine(killSoul());
    }

    //Timer for destroying soul after animation.
    IEnumerator killSoul()
    {
        //close elevator doors
        elevator.GetComponent<Animator>().SetBool("Opened", false);

        //wait 5 seconds for animation
        yield return new WaitForSeconds(5f);

        //flip bools
        FindAnyObjectByType<WorldData>().isSoulAt360 = false;
        // With both flags false, the table, elevator and judgement stations ignore clicks until
        // the next soul is accepted at 270.
        FindAnyObjectByType<WorldData>().isSoulAt270 = false;
        // Re-arms TriggerAction so the next soul can be judged.
        isSoulJudged = false;

        //destroy memories
        foreach (Transform _memory in memoryCanvas.transform)
        {
            // Destroy takes effect at the end of the frame, so the canvas's children can be looped
            // over while each is destroyed.
            Destroy(_memory.gameObject);
        }

        //destroy Soul
        Destroy(worldData.currentSoul);

        //open elevator doors
        elevator.GetComponent<Animator>().SetBool("Opened", true);

        // Stops every coroutine on this Judgement; a soul is judged once, so only this killSoul runs.
        StopAllCoroutines();
    }
}
