/*
 * Keeps one MissionData instance across scene loads; buttons read its mission names using the
 * mission number minus one.
 */
using UnityEngine;

public class MissionData : MonoBehaviour
{
    // singleton
    public static MissionData Instance;

    public string[] missionNames;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
}
