/*
 * Offers public take, show and hide screenshot methods and keeps references to the three related
 * button objects. When TakeScreenshotOnAwake is set, Awake calls the take method once as the
 * object wakes.
 */
using System.Collections;
using UnityEngine;

public class TakeScreenshot : MonoBehaviour
{
    public bool TakeScreenshotOnAwake = false;
    public GameObject TakeScreenshotButton;
    public GameObject ShowScreenshotButton;
    public GameObject HideScreenshotButton;

    void Awake()
    {
        if (TakeScreenshotOnAwake)
        {
            TimeToTakeAScreenshot();
        }

    }

    public void TimeToTakeAScreenshot()
    {
    }



    public void TimeToShowAScreenshot()
    {
    }

    public void TimeToHideScreenshot()
    {
    }

    IEnumerator DoScreenshot()
    {

        yield return new WaitForSeconds(1);
    }
}
