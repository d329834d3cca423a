/*
 * Holds per-sidekick settings set in the Inspector and exposes them through a static Instance kept
 * across scene loads. RankPromotionPopup walks sidekickList by index to decide unlocks.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SidekickList
{
    public string sidekickName;
    [TextArea(1, 10)] public string sidekickDescription;
    public Sprite sidekickPortraitSprite;

    public int StartValueSkill1;
    public int StartValueSkill2;
    public int StartValueSkill3;
    public int StartValueSkill4;

    /// <summary>
    /// A sidekick counts as reached once the player's rank is at least this value.
    /// </summary>
    public int UnlockOnRankNumber;
    public int CostInCoins;
    public int CostInMedals;

    public bool HasSpecialSkill;
    [TextArea(1, 10)] public string SpecialSkillText;
}

public class SidekickData : MonoBehaviour
{
    public static SidekickData Instance;
    public SidekickList[] sidekickList;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}
