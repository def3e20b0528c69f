using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a soul: draws two different memory tags, fills the memory canvas and stores the tags in
/// WorldData for scoring.
/// </summary>
public class NewSoul : MonoBehaviour
{
    public GameObject soulPrefab; //the prefab of the soul.
    public GameObject soulChamberObject;
    public GameObject memoryCanvas; //parents memories to memory canvas for organization

    /// <summary>
    /// Entries must match the strings compared below, such as MemoriesGood; a tag that matches none
    /// spawns nothing for its role.
    /// </summary>
    public string[] tags; //the pool of tags we use for types of memories.

    //the pool of memories we can choose from.
    public GameObject[] MemoriesGood;
    public GameObject[] MemoriesBad;
    public GameObject[] MemoriesEvil;
    public GameObject[] MemoriesFiller;

    string primaryTag;
    string secondaryTag;

    public int spawnCountPrimary;
    public int spawnCountSecondary;
    public int spawnCountTertiaryMin;
    public int spawnCountTertiaryMax;
    /// <summary>
    /// Drawn with int Random.Range, whose max is exclusive; min 2 and max 5 give 2, 3 or 4 filler
    /// memories.
    /// </summary>
    int tertiaryCap;

    public void CreateSoul()
    {
        //Instantiate a new soul.
        FindAnyObjectByType<WorldData>().currentSoul = Instantiate(soulPrefab);

        //Pick a primary tag.
        primaryTag = tags[Random.Range(0, tags.Length)];

        //Pick a secondary tag.
        secondaryTag = tags[Random.Range(0, tags.Length)];

        //Ensure primaryTag and secondaryTag isn't the same.
        secondaryPrimaryComparisonCheck();

        //Find a random cap of filler
        tertiaryCap = Random.Range(spawnCountTertiaryMin, spawnCountTertiaryMax);

        //Assign primary tag to worldData
        FindAnyObjectByType<WorldData>().currentSoulPrimaryTag = primaryTag;

        //Assign secondary tag to worldData
        FindAnyObjectByType<WorldData>().currentSoulSecondaryTag = secondaryTag;

        // Runs after the duplicate check, so secondary memories use the redrawn tag.
        spawnPrimaryMemories();

        spawnSecondaryMemories();

        // Runs last, so filler is appended after the primary and secondary memories in the canvas
        // child order.
        spawnTertiaryMemories();

        //Toggle a random sprite on
        toggleRandomChildOn();

        //Parent the soul to the Souls gameObject
        FindAnyObjectByType<WorldData>().currentSoul.transform.parent = GameObject.Find("Souls").transform;

        //Name the soul
        FindAnyObjectByType<WorldData>().currentSoul.name = "currentSoul";

        //spawn animation
        FindAnyObjectByType<WorldData>().currentSoul.GetComponent<Animator>().SetTrigger("SoulSpawn");
        soulChamberObject.GetComponent<Animator>().SetTrigger("SoulSpawn");

        //debug
        Debug.Log("PrimaryTag = " + primaryTag);
        Debug.Log("SecondaryTag = " + secondaryTag);
        Debug.Log("Tertiary cap = " + tertiaryCap);
    }

    List<GameObject> childrenList = new List<GameObject>();
    /// <summary>
    /// Hides every child of the soul, then shows one at random; a soul with no children just has
    /// nothing shown. The shared list is cleared so the next soul starts empty.
    /// </summary>
    void toggleRandomChildOn()
    {
        //find children objects
        foreach (Transform child in FindAnyObjectByType<WorldData>().currentSoul.transform)
        {
            childrenList.Add(child.gameObject);
        }

        //set them all to false
        foreach (GameObject child in childrenList)
        {
            child.SetActive(false);
        }

        //set the list to true if children slots > 0
        if (childrenList.Count > 0)
        {
            //set random child to true.
            childrenList[Random.Range(0, childrenList.Count)].SetActive(true);
        }

        //clear childrenList for later use.
        childrenList.Clear();
    }


    //Ensures primary and secondary tag aren't the same...
    void secondaryPrimaryComparisonCheck()
    {
        // Redraws until the tags differ, so tags needs at least two distinct entries for this to
        // end.
        if (secondaryTag == primaryTag)
        {
            secondaryTag = tags[Random.Range(0, tags.Length)];

            secondaryPrimaryComparisonCheck();
        }
    }

    //Compare primaryTag with types, spawn memories appropriate.
    void spawnPrimaryMemories()
    {
        //Spawn respective amounts of a choice of primaryTag's memories.
        if (primaryTag == "MemoriesGood")
        {
            int i = 0;
            // spawnCountPrimary must be zero or more; zero spawns nothing.
            while (i != spawnCountPrimary)
            {
                GameObject memory = Instantiate(MemoriesGood[Random.Range(0, MemoriesGood.Length)]);
                // false keeps the prefab's local layout rather than its world position, so it fits
                // inside the canvas.
                memory.transform.SetParent(memoryCanvas.transform, false);

                i++;
                Debug.Log("primaryTag spawned a good memory");
            }
        }

        if (primaryTag == "MemoriesBad")
        {
            int i = 0;
            while (i != spawnCountPrimary)
            {
                GameObject memory = Instantiate(MemoriesBad[Random.Range(0, MemoriesBad.Length)]);
                memory.transform.SetParent(memoryCanvas.transform, false);

                i++;
                Debug.Log("primaryTag spawned a bad memory");
            }
        }

        if (primaryTag == "MemoriesEvil")
        {
            int i = 0;
            while (i != spawnCountPrimary)
            {
                GameObject memory = Instantiate(MemoriesEvil[Random.Range(0, MemoriesEvil.Length)]);
                memory.transform.SetParent(memoryCanvas.transform, false);

                i++;
                Debug.Log("primaryTag spawned a evil memory");
            }
        }

        if (primaryTag == "MemoriesFiller")
        {
            int i = 0;
            while (i != spawnCountPrimary)
            {
                GameObject memory = Instantiate(MemoriesFiller[Random.Range(0, MemoriesFiller.Length)]);
                memory.transform.SetParent(memoryCanvas.transform, false);

                i++;
                Debug.Log("primaryTag spawned a filler memory");
            }
        }
    }

    //Compare secondaryTag with types, spawn memories appropriate.
    void spawnSecondaryMemories()
    {
        //Spawn respective amounts of a choice of secondaryTag's memories.
        if (secondaryTag == "MemoriesGood")
        {
            int i = 0;
            while (i != spawnCountSecondary)
            {
                GameObject memory = Instantiate(MemoriesGood[Random.Range(0, MemoriesGood.Length)]);
                memory.transform.SetParent(memoryCanvas.transform, false);

                i++;
                Debug.Log("secondaryTag spawned a good memory");
            }
        }

        if (secondaryTag == "MemoriesBad")
        {
            int i = 0;
            while (i != spawnCountSecondary)
            {
                GameObject memory = Instantiate(MemoriesBad[Random.Range(0, MemoriesBad.Length)]);
                memory.transform.SetParent(memoryCanvas.transform, false);

                i++;
                Debug.Log("secondaryTag spawned a bad memory");
            }
        }

        if (secondaryTag == "MemoriesEvil")
        {
            int i = 0;
            while (i != spawnCountSecondary)
            {
                GameObject memory = Instantiate(MemoriesEvil[Random.Range(0, MemoriesEvil.Length)]);
                memory.transform.SetParent(memoryCanvas.transform, false);

                i++;
                Debug.Log("secondaryTag spawned a evil memory");
            }
        }

        if (secondaryTag == "MemoriesFiller")
        {
            int i = 0;
            while (i != spawnCountSecondary)
            {
                GameObject memory = Instantiate(MemoriesFiller[Random.Range(0, MemoriesFiller.Length)]);
                memory.transform.SetParent(memoryCanvas.transform, false);

                i++;
                Debug.Log("secondaryTag spawned a filler memory");
            }
        }
    }

    //Spawns all filler memories. NEEDS TO BE LAST
    void spawnTertiaryMemories()
    {
        int i = 0;
        // tertiaryCap must be zero or more; zero adds no extra filler.
        while (i != tertiaryCap)
        {
            GameObject memory = Instantiate(MemoriesFiller[Random.Range(0, MemoriesFiller.Length)]);
            memory.transform.SetParent(memoryCanvas.transform, false);

            i++;
            Debug.Log("Filler manager spawned a filler memory");
        }
    }
}
