/*
 * Drives an end-of-level summary screen from two saved integers. A result above zero shows the win
 * texts and the next button; anything else shows the fail texts and the replay button. Start first
 * asks the screenshot canvas, if one exists, to show its screenshot. Replay reloads the saved
 * level by build index, next and back both return to the menu scene, and ButtonUpdatePlayer loads
 * a fixed scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Stores;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MissionSummaryManager : MonoBehaviour
{
    int LastLevelPlayed;
    int LastLevelResult;

    private GameObject ScreenshotShare;
    public GameObject buttonNext;
    public GameObject buttonReplay;

    public Text HeaderTextUI;
    public Text SubheaderTextUI;

    public string HeaderWin;
    public string SubheaderWin;

    public string HeaderFail;
    public string SubheaderFail;

    public string gotoMainMenuScene = "F2P-Main-Menu";

    // Use this for initialization
    void Start()
    {

         // The canvas is looked up by name, so it must be active in a loaded scene. When it is
         // absent, ShowScreenshot and HideScreenshot do nothing.
         ScreenshotShare = GameObject.Find("VSSHARE_ControllerCanvas");
        
         ShowScreenshot();


        // A missing key reads as 0. That counts as a fail, and replay then loads build index 0.
        LastLevelPlayed = PlayerPrefs.GetInt("lastLevelPlayed");
        LastLevelResult = PlayerPrefs.GetInt("lastLevelResult");

        if (LastLevelResult > 0)
        {

            buttonNext.SetActive(true);
            buttonReplay.SetActive(false);
            HeaderTextUI.text = HeaderWin;
            SubheaderTextUI.text = SubheaderWin;
        }
        else
        {
            buttonNext.SetActive(false);
            buttonReplay.SetActive(true);
            HeaderTextUI.text = HeaderFail;
            SubheaderTextUI.text = SubheaderFail;
        }
    }


    public void ButtonReplayMission()
    {
        SceneManager.LoadScene(LastLevelPlayed);
    }

    public void ButtonNextMission()
    {
        SceneManager.LoadScene(gotoMainMenuScene);
    }

    public void ButtonBack()
    {
         SceneManager.LoadScene(gotoMainMenuScene);
    }


    public void ButtonUpdatePlayer() {
         SceneManager.LoadScene("Steam-Player");
    }

    public void ShowScreenshot()
    {

        if (ScreenshotShare != null)
        {
            ScreenshotShare.GetComponent<TakeScreenshot>().TimeToShowAScreenshot();
        }

    }


    public void HideScreenshot()
    {

        if (ScreenshotShare != null)
        {
            ScreenshotShare.GetComponent<TakeScreenshot>().TimeToHideScreenshot();
        }

    }


}
