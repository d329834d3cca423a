/*
 * Shows one mission's button by reading its saved progress from PlayerPrefs each time the object
 * is enabled, and starts that mission when clicked. On enable, CheckMissionStatus loads
 * missionStatus and missionSelected first, because SetButtonState uses both to pick the locked,
 * active or complete look. It also picks which difficulty and selection markers to show.
 * GoToMission saves the mission and difficulty, then loads the scene, but only after
 * ShowActiveState has set buttonIsActive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MissionButton : MonoBehaviour
{
    [Space(0, order = 0)]
    [Header("-------------------- BASIC", order = 1)]
    [Space(5, order = 2)]
    [SerializeField] int missionNum;
    /// <summary>
    /// Progress value read from the "level" + missionNum key: 0 when nothing is stored, and above 3
    /// counts as complete.
    /// </summary>
    int missionStatus;
    /// <summary>
    /// Chosen difficulty saved under the "...Selected" key; it defaults to 1.
    /// </summary>
    int missionSelected;
    bool buttonIsActive;
    [SerializeField] string sceneName;
    [SerializeField] int lockedByLevel;
    [SerializeField] bool isUnlockedByRank;
    [SerializeField] int lockedByRankNumber;

    [Space(0, order = 0)]
    [Header("-------------------- LOADING ANIM (DRAG IN)", order = 1)]
    [Space(5, order = 2)]
    [SerializeField] GameObject LoadingAnimation;

    [Space(0, order = 0)]
    [Header("-------------------- SPRITES", order = 1)]
    [Space(5, order = 2)]
    [SerializeField] Sprite MissionSprite;

    [Space(0, order = 0)]
    [Header("-------------------- IMAGES", order = 1)]
    [Space(5, order = 2)]
    [SerializeField] Image MissionImageActive;
    [SerializeField] Image MissionImageComplete;



    [Space(0, order = 0)]
    [Header("-------------------- GAMEOBJECTS", order = 1)]
    [Space(5, order = 2)]
    [SerializeField] GameObject ActiveGameobject;
    [SerializeField] GameObject LockedGameobject;
    [SerializeField] GameObject CompleteGameobject;

    [Space(0, order = 0)]
    [Header("-------------------- TEXT", order = 1)]
    [Space(5, order = 2)]
    [SerializeField] Text MissionNumText;
    [SerializeField] Text MissionActiveText;
    [SerializeField] Text MissionLockedText;
    [SerializeField] Text MissionCompleteText;

    [Space(0, order = 0)]
    [Header("-------------------- DIFFICULTY GAMEOBJECTS", order = 1)]
    [Space(5, order = 2)]
    [SerializeField] GameObject Difficulty1UnlockedGameobject;
    [SerializeField] GameObject Difficulty2UnlockedGameobject;
    [SerializeField] GameObject Difficulty3UnlockedGameobject;
    [SerializeField] GameObject Difficulty4UnlockedGameobject;
    [SerializeField] GameObject Difficulty1Gameobject;
    [SerializeField] GameObject Difficulty2Gameobject;
    [SerializeField] GameObject Difficulty3Gameobject;
    [SerializeField] GameObject Difficulty4Gameobject;

    [Space(0, order = 0)]
    [Header("-------------------- SELECT GAMEOBJECTS", order = 1)]
    [Space(5, order = 2)]
    [SerializeField] GameObject Select1Gameobject;
    [SerializeField] GameObject Select2Gameobject;
    [SerializeField] GameObject Select3Gameobject;
    [SerializeField] GameObject Select4Gameobject;


    private void OnEnable()
    {
        CheckMissionStatus();
        SetButtonState();
    }

    void CheckMissionStatus()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a mission never played reads status
        // 0.
        missionStatus = PlayerPrefs.GetInt("level" + missionNum);
        missionSelected = PlayerPrefs.GetInt("level" + missionNum + "Selected");

        // 0 means no selection was ever saved, so difficulty 1 is chosen and saved on the first
        // visit.
        if (missionSelected == 0)
        {
            missionSelected = 1;
            PlayerPrefs.SetInt("level" + missionNum + "Selected", 1);
            PlayerPrefs.Save();
        }
    }

    void SetButtonState()
    {
        HideAllStates();

        // The rank lock takes precedence: the level lock is checked only when rank locking is off
        // or its rank number is not positive.
        if (isUnlockedByRank && lockedByRankNumber > 0)
        {
            int currentRank = PlayerPrefs.GetInt("currentRank");

            // For example, lockedByRankNumber 3 with a stored rank of 2 locks the button; a
            // missing rank reads 0.
            if (currentRank < lockedByRankNumber)
            {
                LockedGameobject.SetActive(true);
                UpdateContent();
                // Returning here skips ShowActiveState and ShowSelected, so the markers stay
                // hidden after HideAllStates.
                return;
            }
        }

        else if (lockedByLevel > 0)
        {
            // The button stays locked until the mission numbered lockedByLevel has a nonzero saved
            // status.
            int lockLevel = PlayerPrefs.GetInt("level" + lockedByLevel);

            if (lockLevel == 0)
            {
                LockedGameobject.SetActive(true);
                UpdateContent();
                return;
            }
        }

        // Every branch calls ShowActiveState; only a status above 3 also turns on the complete
        // overlay.
        if (missionStatus > 3)
        {
            CompleteGameobject.SetActive(true);
            ShowActiveState();
        }

        else if (missionStatus == 3)
        {
            ShowActiveState();
        }

        else if (missionStatus == 2)
        {
            ShowActiveState();
        }

        else if (missionStatus == 1)
        {
            ShowActiveState();
        }

        else
        {
            ShowActiveState();
        }

        UpdateContent();
        ShowSelected();
    }

    void UpdateContent()
    {
        MissionNumText.text = "MISSION " + missionNum;

        // missionNames is indexed by missionNum - 1, so mission 1 reads element 0, and missionNum
        // must be between 1 and the array length.
        string missionName = MissionData.Instance.GetComponent<MissionData>().missionNames[missionNum - 1];
        MissionActiveText.text = missionName;
        MissionLockedText.text = missionName;
        MissionCompleteText.text = missionName;

        MissionImageActive.GetComponent<Image>().sprite = MissionSprite;
        MissionImageComplete.GetComponent<Image>().sprite = MissionSprite;
    }

    /// <summary>
    /// Clears every state and marker, so repeated OnEnable calls rebuild the look from nothing
    /// rather than adding to an earlier one.
    /// </summary>
    void HideAllStates()
    {
        ActiveGameobject.SetActive(false);
        LockedGameobject.SetActive(false);
        CompleteGameobject.SetActive(false);

        Difficulty1Gameobject.SetActive(false);
        Difficulty2Gameobject.SetActive(false);
        Difficulty3Gameobject.SetActive(false);
        Difficulty4Gameobject.SetActive(false);

        Difficulty1UnlockedGameobject.SetActive(false);
        Difficulty2UnlockedGameobject.SetActive(false);
        Difficulty3UnlockedGameobject.SetActive(false);
        Difficulty4UnlockedGameobject.SetActive(false);

        HideAllSelected();
    }

    void HideAllSelected()
    {
        Select1Gameobject.SetActive(false);
        Select2Gameobject.SetActive(false);
        Select3Gameobject.SetActive(false);
        Select4Gameobject.SetActive(false);
    }

    void ShowSelected()
    {
        HideAllSelected();

        // Values above 3 show marker 4; anything below 2, including 0 or negatives, shows marker
        // 1.
        if (missionSelected > 3)
            Select4Gameobject.SetActive(true);
        else if (missionSelected == 3)
            Select3Gameobject.SetActive(true);
        else if (missionSelected == 2)
            Select2Gameobject.SetActive(true);
        else
            Select1Gameobject.SetActive(true);
    }

    /// <summary>
    /// The thresholds add up: status 2 turns on Difficulty1 and Difficulty2 plus unlocked markers 2
    /// and 3, while status 0 turns on only Difficulty1Unlocked.
    /// </summary>
    void ShowActiveState()
    {
        buttonIsActive = true;
        ActiveGameobject.SetActive(true);

        if (missionStatus > 3)
            Difficulty4Gameobject.SetActive(true);

        if (missionStatus > 2)
        {
            Difficulty3Gameobject.SetActive(true);
            Difficulty4UnlockedGameobject.SetActive(true);
        }

        if (missionStatus > 1)
        {
            Difficulty2Gameobject.SetActive(true);
            Difficulty3UnlockedGameobject.SetActive(true);
        }

        if (missionStatus > 0)
        {
            Difficulty1Gameobject.SetActive(true);
            Difficulty2UnlockedGameobject.SetActive(true);
        }

        if (missionStatus == 0)
        {
            Difficulty1UnlockedGameobject.SetActive(true);
        }
    }

    public void GoToMission()
    {
        if (buttonIsActive)
        {
            LoadingAnimation.SetActive(true);
            // Both values are saved before loading, so the next scene can read which mission and
            // difficulty were chosen.
            PlayerPrefs.SetInt("currentMission", missionNum);
            PlayerPrefs.SetInt("currentDifficulty", missionSelected);
            PlayerPrefs.Save();
            // The load runs asynchronously, with the loading animation already showing while it
            // proceeds.
            SceneManager.LoadSceneAsync(sceneName);
        }
    }

    /// <summary>
    /// Saves whatever int it is given and redraws only the selection markers; the lock and
    /// difficulty markers stay as they are until the next OnEnable.
    /// </summary>
    public void SetDifficulty(int numDifficulty)
    {
        missionSelected = numDifficulty;
        PlayerPrefs.SetInt("level" + missionNum + "Selected", missionSelected);
        PlayerPrefs.Save();
        ShowSelected();
    }
}
