using UnityEngine;
using UnityEngine.UI;

public class ButtonResetHighestSavedLevel : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance; the level that OnClick writes.
    /// </summary>
    public static int resetHighestLevelTo = 0;

    private void Awake()
    {
        Button buttonOnClick = GetComponent<Button>();
        buttonOnClick.onClick.AddListener(OnClick);
    }

    void OnClick()
    {     
        PlayerPrefs.SetInt("highestLevel", resetHighestLevelTo);
        // Save writes to disk now instead of waiting for the application to quit.
        PlayerPrefs.Save();

        //When we click the button, print out what we just set it to
        int highestLevel = PlayerPrefs.GetInt("highestLevel");
        Debug.Log("Reset Highest Level To " + highestLevel);
    }
}
