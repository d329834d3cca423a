using UnityEngine;

/// <summary>
/// A serialized list entry. Its index in weaponList is the number used in the
/// "weapon{i}Unlocked" save key.
/// </summary>
[System.Serializable]
public class WeaponList
{
    public string weaponName;
    public Sprite weaponPortraitSprite;

    public int UnlockOnRankNumber;
}

/// <summary>
/// Holds the weapons that unlock as the player's rank rises.
/// </summary>
public class WeaponData : MonoBehaviour
{
    public static WeaponData Instance;
    public WeaponList[] weaponList;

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
