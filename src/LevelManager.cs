/*
 * Unlocks level buttons for the current world from progress saved in PlayerPrefs, and advances
 * that progress when a level is completed. The world number comes from the "WorldCurrent" key and
 * picks one of eight button arrays; the saved progress for that world sits under "LevelCompleted"
 * followed by the world number. OnEnable and OnLoadListLevel read that value and unlock buttons 1
 * through it. OnNewLevelComplete turns a completed level's name into an index, unlocks that button
 * and the one before it, and writes the index back as the new progress.
 */
using UnityEngine;


/// <summary>
/// Each array entry is reached for children named "Text" and "Lock", a BoxCollider, and a
/// tk2dSprite on its first child, so every button needs all four.
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, which Unity runs after the first OnEnable, so it is not yet set during
    /// that first unlock pass; a later instance's Start replaces it.
    /// </summary>
    public static LevelManager instance;
    /// <summary>
    /// World 0's buttons. Levels[0] is also logged in OnEnable and OnNewLevelComplete whatever the
    /// world, so this array needs at least one entry that has a child.
    /// </summary>
    public GameObject[] Levels;
    public GameObject[] LevelEasys;
    public GameObject[] LevelMediums;
    public GameObject[] LevelHards;
    public GameObject[] LevelPyramid;
    public GameObject[] LevelArab;
    public GameObject[] LevelIce;
    public GameObject[] LevelHalloween;
    /// <summary>
    /// Index of the last completed level within the current world, set by OnNewLevelComplete after
    /// wrapping the level number by 50 or 100; it is also the value saved as progress.
    /// </summary>
    public int LevelCompleted;
    /// <summary>
    /// PlayerPrefs key for the current world's progress, rebuilt from "WorldCurrent" at the start
    /// of each method; e.g. world 3 gives "LevelCompleted3".
    /// </summary>
    string nameLevelWorldSave;

    /// <summary>
    /// When true, the switch cases replace the saved progress with a fixed 49 or 99; OnEnable sets
    /// it to false each time the object is enabled.
    /// </summary>
    bool isDebug;

    public tk2dSprite tk2dLevel;

    // Use this for initialization
    void Start()
    {
        instance = this;
    }
    /// <summary>
    /// Unity calls this each time the object becomes active, so the buttons are unlocked again from
    /// saved progress on every activation.
    /// </summary>
    private void OnEnable()
    {
        isDebug = false;
        Debug.Log("OnEnable GetComponent<tk2dSprite> " + Levels[0].transform.GetChild(0).name);
        // GetInt returns 0 for a missing key, so with nothing saved the world is 0 and the limit
        // is 0, and the unlock loops below do not run.
        int worldCurrent = PlayerPrefs.GetInt("WorldCurrent");
        Debug.Log("OnEnable worldCurrent" + worldCurrent);
        nameLevelWorldSave = "LevelCompleted" + worldCurrent;
        Debug.Log("OnEnable nameLevelWorldSave" + nameLevelWorldSave);
        int limit = PlayerPrefs.GetInt(nameLevelWorldSave);
        Debug.Log("OnEnable" + limit);

        // Here only world 0 recolors its buttons; worlds 1 to 7 only unlock them, unlike
        // OnLoadListLevel, which recolors in every world. A world number outside 0 to 7 falls to
        // default and changes nothing.
        switch (worldCurrent)
        {
            case 0:
                if (isDebug) limit = 49;
                // Unlocks indices 1 through limit inclusive, so limit must be below Levels.Length;
                // e.g. limit 12 with 50 entries touches 1 to 12, while limit 50 with 50 entries
                // throws on index 50.
                for (int i = 1; i <= limit; i++)
                {
                    // Unlocking shows the button, shows its "Text" child, hides its "Lock" child
                    // and enables its collider so it can be clicked.
                    Levels[i].SetActive(true);
                    Levels[i].transform.Find("Text").gameObject.SetActive(true);
                    Levels[i].transform.Find("Lock").gameObject.SetActive(false);
                    Levels[i].GetComponent<BoxCollider>().enabled = true;
                    // Every unlocked button first gets the tint with all channels at 255, so the
                    // highlight set after the loop lands on one button only.
                    Levels[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                }
                // Runs after the loop so the button at limit keeps the yellow tint (blue at 0);
                // with limit 0 the loop is skipped and Levels[0] takes it.
                Levels[limit].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);
                break;
            case 1:
                if (isDebug) limit = 49;
                // Same unlock steps as world 0 but without any recoloring, applied to LevelEasys.
                for (int i = 1; i <= limit; i++)
                {
                    LevelEasys[i].SetActive(true);
                    LevelEasys[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelEasys[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelEasys[i].GetComponent<BoxCollider>().enabled = true;
                }
                break;
            case 2:
                // In OnEnable, worlds 2 and 3 use a debug limit of 99, while OnLoadListLevel uses
                // 49 for them.
                if (isDebug) limit = 99;
                for (int i = 1; i <= limit; i++)
                {
                    LevelMediums[i].SetActive(true);
                    LevelMediums[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelMediums[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelMediums[i].GetComponent<BoxCollider>().enabled = true;
                }
                break;
            case 3:
                if (isDebug) limit = 99;
                for (int i = 1; i <= limit; i++)
                {
                    LevelHards[i].SetActive(true);
                    LevelHards[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelHards[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelHards[i].GetComponent<BoxCollider>().enabled = true;
                }
                break;
            case 4:
                if (isDebug) limit = 99;
                for (int i = 1; i <= limit; i++)
                {
                    LevelPyramid[i].SetActive(true);
                    LevelPyramid[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelPyramid[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelPyramid[i].GetComponent<BoxCollider>().enabled = true;
                }
                break;
            case 5:
                if (isDebug) limit = 99;
                for (int i = 1; i <= limit; i++)
                {
                    LevelArab[i].SetActive(true);
                    LevelArab[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelArab[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelArab[i].GetComponent<BoxCollider>().enabled = true;
                }
                break;
            case 6:
                if (isDebug) limit = 99;
                for (int i = 1; i <= limit; i++)
                {
                    LevelIce[i].SetActive(true);
                    LevelIce[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelIce[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelIce[i].GetComponent<BoxCollider>().enabled = true;
                }
                break;
            case 7:
                if (isDebug) limit = 99;
                for (int i = 1; i <= limit; i++)
                {
                    LevelHalloween[i].SetActive(true);
                    LevelHalloween[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelHalloween[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelHalloween[i].GetComponent<BoxCollider>().enabled = true;
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Repeats the unlock pass on request and, for every world from 0 to 7, also retints unlocked
    /// buttons and highlights the one at the saved progress. Buttons are only ever unlocked here,
    /// never locked, so any beyond the saved progress keep the state they already had. isDebug is
    /// not reset here, so the value last set by OnEnable applies.
    /// </summary>
    public void OnLoadListLevel()
    {
        int worldCurrent = PlayerPrefs.GetInt("WorldCurrent");
        Debug.Log("OnEnable worldCurrent" + worldCurrent);
        nameLevelWorldSave = "LevelCompleted" + worldCurrent;
        Debug.Log("OnEnable nameLevelWorldSave" + nameLevelWorldSave);
        // Read fresh from PlayerPrefs, so progress saved by OnNewLevelComplete since the last pass
        // is picked up.
        int limit = PlayerPrefs.GetInt(nameLevelWorldSave);
        Debug.Log("OnEnable" + limit);

        switch (worldCurrent)
        {
            case 0:
                if (isDebug) limit = 49;

                // Same bound as in OnEnable: the saved limit must be smaller than the array's
                // length, or indexing past the end throws.
                for (int i = 1; i <= limit; i++)
                {
                    Levels[i].SetActive(true);
                    Levels[i].transform.Find("Text").gameObject.SetActive(true);
                    Levels[i].transform.Find("Lock").gameObject.SetActive(false);
                    Levels[i].GetComponent<BoxCollider>().enabled = true;
                    Levels[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                }
                // Set after the loop so its all-255 tint cannot overwrite the highlight.
                Levels[limit].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);
                break;
            case 1:
                if (isDebug) limit = 49;
                for (int i = 1; i <= limit; i++)
                {
                    LevelEasys[i].SetActive(true);
                    LevelEasys[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelEasys[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelEasys[i].GetComponent<BoxCollider>().enabled = true;
                    // From world 1 on, this method also retints each button, which OnEnable leaves
                    // out for these worlds.
                    LevelEasys[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                }
                LevelEasys[limit].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                break;
            case 2:
                if (isDebug) limit = 49;
                for (int i = 1; i <= limit; i++)
                {
                    LevelMediums[i].SetActive(true);
                    LevelMediums[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelMediums[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelMediums[i].GetComponent<BoxCollider>().enabled = true;
                    LevelMediums[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                }
                LevelMediums[limit].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                break;
            case 3:
                // Worlds 0 to 3 take a debug limit of 49 here and worlds 4 to 7 take 99, the same
                // split as the 50 and 100 wrap in OnNewLevelComplete.
                if (isDebug) limit = 49;
                for (int i = 1; i <= limit; i++)
                {
                    LevelHards[i].SetActive(true);
                    LevelHards[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelHards[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelHards[i].GetComponent<BoxCollider>().enabled = true;
                    LevelHards[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                }
                LevelHards[limit].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                break;
            case 4:
                if (isDebug) limit = 99;
                for (int i = 1; i <= limit; i++)
                {
                    LevelPyramid[i].SetActive(true);
                    LevelPyramid[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelPyramid[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelPyramid[i].GetComponent<BoxCollider>().enabled = true;
                    LevelPyramid[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                }
                // Highlight goes to the saved index, which is 0 when nothing is saved for this
                // world.
                LevelPyramid[limit].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                break;
            case 5:
                if (isDebug) limit = 99;
                for (int i = 1; i <= limit; i++)
                {
                    LevelArab[i].SetActive(true);
                    LevelArab[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelArab[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelArab[i].GetComponent<BoxCollider>().enabled = true;
                    LevelArab[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                }
                LevelArab[limit].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                break;
            case 6:
                if (isDebug) limit = 99;
                for (int i = 1; i <= limit; i++)
                {
                    LevelIce[i].SetActive(true);
                    LevelIce[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelIce[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelIce[i].GetComponent<BoxCollider>().enabled = true;
                    LevelIce[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                }
                LevelIce[limit].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                break;
            case 7:
                if (isDebug) limit = 99;
                for (int i = 1; i <= limit; i++)
                {
                    LevelHalloween[i].SetActive(true);
                    LevelHalloween[i].transform.Find("Text").gameObject.SetActive(true);
                    LevelHalloween[i].transform.Find("Lock").gameObject.SetActive(false);
                    LevelHalloween[i].GetComponent<BoxCollider>().enabled = true;
                    LevelHalloween[i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                }
                // Last world case; the yellow tint marks the button at the saved progress, as in
                // the other worlds.
                LevelHalloween[limit].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Takes a completed level's name whose characters after the first five form a whole number.
    /// Unlocks that level and the one before it in the current world, then saves the level as
    /// progress, but only if it is not below the progress already saved.
    /// </summary>
    public void OnNewLevelComplete(string LevelCompletedName)
    {
        // Plays the AudioSource on this object only when the "TAG_UNBLOCK_SOUNDFX" preference is
        // 1; a missing key reads as 0 and no sound plays.
        if (PlayerPrefs.GetInt("TAG_UNBLOCK_SOUNDFX") == 1)
        {
            Debug.Log("TAG_UNBLOCK_SOUNDFX");
            GetComponent<AudioSource>().Play();
        }
        // Drops the first five characters; e.g. "Level37" gives "37". Substring throws on names
        // shorter than five characters, and int.Parse below throws if what remains is not a plain
        // integer.
        string NameInt = LevelCompletedName.Substring(5);
        Debug.Log("NameInt " + NameInt);
        int worldCurrent = PlayerPrefs.GetInt("WorldCurrent");
        Debug.Log("worldCurrent " + worldCurrent);
        // Worlds 0 to 3 wrap the number by 50 and higher worlds wrap it by 100, with an exact
        // multiple kept at the top of the range instead of 0. For example, 37 gives 37, 73 gives
        // 23 and 100 gives 50; in world 5, 250 gives 50 and 200 gives 100. A level number of 0
        // gives 0.
        if (worldCurrent < 4)
        {
            if (int.Parse(NameInt) >= 50 && int.Parse(NameInt) % 50 == 0)
                LevelCompleted = 50;
            else LevelCompleted = int.Parse(NameInt) % 50;
        }
        else
        {
            if (int.Parse(NameInt) >= 100 && int.Parse(NameInt) % 100 == 0)
                LevelCompleted = 100;
            else LevelCompleted = int.Parse(NameInt) % 100;

        }
        Debug.Log("Successful LevelCompleted " + LevelCompleted);

        // Rebuilt here because the world may have changed since OnEnable last set the key.
        nameLevelWorldSave = "LevelCompleted" + worldCurrent;

        Debug.Log("Successful worldCurrent" + worldCurrent);

        // This log runs for every world, so it throws before the switch if Levels is empty or its
        // first entry has no child.
        Debug.Log("Successful GetComponent<tk2dSprite> " + Levels[0].transform.GetChild(0).name);

        switch (worldCurrent)
        {
            case 0:


                // The length check keeps the index LevelCompleted in range. The second check skips
                // levels below the saved progress: with 8 saved, completing 5 does nothing,
                // completing 8 repeats the unlock, and completing 9 moves progress to 9.
                if (LevelCompleted < Levels.Length)
                {
                    if (LevelCompleted >= PlayerPrefs.GetInt(nameLevelWorldSave))
                    {
                        // Two passes, i = 1 then i = 0, unlock the buttons at LevelCompleted - 1
                        // and LevelCompleted and give both the all-255 tint. This clears the old
                        // highlight when progress moves up by one. LevelCompleted must be at least
                        // 1, or the first pass indexes -1.
                        for (int i = 1; i >= 0; i--)
                        {
                            Debug.Log("Successful0 Full" + Levels[LevelCompleted - i].name);
                            Levels[LevelCompleted - i].transform.Find("Lock").gameObject.SetActive(false);
                            Levels[LevelCompleted - i].transform.Find("Text").gameObject.SetActive(true);
                            Levels[LevelCompleted - i].GetComponent<BoxCollider>().enabled = true;
                            Levels[LevelCompleted - i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                        }
                        // Applied after the loop, so the completed level ends yellow and the one
                        // before it ends with the all-255 tint.
                        Levels[LevelCompleted].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                        Debug.Log("Successful0 Full");
                        // Written straight away; OnEnable and OnLoadListLevel later read this
                        // value as the highest unlocked index.
                        PlayerPrefs.SetInt(nameLevelWorldSave, LevelCompleted);
                        // Integer division makes this true only for LevelCompleted 0 to 6. It then
                        // activates the six buttons from LevelCompleted to LevelCompleted + 5,
                        // which must all exist in the array; e.g. completing level 3 activates
                        // buttons 3 to 8. These are only made active: their Lock, Text and
                        // collider are left as they were.
                        if (LevelCompleted / 7 == 0)
                        {
                            for (int j = 0; j <= 5; j++)
                            {
                                Levels[LevelCompleted + j].SetActive(true);
                            }
                        }

                    }
                }
                break;
            case 1:

                // Worlds 1 to 7 repeat world 0's steps on their own arrays; here the saved
                // progress is logged before it is compared.
                Debug.Log("Successful1 Full" + PlayerPrefs.GetInt(nameLevelWorldSave));
                if (LevelCompleted < LevelEasys.Length)
                {
                    // Equal values pass as well, so finishing the current highest level again
                    // re-applies the unlock and rewrites the same progress.
                    if (LevelCompleted >= PlayerPrefs.GetInt(nameLevelWorldSave))
                    {
                        for (int i = 1; i >= 0; i--)
                        {
                            Debug.Log("Successful1 Full" + LevelEasys[LevelCompleted - i].name);
                            LevelEasys[LevelCompleted - i].transform.Find("Lock").gameObject.SetActive(false);
                            LevelEasys[LevelCompleted - i].transform.Find("Text").gameObject.SetActive(true);
                            LevelEasys[LevelCompleted - i].GetComponent<BoxCollider>().enabled = true;
                            LevelEasys[LevelCompleted - i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                        }
                        // Same order as world 0: the loop retints first, then this line highlights
                        // the completed level.
                        LevelEasys[LevelCompleted].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                        Debug.Log("Successful1 Full");
                        PlayerPrefs.SetInt(nameLevelWorldSave, LevelCompleted);

                        // Same threshold as world 0: only LevelCompleted 0 to 6 activates the next
                        // six easy buttons.
                        if (LevelCompleted / 7 == 0)
                        {
                            for (int j = 0; j <= 5; j++)
                            {
                                LevelEasys[LevelCompleted + j].SetActive(true);
                            }
                        }

                    }
                }
                break;
            case 2:

                Debug.Log("Successful1 Full" + PlayerPrefs.GetInt(nameLevelWorldSave));
                // Medium levels wrap by 50, so LevelCompleted can reach 50; LevelMediums needs 51
                // entries for level 50 to pass this check.
                if (LevelCompleted < LevelMediums.Length)
                {
                    if (LevelCompleted >= PlayerPrefs.GetInt(nameLevelWorldSave))
                    {
                        for (int i = 1; i >= 0; i--)
                        {
                            Debug.Log("Successful1 Full" + LevelMediums[LevelCompleted - i].name);
                            LevelMediums[LevelCompleted - i].transform.Find("Lock").gameObject.SetActive(false);
                            LevelMediums[LevelCompleted - i].transform.Find("Text").gameObject.SetActive(true);
                            LevelMediums[LevelCompleted - i].GetComponent<BoxCollider>().enabled = true;
                            LevelMediums[LevelCompleted - i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                        }
                        LevelMediums[LevelCompleted].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                        Debug.Log("Successful1 Full");
                        PlayerPrefs.SetInt(nameLevelWorldSave, LevelCompleted);

                        if (LevelCompleted / 7 == 0)
                        {
                            for (int j = 0; j <= 5; j++)
                            {
                                // Indices up to LevelCompleted + 5 must exist in LevelMediums, or
                                // activation throws partway through the loop.
                                LevelMediums[LevelCompleted + j].SetActive(true);
                            }
                        }

                    }
                }
                break;
            case 3:

                Debug.Log("Successful1 Full" + PlayerPrefs.GetInt(nameLevelWorldSave));
                // Hard levels follow the same rule as medium levels: the wrapped index must be
                // below LevelHards.Length.
                if (LevelCompleted < LevelHards.Length)
                {
                    if (LevelCompleted >= PlayerPrefs.GetInt(nameLevelWorldSave))
                    {
                        for (int i = 1; i >= 0; i--)
                        {
                            Debug.Log("Successful1 Full" + LevelHards[LevelCompleted - i].name);
                            LevelHards[LevelCompleted - i].transform.Find("Lock").gameObject.SetActive(false);
                            LevelHards[LevelCompleted - i].transform.Find("Text").gameObject.SetActive(true);
                            LevelHards[LevelCompleted - i].GetComponent<BoxCollider>().enabled = true;
                            LevelHards[LevelCompleted - i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                        }
                        LevelHards[LevelCompleted].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                        Debug.Log("Successful1 Full");
                        // Saved under "LevelCompleted3", the key that OnEnable and OnLoadListLevel
                        // read for this world.
                        PlayerPrefs.SetInt(nameLevelWorldSave,LevelCompleted);

                        if (LevelCompleted / 7 == 0)
                        {
                            for (int j = 0; j <= 5; j++)
                            {
                                LevelHards[LevelCompleted + j].SetActive(true);
                            }
                        }

                    }
                }
                break;
            case 4:

                Debug.Log("Successful1 Full" + PlayerPrefs.GetInt(nameLevelWorldSave));
                // From world 4 on, numbers wrap by 100, so LevelPyramid needs 101 entries for
                // level 100 to pass this check.
                if (LevelCompleted < LevelPyramid.Length)
                {
                    if (LevelCompleted >= PlayerPrefs.GetInt(nameLevelWorldSave))
                    {
                        for (int i = 1; i >= 0; i--)
                        {
                            Debug.Log("Successful1 Full" + LevelPyramid[LevelCompleted - i].name);
                            LevelPyramid[LevelCompleted - i].transform.Find("Lock").gameObject.SetActive(false);
                            LevelPyramid[LevelCompleted - i].transform.Find("Text").gameObject.SetActive(true);
                            LevelPyramid[LevelCompleted - i].GetComponent<BoxCollider>().enabled = true;
                            LevelPyramid[LevelCompleted - i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                        }
                        // The button before this one loses the highlight in the loop above; this
                        // one takes it.
                        LevelPyramid[LevelCompleted].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                        Debug.Log("Successful1 Full");
                        PlayerPrefs.SetInt(nameLevelWorldSave,LevelCompleted);

                        if (LevelCompleted / 7 == 0)
                        {
                            for (int j = 0; j <= 5; j++)
                            {
                                LevelPyramid[LevelCompleted + j].SetActive(true);
                            }
                        }

                    }
                }
                break;
            case 5:

                Debug.Log("Successful1 Full" + PlayerPrefs.GetInt(nameLevelWorldSave));
                // LevelArab is bounded the same way: a wrapped index of 100 passes only with at
                // least 101 entries.
                if (LevelCompleted < LevelArab.Length)
                {
                    if (LevelCompleted >= PlayerPrefs.GetInt(nameLevelWorldSave))
                    {
                        for (int i = 1; i >= 0; i--)
                        {
                            Debug.Log("Successful1 Full" + LevelArab[LevelCompleted - i].name);
                            LevelArab[LevelCompleted - i].transform.Find("Lock").gameObject.SetActive(false);
                            LevelArab[LevelCompleted - i].transform.Find("Text").gameObject.SetActive(true);
                            LevelArab[LevelCompleted - i].GetComponent<BoxCollider>().enabled = true;
                            LevelArab[LevelCompleted - i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                        }
                        LevelArab[LevelCompleted].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                        Debug.Log("Successful1 Full");
                        // The progress written here is what the unlock loops use as their upper
                        // bound when this world's list is shown again.
                        PlayerPrefs.SetInt(nameLevelWorldSave, LevelCompleted);

                        if (LevelCompleted / 7 == 0)
                        {
                            for (int j = 0; j <= 5; j++)
                            {
                                LevelArab[LevelCompleted + j].SetActive(true);
                            }
                        }

                    }
                }
                break;
            case 6:

                Debug.Log("Successful1 Full" + PlayerPrefs.GetInt(nameLevelWorldSave));
                // Same bound and progress checks as the other worlds, applied to LevelIce.
                if (LevelCompleted < LevelIce.Length)
                {
                    if (LevelCompleted >= PlayerPrefs.GetInt(nameLevelWorldSave))
                    {
                        for (int i = 1; i >= 0; i--)
                        {
                            Debug.Log("Successful1 Full" + LevelIce[LevelCompleted - i].name);
                            LevelIce[LevelCompleted - i].transform.Find("Lock").gameObject.SetActive(false);
                            LevelIce[LevelCompleted - i].transform.Find("Text").gameObject.SetActive(true);
                            LevelIce[LevelCompleted - i].GetComponent<BoxCollider>().enabled = true;
                            LevelIce[LevelCompleted - i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                        }
                        LevelIce[LevelCompleted].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                        Debug.Log("Successful1 Full");
                        PlayerPrefs.SetInt(nameLevelWorldSave, LevelCompleted);

                        if (LevelCompleted / 7 == 0)
                        {
                            for (int j = 0; j <= 5; j++)
                            {
                                LevelIce[LevelCompleted + j].SetActive(true);
                            }
                        }

                    }
                }
                break;
            case 7:

                Debug.Log("Successful1 Full" + PlayerPrefs.GetInt(nameLevelWorldSave));
                // Halloween is the last world handled; a world number above 7 falls to default,
                // and the sound and log lines above still run.
                if (LevelCompleted < LevelHalloween.Length)
                {
                    if (LevelCompleted >= PlayerPrefs.GetInt(nameLevelWorldSave))
                    {
                        for (int i = 1; i >= 0; i--)
                        {
                            Debug.Log("Successful1 Full" + LevelHalloween[LevelCompleted - i].name);
                            LevelHalloween[LevelCompleted - i].transform.Find("Lock").gameObject.SetActive(false);
                            LevelHalloween[LevelCompleted - i].transform.Find("Text").gameObject.SetActive(true);
                            LevelHalloween[LevelCompleted - i].GetComponent<BoxCollider>().enabled = true;
                            LevelHalloween[LevelCompleted - i].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 255);
                        }
                        LevelHalloween[LevelCompleted].transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(255, 255, 0, 255);

                        Debug.Log("Successful1 Full");
                        // Progress is saved before the early-level activation below, so an
                        // exception in that loop leaves the new progress already stored.
                        PlayerPrefs.SetInt(nameLevelWorldSave, LevelCompleted);

                        // True only for LevelCompleted 0 to 6, after which six LevelHalloween
                        // entries from LevelCompleted onward are activated.
                        if (LevelCompleted / 7 == 0)
                        {
                            for (int j = 0; j <= 5; j++)
                            {
                                LevelHalloween[LevelCompleted + j].SetActive(true);
                            }
                        }

                    }
                }
                break;
            default:
                break;
        }

    }

}
