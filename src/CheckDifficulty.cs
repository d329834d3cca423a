/*
 * Makes sure a saved difficulty between 1 and 4 exists before play starts. On Awake it reads
 * "currentDifficulty" from PlayerPrefs, and any other value, including the 0 that GetInt returns
 * when the key is missing, is replaced by the default chosen in the inspector. That default is
 * then saved.
 */
using UnityEngine;

public class CheckDifficulty : MonoBehaviour
{
    private int currentDifficulty;
    private int defaultDifficultySetting;

    public enum DifficultyType
    {
        Easy,
        Medium,
        Hard,
        Impossible
    }

    public DifficultyType difficultyType;


    private void Awake()
    {
        currentDifficulty = PlayerPrefs.GetInt("currentDifficulty");

        // For example, on a first run the stored value is 0, so with Hard selected the code writes
        // 3.
        if (currentDifficulty != 1 && currentDifficulty != 2 && currentDifficulty != 3 && currentDifficulty != 4)
        {
            switch (difficultyType)
            {
                case DifficultyType.Easy:
                    defaultDifficultySetting = 1;
                    break;
                case DifficultyType.Hard:
                    defaultDifficultySetting = 3;
                    break;
                case DifficultyType.Impossible:
                    defaultDifficultySetting = 4;
                    break;
                // Medium has no case of its own and falls through to 2 here, like any unlisted
                // value.
                default:
                    defaultDifficultySetting = 2;
                    break;
            }

            currentDifficulty = defaultDifficultySetting;
            PlayerPrefs.SetInt("currentDifficulty", currentDifficulty);
            PlayerPrefs.Save();
        }
    }
}
