/*
 * When the inspector flag is set, Awake calls the public TimeToHideScreenshot, which other scripts
 * can also call directly.
 */
using UnityEngine;
using DG.Tweening;

public class HideScreenshotOnAwake : MonoBehaviour
{

    public bool HideTheScreenshotOnAwake;
    public GameObject HideScreenshotButton;

    void Awake() {
        if ( HideTheScreenshotOnAwake == true) {
             TimeToHideScreenshot();
        }
    }


    public void TimeToHideScreenshot() {

        

    }
}
