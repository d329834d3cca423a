/*
 * At start, hides the assigned object when the saved "hasGameBeenRated" integer is above zero. A
 * missing key reads as 0, so the object stays visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideIfGameHasBeenRated : MonoBehaviour
{
     public GameObject ObjectToHide;


    // Use this for initialization
    void Start()
    {

             HideRateUsButton();
        
    }


    public void HideRateUsButton() {

          int intForHasGameBeenRated = PlayerPrefs.GetInt("hasGameBeenRated");

                if (intForHasGameBeenRated > 0) {
                ObjectToHide.SetActive(false);
                }

    }

}
