using UnityEngine;

// This is ONLY for use in testing to quick unlock all levels
public class UnlockAllLevels : MonoBehaviour
{
    public bool UnlockAllLevelsOnStart;

    void Start()
    {
        if (UnlockAllLevelsOnStart)
        {
            // Writes the keys level1 to level54, because the upper bound is exclusive.
            for (int i = 1; i < 55; i++)
            {
                PlayerPrefs.SetInt("level" + i, 1);
            }

            PlayerPrefs.Save();
        }
    }
}
