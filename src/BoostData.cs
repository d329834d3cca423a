using UnityEngine;

/// <summary>
/// A serialized list entry. Its index in boostList is the number used in the
/// "boost{i}Unlocked" save key.
/// </summary>
[System.Serializable]
public class BoostList
{
    public string boostName;
    public Sprite boostPortraitSprite;

    public int UnlockOnRankNumber;
}

/// <summary>
/// Holds the boosts that unlock as the player's rank rises.
/// </summary>
public class BoostData : MonoBehaviour
{
    public static BoostData Instance;
    public BoostList[] boostList;

    private void Awake()
    {
        // The first instance is kept across scene loads, and later duplicates destroy their own
        // GameObject.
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
