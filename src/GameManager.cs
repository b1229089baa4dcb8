/*
 * Runs the game's screen flow, level loading, move history, sound setting, hints, ads and saved
 * progress from one scene object. Buttons call the public callbacks, and each screen change goes
 * through MenuChange, which fades a black mask in, swaps the two screen objects, then fades it
 * out. Selecting a level sets currentWorld and currentLoadedLevel, which together pick one entry
 * in the flat levels array. Moves are pushed onto the static instaceObjectHandler list for undo
 * and counting. Progress, best moves and the sound choice persist in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set only by ParseJson from the "adsUnity_Car1Android" field of the parsed JSON.
    /// </summary>
    private int adsUnity;

    private int countBack;
    private int countHint;

    public Transform EndPoint;
    public delegate void ResetGameLevel();
    /// <summary>
    /// Raised by UnloadLevel and OnResetButtonClick so subscribers can restore their own state;
    /// both null-check it because it is null while nothing is subscribed.
    /// </summary>
    public static event ResetGameLevel resetLevel;

    /// <summary>
    /// Assigned in Awake, so other scripts can reach this manager only after this object has
    /// awoken.
    /// </summary>
    public static GameManager instance;
    /// <summary>
    /// Flat list of every level object: worlds 0 to 3 hold 50 entries each (indices 0 to 199), and
    /// worlds 4 to 7 hold 100 each (indices 200 to 599).
    /// </summary>
    public Transform[] levels;

    public GameObject startScreenRef;
    public GameObject selectWorldScreenRef;
    public GameObject selectLevelScreenRef;
    public GameObject gamePlayScreen;
    public GameObject levelCompleteScreen;
    public GameObject rateAppScreen;
    public GameObject popupHint;

    public GameObject gameCompleteParticles;

    public AudioSource audioSource;
    public AudioClip gameSceneClip;
    public AudioClip gameCompleteClip;
    public AudioClip levelSelectionClip;
    public AudioClip menuBgClip;

    /// <summary>
    /// Static and true by default; Start and OnToggleSound set it, and the engine sound only plays
    /// while it is true.
    /// </summary>
    public static bool soundFx = true;

    public tk2dTextMesh levelTextMesh;
    public tk2dTextMesh levelMovesTextMesh;
    public tk2dTextMesh numberLevelCompleteTextMesh;

    public tk2dTextMesh worldCity1TextMesh;
    public tk2dTextMesh worldCity2TextMesh;
    public tk2dTextMesh worldForest1TextMesh;
    public tk2dTextMesh worldForest2TextMesh;
    public tk2dTextMesh worldPyramidTextMesh;
    public tk2dTextMesh worldArabTextMesh;
    public tk2dTextMesh worldNorthIceTextMesh;
    public tk2dTextMesh worldHalloWeenTextMesh;

    /// <summary>
    /// generateStars reads the first len entries, so len must not exceed this array's length.
    /// </summary>
    public tk2dSprite[] stars;

    public tk2dSprite soundFxSprite;

    public tk2dSprite instructionAnimSprite;
    public tk2dSprite completeSpriteLable;

    public tk2dSpriteCollectionData anim1;
    public tk2dSpriteCollectionData anim2;

    public SpriteRenderer transitionSprite;
    public SpriteRenderer blackMask;
    /// <summary>
    /// Shared by IncreaseOpacity and DecreaseOpacity; each reads the mask's current colour into it
    /// before changing alpha.
    /// </summary>
    Color maskColor;

    public GameObject nextButton;
    /// <summary>
    /// Best saved move count for the loaded level, or 0 when none is stored; 0 makes the move label
    /// show "--".
    /// </summary>
    private int bestMove;

    /// <summary>
    /// Cleared by HomeButtonClicked so a running instructionAnim stops at its next frame;
    /// instructionAnim sets it back to true.
    /// </summary>
    bool isPlayAnim = true;

    public AudioClip EngineStart;

    public GameObject RateLevel;
    public GameObject RateStart;


    public GameObject[] SoundObjects;

    public Transform SoundButton;

    public tk2dSprite bt5;
    public tk2dSprite bt6;
    public tk2dSprite bt7;
    public tk2dSprite bt4;

    void Awake()
    {
        // Makes this component the shared instance; a later GameManager would replace it.
        instance = this;
        Application.targetFrameRate = 60;
    }

    void OnEnable()
    {
        // Subscribes only while enabled, and OnDisable removes the handler, so a disabled manager
        // gets no level-complete calls.
        DragableObject.levelComplete += OnLevelComplete;
    }

    void OnDisable()
    {
        DragableObject.levelComplete -= OnLevelComplete;
    }

    /// <summary>
    /// Zero-based level index within currentWorld, not an index into levels.
    /// </summary>
    int currentLoadedLevel = 0;
    int currentWorld;
    int sumLevel;

    bool isRequestedAds;
    bool isRequestedRewardVideo;

    bool isRequestedUnityAdVideo;
    bool isClickHint;

    // Use this for initialization
    void Start()
    {
        // -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen awake during play.
        Screen.sleepTimeout = -1;

        currentLoadedLevel = 0;

        DisplayStartScreen();

        Debug.Log("Sound " + PlayerPrefs.GetInt("TAG_UNBLOCK_SOUNDFX"));

        // A stored 1 turns music and all SoundObjects on, and any other stored value turns them
        // off; with no key saved, soundFx stays true and the audio is left unchanged.
        if (PlayerPrefs.HasKey("TAG_UNBLOCK_SOUNDFX"))
        {
            if (PlayerPrefs.GetInt("TAG_UNBLOCK_SOUNDFX") == 1)
            {
                // playOnAwake only affects these sources when they next start, so already playing
                // sounds are not stopped here.
                foreach (var item in SoundObjects)
                {
                    item.GetComponent<AudioSource>().playOnAwake = true;
                }
                soundFxSprite.SetSprite("Music_On");
                soundFx = true;
                audioSource.mute = false;
                audioSource.Play();
            }
            else
            {
                foreach (var item in SoundObjects)
                {
                    item.GetComponent<AudioSource>().playOnAwake = false;
                }
                soundFxSprite.SetSprite("Music_Off");
                soundFx = false;
                audioSource.mute = true;
                audioSource.Stop();
            }
        }
        else
        {
            soundFx = true;
        }

        Debug.Log("Sound " + PlayerPrefs.GetInt("TAG_UNBLOCK_SOUNDFX"));

        // The rate prompt can then appear at most once per session (see OnLevelComplete).
        isShowRate = false;


    }




    #region UI Callbacks

    //Screens transition callbacks
    public void OnStartButtonClick(Transform objTransform)
    {
        // Fades from the start screen to world selection, switches music to the level-selection
        // clip and refreshes the world labels.
        MenuChange(startScreenRef, selectWorldScreenRef);
        audioSource.Stop();
        audioSource.clip = levelSelectionClip;
        audioSource.Play();
        setUpViewWorld();
    }
   
        /// <summary>
        /// Reads the completed count for worlds 0 to 7 from PlayerPrefs keys "LevelCompleted0" to
        /// "LevelCompleted7" (0 when unset) and shows it against 50 for the first four worlds and
        /// 100 for the rest.
        /// </summary>
        public  void setUpViewWorld ( ){
          int leverCompleted0 = PlayerPrefs.GetInt("LevelCompleted0");
        int leverCompleted1 = PlayerPrefs.GetInt("LevelCompleted1");
        int leverCompleted2 = PlayerPrefs.GetInt("LevelCompleted2");
        int leverCompleted3 = PlayerPrefs.GetInt("LevelCompleted3");
        int leverCompleted4 = PlayerPrefs.GetInt("LevelCompleted4");
        int leverCompleted5 = PlayerPrefs.GetInt("LevelCompleted5");
        int leverCompleted6 = PlayerPrefs.GetInt("LevelCompleted6");
        int leverCompleted7 = PlayerPrefs.GetInt("LevelCompleted7");
        worldCity1TextMesh.text = "Level " + leverCompleted0 + "/50";
        worldCity2TextMesh.text= "Level " + leverCompleted1 + "/50";
        worldForest1TextMesh.text = "Level " + leverCompleted2 + "/50";
        worldForest2TextMesh.text = "Level " + leverCompleted3 + "/50";
        worldPyramidTextMesh.text = "Level " + leverCompleted4 + "/100";
        worldArabTextMesh.text =  "Level " + leverCompleted5 + "/100";
        worldNorthIceTextMesh.text =  "Level " + leverCompleted6 + "/100";
        worldHalloWeenTextMesh.text =  "Level " + leverCompleted7+ "/100";
        // Each later world button is recoloured only when every earlier one is; for example bt5
        // changes only if world 3 has at least 49 and world 4 at least 99, matching the unlock
        // check in OnPlayButtonClick.
        if (leverCompleted3 >= 49)
        {
            bt4.color = new Color(255, 255, 255, 255);
            if (leverCompleted4 >= 99)
            {
                bt5.color = new Color(255, 255, 255, 255);

                if (leverCompleted5 >= 99)
                {
                    bt6.color = new Color(255, 255, 255, 255);
                    if (leverCompleted6 >= 99)
                    {
                        bt7.color = new Color(255, 255, 255, 255);
                    }
                }
            }
        }
    }

    public void OnPlayButtonClick(Transform objTransform)
    {

        // Children 3 to 10 of the level-selection screen are the per-world panels; all are hidden
        // first so exactly one is shown below.
        selectLevelScreenRef.transform.GetChild(3).gameObject.SetActive(false);
        selectLevelScreenRef.transform.GetChild(4).gameObject.SetActive(false);
        selectLevelScreenRef.transform.GetChild(5).gameObject.SetActive(false);
        selectLevelScreenRef.transform.GetChild(6).gameObject.SetActive(false);
        selectLevelScreenRef.transform.GetChild(7).gameObject.SetActive(false);
        selectLevelScreenRef.transform.GetChild(8).gameObject.SetActive(false);
        selectLevelScreenRef.transform.GetChild(9).gameObject.SetActive(false);
        selectLevelScreenRef.transform.GetChild(10).gameObject.SetActive(false);




        // The clicked button's name picks the world; any name not matched here falls through to
        // world 7.
        if (objTransform.name == "SelectCity1")
        {
            currentWorld = 0;
            selectLevelScreenRef.transform.GetChild(3).gameObject.SetActive(true);
        }
        else if (objTransform.name == "SelectCity2")
        {
            currentWorld = 1;
            selectLevelScreenRef.transform.GetChild(4).gameObject.SetActive(true);
        }
        else if (objTransform.name == "SelectForest1")
        {
            currentWorld = 2;
            selectLevelScreenRef.transform.GetChild(5).gameObject.SetActive(true);
        }

        else if (objTransform.name == "SelectForest2")
        {
            currentWorld = 3;
            selectLevelScreenRef.transform.GetChild(6).gameObject.SetActive(true);
        }

        else if (objTransform.name == "SelectPyramid")
        {
            currentWorld = 4;
            selectLevelScreenRef.transform.GetChild(7).gameObject.SetActive(true);
        }

        else if (objTransform.name == "SelectArab")
        {
            currentWorld = 5;
            selectLevelScreenRef.transform.GetChild(8).gameObject.SetActive(true);
        }
        else if (objTransform.name == "SelectIce")
        {
            currentWorld = 6;
            selectLevelScreenRef.transform.GetChild(9).gameObject.SetActive(true);
        }
        else
        {
            currentWorld = 7;
            selectLevelScreenRef.transform.GetChild(10).gameObject.SetActive(true);
        }
        // Worlds 0 to 3 always open; later worlds open only when the previous world's completed
        // count reaches sumLevel.
        if (currentWorld < 4)
        {
            // WorldCurrent is written first, then LevelManager builds the level list, and only
            // then does the screen fade to it.
            PlayerPrefs.SetInt("WorldCurrent", currentWorld);
            LevelManager.instance.OnLoadListLevel();
            MenuChange(selectWorldScreenRef, selectLevelScreenRef);
            audioSource.Stop();
            audioSource.clip = levelSelectionClip;
            audioSource.Play();
        }
        else
        {
            // For world 5 this reads "LevelCompleted4", the count of the world before it.
            string nameLevelWorldSave = "LevelCompleted" + (currentWorld - 1);
            Debug.Log("String nameLevelWorldSave la " + nameLevelWorldSave);
            int levelUnlock = PlayerPrefs.GetInt(nameLevelWorldSave);
            Debug.Log("String levelUnlock la " + levelUnlock);

            // Only world 4 reaches this branch with a threshold of 49, because world 3 has 50
            // levels; worlds 5 to 7 follow 100-level worlds and need 99. If the check fails,
            // nothing happens and the world screen stays open.
            if (currentWorld <= 4)
            {
                sumLevel = 49;
            }
            else
            {
                sumLevel = 99;
            }

            if (levelUnlock >= sumLevel)
            {
                PlayerPrefs.SetInt("WorldCurrent", currentWorld);
                LevelManager.instance.OnLoadListLevel();
                MenuChange(selectWorldScreenRef, selectLevelScreenRef);
                audioSource.Stop();
                audioSource.clip = levelSelectionClip;
                audioSource.Play();
            }
        }
    }

    public void OnRateLevelCompleteScreen()
    {
        RateLevel.SetActive(true);
    }

    public void OnQuitGame()
    {
        Application.Quit();
    }

    public void OnRateStartScreen()
    {
        RateStart.SetActive(true);
    }

    public void LevelCompleteBack()
    {
        selectLevelScreenRef.SetActive(true);
        levelCompleteScreen.SetActive(false);
    }



    public void OnToggleSound(Transform objTransform)
    {
        // Expects a child named "ButtonGraphic" with a tk2dSprite under the clicked button.
        tk2dSprite soundSprite = objTransform.Find("ButtonGraphic").GetComponent<tk2dSprite>();
        // Flips the current setting and saves it as 0 or 1 under the same key that Start reads, so
        // the choice survives a restart.
        if (soundFx)
        {
            soundSprite.SetSprite("Music_Off");
            foreach (var item in SoundObjects)
            {
                item.GetComponent<AudioSource>().playOnAwake = false;
            }
            soundFx = false;
            audioSource.mute = true;
            audioSource.Stop();
            PlayerPrefs.SetInt("TAG_UNBLOCK_SOUNDFX", 0);
        }
        else
        {
            soundSprite.SetSprite("Music_On");
            foreach (var item in SoundObjects)
            {
                item.GetComponent<AudioSource>().playOnAwake = true;
            }
            PlayerPrefs.SetInt("TAG_UNBLOCK_SOUNDFX", 1);
            audioSource.mute = false;
            soundFx = true;
            audioSource.Play();
        }
        Debug.Log("Sound " + PlayerPrefs.GetInt("TAG_UNBLOCK_SOUNDFX"));
    }

    private void EmptyCallback()
    {

    }
    //Level generaton callbacks


    //When a level is completed
    public bool OnLevelComplete()
    {
        // Logs world and level as 1-based numbers, e.g. world index 2 and level index 4 give
        // "World 3_Level5".
        BaseVG.LogEvent("World " + (currentWorld + 1) + "_Level" + (currentLoadedLevel + 1), string.Empty + (currentLoadedLevel + 1));

        // endgameCount starts at 1 and is shared with OnResetButtonClick, so an interstitial shows
        // on every third of these calls combined: at counts 3, 6, 9 and so on.
        if (endgameCount % 3 == 0)
        {
            AdsUnityClient._instance.ShowInters();
        }

        endgameCount++;
        // The finished move count is the number of recorded moves still on the undo list.
        numberLevelCompleteTextMesh.text = string.Empty + instaceObjectHandler.Count;
        // The next button is hidden on the last level of a world: index 49 for the 50-level worlds
        // and 99 for the 100-level worlds.
        if (currentWorld < 4)
        {
            if (currentLoadedLevel >= 49)
            {
                nextButton.SetActive(false);
                Debug.Log("false");
            }
            else
            {
                nextButton.SetActive(true);
            }
        }
        else
        {
            if (currentLoadedLevel >= 99)
            {
                nextButton.SetActive(false);
                Debug.Log("false");
            }
            else
            {
                nextButton.SetActive(true);
            }
        }
        // Saves the new count only when no best exists or it beats the stored one; bestMove itself
        // is refreshed on the next LoadLevel.
        if (bestMove == 0 || instaceObjectHandler.Count < bestMove)
        {
            PlayerPrefs.SetInt("BestMove" + currentWorld + "_" + currentLoadedLevel, instaceObjectHandler.Count);
        }
        audioSource.Stop();
        audioSource.PlayOneShot(gameCompleteClip);
        // The gameplay screen is faded out and the complete screen in; the level object itself
        // stays active.
        MenuChange(gamePlayScreen, levelCompleteScreen);
        int israteNumber = PlayerPrefs.GetInt("Israte");
        if (israteNumber != 1)
        {
            // Unless the player has rated (Israte = 1), the prompt opens on zero-based levels 10,
            // 21, 32 and so on, i.e. every eleventh level, at most once per session.
            if (
            (currentLoadedLevel % 11 == 10)
            && !isShowRate)
            {
                isShowRate = true;
                rateAppScreen.SetActive(true);
            }
        }

        // levelMoves is fixed at 1, so this block writes 1 when the key is missing and otherwise
        // only raises a stored value below 1 up to 1.
        int levelMoves = 1;

        if (PlayerPrefs.HasKey("TAG_UNBLOCKCAR_LEVELMOVES_FOR" + currentLoadedLevel))
        {
            int bestLevelMoves = PlayerPrefs.GetInt("TAG_UNBLOCKCAR_LEVELMOVES_FOR" + currentLoadedLevel);
            if (levelMoves > bestLevelMoves)
            {
                PlayerPrefs.SetInt("TAG_UNBLOCKCAR_LEVELMOVES_FOR" + currentLoadedLevel, levelMoves);
            }
        }
        else
        {
            PlayerPrefs.SetInt("TAG_UNBLOCKCAR_LEVELMOVES_FOR" + currentLoadedLevel, levelMoves);
        }
        return true;
    }

    //When a move is made, add it to the list
    public void ObjectMotionCapture(Transform currTransform, Vector3 pos)
    {

        // Records the moved object and the position it held, which UndoMethod restores later.
        instaceObjectHandler.Add(new ObjectHandler(currTransform, pos));
        // Label format is "Move-<count>/<best>", e.g. "Move-3/12", or "Move-3/--" with no saved
        // best.
        levelMovesTextMesh.text = "Move-" + instaceObjectHandler.Count + "/" + (bestMove == 0 ? "--" : string.Empty + bestMove);
    }

    #endregion UI Callbacks

    #region Level Generation and Unload

    //level select button callbacks
    public void OnLevelSelect(Transform obj)
    {
        Debug.Log("aud");
        // Uses the AudioSource on this GameObject, which GetComponent returns and which may differ
        // from the audioSource field; the engine clip plays only when sound is on.
        GetComponent<AudioSource>().clip = EngineStart;
        if (soundFx)
        {
            GetComponent<AudioSource>().Play();
        }
        // Unloads the previous level while currentLoadedLevel still points at it, before LoadLevel
        // overwrites the index.
        UnloadLevel();
        StartCoroutine(levelSelectionScreenAnimator());
        // Level buttons are named by 1-based number, so a button named "7" loads index 6; a
        // non-numeric name makes int.Parse throw.
        LoadLevel(int.Parse(obj.name) - 1);

    }



    //Home Button
    public void HomeButtonClicked()
    {
        isPlayAnim = false;
        DisplayStartScreen();
        audioSource.Stop();
        audioSource.clip = menuBgClip;
        audioSource.Play();
    }

    //Undo button 
    public void UndoMethod(Transform obj)
    {
        if (instaceObjectHandler.Count > 0)
        {
            // Copies the newest record, puts its object back at the stored position, then drops
            // the record and updates the label.
            var obStructure = new ObjectHandler(instaceObjectHandler[instaceObjectHandler.Count - 1] as ObjectHandler);
            Transform currObj = obStructure.boxObject;
            currObj.position = obStructure.position;
            instaceObjectHandler.RemoveAt(instaceObjectHandler.Count - 1);
            levelMovesTextMesh.text = "Move-" + instaceObjectHandler.Count + "/" + (bestMove == 0 ? "--" : string.Empty + bestMove);
        }
    }

    public int GetCurrentLevelMoves()
    {
        return instaceObjectHandler.Count;
    }

    public void OnBackWorldButtonClick()
    {
        MenuChange(selectLevelScreenRef, selectWorldScreenRef);
        audioSource.Stop();
        audioSource.clip = levelSelectionClip;
        audioSource.Play();
        setUpViewWorld();
    }

    public void OnBackButtonClick()
    {
            popupHint.SetActive(false);

        // Counted here; the counter is not read anywhere in this class.
        countBack++;

        MenuChange(gamePlayScreen, selectLevelScreenRef);
        // Starts the fade back to level selection while the coroutine unloads the level and hides
        // gameplay.
        StartCoroutine(levelSelectionScreenReverseAnim());
        audioSource.Stop();
        audioSource.clip = levelSelectionClip;
        audioSource.Play();
    }

    //Level reset method
    public void OnResetButtonClick(Transform obj)
    {
        // Subscribers reset first, then the same level is unloaded and reloaded, which also clears
        // the move list.
        if (resetLevel != null)
        {
            resetLevel();
        }

        if(endgameCount % 3 == 0)
        {
            AdsUnityClient._instance.ShowInters();
        }
        endgameCount++;

        UnloadLevel();
        LoadLevel(currentLoadedLevel);
        levelMovesTextMesh.text = "Move-" + instaceObjectHandler.Count + "/" + (bestMove == 0 ? "--" : string.Empty + bestMove);
    }


    public void OnAcceptShowAdsButtonClick()
    {
        isClickHint = true;
        countHint++;
        // Plays a rewarded video; OnRewardCallback reveals the hint when it is earned, and the
        // second callback, EmptyCallback, does nothing.
        MonoSingleton<BaseVG>.Instance.ShowRewardedVideo(AdsNameSpace.Gift, new BaseVG.RewardedCallback(OnRewardCallback), new BaseVG.RewardedCallback(EmptyCallback));
        SocialManager.Instance.appevents_stage(string.Empty + countHint);
        BaseVG.LogEvent(string.Empty + countHint);
    }

    /// <summary>
    /// Set once a reward has been earned for the current level; LoadLevel clears it, so each level
    /// needs its own video.
    /// </summary>
    bool isWatched;

    private void OnRewardCallback()
    {
        isWatched = true;
        popupHint.SetActive(false);
        if(currentWorld < 4)
        {
            // Child 0 of a level holds the hint; its children from index 2 on get sorting order 1
            // so they draw above order 0.
            GameObject level = levels[currentLoadedLevel + 50 * currentWorld].gameObject;
            level.transform.GetChild(0).gameObject.SetActive(true);

            for (int i = 2; i < level.transform.GetChild(0).childCount; i ++)
            {
                level.transform.GetChild(0).GetChild(i).GetComponent<tk2dSprite>().SortingOrder = 1;
            }
        }
        else
        {
            // Same index rule as LoadLevel for worlds 4 to 7, e.g. world 5, level 3 gives 3 + 250
            // + 50 = 303.
            GameObject level = levels[currentLoadedLevel + 50 * currentWorld + 50 * (currentWorld - 4)].gameObject;
            level.transform.GetChild(0).gameObject.SetActive(true);

            for (int i = 2; i < level.transform.GetChild(0).childCount; i++)
            {
                level.transform.GetChild(0).GetChild(i).GetComponent<tk2dSprite>().SortingOrder = 1;
            }
        }
    }



    public void OnHiddenPopupShowAds()
    {
        popupHint.SetActive(false);
    }

    public void OnHintButtonClick()
    {
        // After a video was watched for this level, pressing hint shows it again without another
        // ad.
        if (isWatched)
        {
            OnRewardCallback();
        }
        else
        {
            popupHint.SetActive(true);
        }
        
    }

    public void OnHiddenHint()
    {
        isClickHint = false;
        if (currentWorld < 4)
        {
            // Hides the hint child only; the level object stays active.
            GameObject level = levels[currentLoadedLevel + 50 * currentWorld].gameObject;
            level.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            GameObject level = levels[currentLoadedLevel + 50 * currentWorld + 50 * (currentWorld - 4)].gameObject;
            level.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    bool LoadNextLevel()
    {
        if (currentWorld < 4)
        {
            // The check ensures index + 1 still exists in levels, e.g. with 600 entries a current
            // index of 599 fails and false is returned.
            if (levels.Length - 1 > currentLoadedLevel + 50 * currentWorld)
            {
                GetComponent<AudioSource>().clip = EngineStart;
                if (soundFx)
                {
                    GetComponent<AudioSource>().Play();
                }
                // Runs the reset path first, which reloads the current level and may show an
                // interstitial, before that level is hidden and the next is loaded.
                OnResetButtonClick(this.transform);
                levelCompleteScreen.SetActive(false);
                levels[currentLoadedLevel + 50 * currentWorld].gameObject.SetActive(false);
                // The prefix increment updates currentLoadedLevel before LoadLevel receives it.
                LoadLevel(currentLoadedLevel += 1);
                return true;
            }
        }
        else
        {
            if (levels.Length - 1 > currentLoadedLevel + 50 * currentWorld + 50 * (currentWorld - 4))
            {

                GetComponent<AudioSource>().clip = EngineStart;
                if (soundFx)
                {
                    GetComponent<AudioSource>().Play();
                }
                OnResetButtonClick(this.transform);
                levelCompleteScreen.SetActive(false);
                levels[currentLoadedLevel + 50 * currentWorld + 50 * (currentWorld - 4)].gameObject.SetActive(false);
                LoadLevel(currentLoadedLevel += 1);
                return true;
            }
        }





        return false;
    }

    //Next/Prev buttons
    public void OnPlayAgainClick(Transform obj)
    {
        levelCompleteScreen.SetActive(false);
        OnResetButtonClick(obj);
    }


    //level load and unload

    void LoadLevel(int levelNumber)
    {
        // Clears the static move history so undo and counts start fresh for the new level.
        instaceObjectHandler.Clear();
        currentLoadedLevel = levelNumber;
        isWatched = false;
        if (currentWorld < 4)
        {
            // Worlds 0 to 3 have 50 levels each, so world 2, level 7 is index 107.
            levels[levelNumber + 50 * currentWorld].gameObject.SetActive(true);
        }
        else
        {
            // Worlds 4 and up have 100 levels each and start at index 200, so the index equals
            // level + 100 * world - 200.
            levels[levelNumber + 50 * currentWorld + 50 * (currentWorld - 4)].gameObject.SetActive(true);
        }
        gamePlayScreen.SetActive(true);
        // Uses the same "BestMove<world>_<level>" key that OnLevelComplete writes, with 0 when
        // nothing is stored.
        bestMove = PlayerPrefs.GetInt("BestMove" + currentWorld + "_" + currentLoadedLevel, 0);
        levelMovesTextMesh.text = "Move-0/" + (bestMove == 0 ? "--" : string.Empty + bestMove);
        // Shows the level as 1-based, e.g. index 0 as "Level-1".
        levelTextMesh.text = "Level-" + (currentLoadedLevel + 1);
        audioSource.Stop();
        audioSource.clip = gameSceneClip;
        audioSource.Play();


    }

    void UnloadLevel()
    {
        if (GameManager.resetLevel != null)
            GameManager.resetLevel();

        // Must run before currentLoadedLevel or currentWorld change, or the wrong level object
        // would be hidden.
        if (currentWorld < 4)
        {
            levels[currentLoadedLevel + 50 * currentWorld].gameObject.SetActive(false);
        }
        else
        {
            levels[currentLoadedLevel + 50 * currentWorld + 50 * (currentWorld - 4)].gameObject.SetActive(false);
        }
        gamePlayScreen.SetActive(false);
    }

    #endregion Level Generation and Unload

    #region Screen change
    void DisplayLevelSelectionScreen()
    {
        UnloadAllScreens();
        selectLevelScreenRef.SetActive(true);
    }
    void DisplayStartScreen()
    {
        UnloadAllScreens();
        startScreenRef.SetActive(true);
        // Fading from the start screen to itself gives the fade-in and fade-out with that screen
        // left active.
        MenuChange(startScreenRef, startScreenRef);
    }

    void UnloadAllScreens()
    {
        // The gameplay screen is not in this list; it is hidden by UnloadLevel instead.
        startScreenRef.SetActive(false);
        selectWorldScreenRef.SetActive(false);
        selectLevelScreenRef.SetActive(false);
        levelCompleteScreen.SetActive(false);
    }

    #endregion Screen change

    #region Load and Unload Levels
    /// <summary>
    /// Same as LoadNextLevel but without the engine sound.
    /// </summary>
    bool LoadLevel()
    {
        if (currentWorld < 4)
        {
            if (levels.Length - 1 > currentLoadedLevel + 50 * currentWorld)
            {
                OnResetButtonClick(this.transform);
                levelCompleteScreen.SetActive(false);
                levels[currentLoadedLevel + 50 * currentWorld].gameObject.SetActive(false);
                LoadLevel(currentLoadedLevel += 1);
                return true;
            }
        }
        else
        {
            if (levels.Length - 1 > currentLoadedLevel + 50 * currentWorld + 50 * (currentWorld - 4))
            {
                OnResetButtonClick(this.transform);
                levelCompleteScreen.SetActive(false);
                levels[currentLoadedLevel + 50 * currentWorld + 50 * (currentWorld - 4)].gameObject.SetActive(false);
                LoadLevel(currentLoadedLevel += 1);
                return true;
            }
        }

        return false;
    }

    bool LoadPrevLevel()
    {
        // Index 0 has no previous level, so false is returned and nothing changes.
        if (currentLoadedLevel > 0)
        {
            GetComponent<AudioSource>().clip = EngineStart;
            if (soundFx)
            {
                GetComponent<AudioSource>().Play();
            }
            OnResetButtonClick(this.transform);
            levelCompleteScreen.SetActive(false);
            if (currentWorld < 4)
            {
                levels[currentLoadedLevel + 50 * currentWorld].gameObject.SetActive(false);
            }
            else
            {
                levels[currentLoadedLevel + 50 * currentWorld + 50 * (currentWorld - 4)].gameObject.SetActive(false);
            }


            // The prefix decrement updates currentLoadedLevel before it is passed in.
            LoadLevel(currentLoadedLevel -= 1);
            return true;
        }
        return false;
    }

    #endregion Load and Unload Levels

    #region Parse Json
    void ParseJson(string strJson)
    {

        Debug.Log("x laf : " + strJson);

        // Parses with SimpleJSON and reads the "adsUnity_Car1Android" field as an integer;
        // int.Parse throws if its text is not a number.
        var n = JSON.Parse(strJson);

        adsUnity = int.Parse(n["adsUnity_Car1Android"]);
        Debug.Log("adsUnityf : " + adsUnity);
    }
    #endregion

    #region Animation

    //Levelscreen Animator
    IEnumerator startScreenAnimator()
    {
        startScreenRef.SetActive(false);
        // Yielding 0 makes the coroutine end on the next frame, so the screen is only hidden, not
        // animated.
        yield return 0;
    }

    IEnumerator levelSelectionScreenAnimator()
    {
        selectLevelScreenRef.SetActive(false);
        yield return 0;
    }

    IEnumerator levelSelectionScreenReverseAnim()
    {
        UnloadLevel();
        gamePlayScreen.SetActive(false);
        yield return 0;
    }

    IEnumerator generateStars(float time, int len)
    {
        // For each of the first len stars: a 0.01 s pause, a particle burst at the star that is
        // destroyed after 2 s, then a pause of time seconds.
        for (int i = 0; i < len; i++)
        {
            Vector3 pos = stars[i].transform.position;
            pos.z -= 2;
            yield return new WaitForSeconds(0.01f);
            Destroy(Instantiate(gameCompleteParticles, stars[i].transform.position, Quaternion.identity), 2f);
            yield return new WaitForSeconds(time);
        }
    }

    IEnumerator instructionAnim(float _waitTime)
    {
        // Frame "1" comes from anim1; frames 2 to 5 are also named in anim1, and from 6 to 10 the
        // collection switches to anim2.
        instructionAnimSprite.Collection = anim1;
        instructionAnimSprite.SetSprite("1");
        yield return new WaitForSeconds(_waitTime);
        isPlayAnim = true;
        for (int i = 2; i < 11; i++)
        {
            if (!isPlayAnim)
                break;
            if (i > 5)
            {
                instructionAnimSprite.Collection = anim2;
            }
            instructionAnimSprite.SetSprite(i + string.Empty);
            yield return new WaitForSeconds(_waitTime);
        }
        yield return 0;
    }

    IEnumerator DoTransitionEffect()
    {
        float i = 0;

        // Alpha rises by frame time, so the fade to black takes about one second, holds 0.3 s,
        // then falls back the same way.
        while (i < 1)
        {
            i += Time.deltaTime;
            transitionSprite.color = new Color(0, 0, 0, i);
            yield return 0;
        }
        yield return new WaitForSeconds(0.3f);
        while (i > 0)
        {
            i -= Time.deltaTime;
            transitionSprite.color = new Color(0, 0, 0, i);
            yield return 0;
        }
    }

    /// <summary>
    /// Screen changes go through this fade, so the swap happens only once the mask is fully black.
    /// </summary>
    public void MenuChange(GameObject current, GameObject target)
    {
        StartCoroutine(IncreaseOpacity(current, target));
    }

    /// <summary>
    /// Adds 0.05 alpha each frame by starting a new copy of itself, so from 0 the mask needs about
    /// 20 frames to reach 1 before the screens swap.
    /// </summary>
    IEnumerator IncreaseOpacity(GameObject current, GameObject target)
    {
        yield return 0;
        maskColor = blackMask.color;
        maskColor.a += 0.05f;
        blackMask.color = maskColor;
        if (maskColor.a < 1)
            StartCoroutine(IncreaseOpacity(current, target));
        else
        {
            // The swap happens while the mask is opaque, so the switch itself is not visible.
            current.SetActive(false);
            target.SetActive(true);
            StartCoroutine(DecreaseOpacity());
        }
    }

    IEnumerator DecreaseOpacity()
    {
        yield return 0;
        // Takes 0.05 alpha off per frame until it is 0 or below; a new MenuChange during a fade
        // works on the same mask colour.
        maskColor = blackMask.color;
        maskColor.a -= 0.05f;
        blackMask.color = maskColor;
        if (maskColor.a > 0)
            StartCoroutine(DecreaseOpacity());
    }
    #endregion
    /// <summary>
    /// Static, so the move history is shared by every GameManager and lasts for the whole session;
    /// it holds ObjectHandler entries in move order.
    /// </summary>
    public static IList instaceObjectHandler = new ArrayList();
    int[] levelMovesStars = new int[200];
    /// <summary>
    /// Starts at 1 so the first interstitial appears on the third level finish or reset.
    /// </summary>
    int endgameCount = 1;
    bool isShowRate;
}

/// <summary>
/// Holds one recorded move: the moved object and the position to put it back at on undo.
/// </summary>
public class ObjectHandler
{
    public Transform boxObject;
    public Vector3 position;

    public ObjectHandler(Transform obj, Vector3 pos)
    {
        boxObject = obj;
        position = pos;
    }

    /// <summary>
    /// Copies both fields of another record; the Transform is the same object, not a clone.
    /// </summary>
    public ObjectHandler(ObjectHandler obj)
    {
        boxObject = obj.boxObject;
        position = obj.position;
    }

    public ObjectHandler getboxObject()
    {
        return this;
    }
}
