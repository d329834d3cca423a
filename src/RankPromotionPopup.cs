using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens on a promotion: shows the rank read from save data, then re-derives every unlock from that
/// rank and writes the unlock flags back to save data.
/// </summary>
public class RankPromotionPopup : MonoBehaviour
{
    [Space(0f, order = 0), Header("-------------------- RANK PROMOTION POPUP", order = 1), Space(5f, order = 2)]
    [SerializeField] private GameObject PlayerRankGameobject;
    [SerializeField] private Animator PopupAnimator;
    [SerializeField] private Text PlayerRankTextUI;
    [SerializeField] private Image PlayerRankSpriteUI;

    [Space(0f, order = 0), Header("-------------------- UNLOCKED ITEMS", order = 1), Space(5f, order = 2)]
    [SerializeField] private GameObject PlayerItemGameObject;
    [SerializeField] private Image PlayerUnlockedSpriteUI;
    [SerializeField] private Text PlayerUnlockedTextUI;

    [SerializeField] private GameObject WeaponItemGameObject;
    [SerializeField] private Image WeaponUnlockedSpriteUI;
    [SerializeField] private Text WeaponUnlockedTextUI;

    [SerializeField] private GameObject BoostItemGameObject;
    [SerializeField] private Image BoostUnlockedSpriteUI;
    [SerializeField] private Text BoostUnlockedTextUI;

    [SerializeField] private GameObject SidekickItemGameObject;
    [SerializeField] private Image SidekickUnlockedSpriteUI;
    [SerializeField] private Text SidekickUnlockedTextUI;

    private int currentRank;

    // SHOW RANK WINDOW AND DISPLAY UNLOCKED ITEMS
    public void OpenRankPromotionPanel()
    {
        // Retrieve save data
        GetSaveData();

        // Display New Rank
        DisplayNewRank();

        // Hide all unlock items in rank window
        HideAllUnlockItems();

        // Display new unlocks on rank window
        UpdateUnlockItems();
    }

    private void GetSaveData()
    {
        // A missing key returns 0, so without a saved rank the popup shows rank 0 and unlocks only
        // items whose UnlockOnRankNumber is 0 or less.
        currentRank = PlayerPrefs.GetInt("currentRank");
    }

    private void DisplayNewRank()
    {
        // currentRank indexes the sprite and name arrays directly, so both need at least
        // currentRank + 1 entries or this throws.
        PlayerRankSpriteUI.GetComponent<Image>().sprite = PlayerData.Instance.playerRankSprites[currentRank];
        PlayerRankTextUI.text = PlayerData.Instance.playerRankNames[currentRank];
    }

    private void HideAllUnlockItems()
    {
        PlayerItemGameObject.SetActive(false);
        WeaponItemGameObject.SetActive(false);
        BoostItemGameObject.SetActive(false);
        SidekickItemGameObject.SetActive(false);
    }
    private void UpdateUnlockItems()
    {
        // Unlocking players
        if (PlayerData.Instance != null)
        {
            // Every item at or below the current rank that is not unlocked yet matches, so the slot
            // shows only a new unlock, the last matching index. With ranks 0, 2, 5, currentRank 3
            // and nothing unlocked before, items 0 and 1 match and item 1 is shown.
            for (int i = 0; i < PlayerData.Instance.playerList.Length; i++)
            {
                // The slot stays hidden when nothing matches, because HideAllUnlockItems ran
                // first.
                if (currentRank >= PlayerData.Instance.playerList[i].UnlockOnRankNumber && PlayerPrefs.GetInt("player" + i + "Unlocked") == 0)
                {
                    PlayerItemGameObject.SetActive(true);
                    PlayerUnlockedSpriteUI.GetComponent<Image>().sprite = PlayerData.Instance.playerList[i].playerPortraitSprites;
                    PlayerUnlockedTextUI.text = PlayerData.Instance.playerList[i].playerNames;

                    // Update players unlock status in save data
                    PlayerPrefs.SetInt("player" + i + "Unlocked", 1);
                    // Saving inside the loop writes to disk once per matching item. Setting the
                    // same flag again is skipped, so a later promotion shows only new unlocks.
                    PlayerPrefs.Save();

                    Debug.Log("Unlock Player " + i);
                }
            }
        }

        // Unlocking weapons
        if (WeaponData.Instance != null)
        {
            for (int i = 0; i < WeaponData.Instance.weaponList.Length; i++)
            {
                if (currentRank >= WeaponData.Instance.weaponList[i].UnlockOnRankNumber && PlayerPrefs.GetInt("weapon" + i + "Unlocked") == 0)
                {
                    WeaponItemGameObject.SetActive(true);
                    WeaponUnlockedSpriteUI.GetComponent<Image>().sprite = WeaponData.Instance.weaponList[i].weaponPortraitSprite;
                    WeaponUnlockedTextUI.text = WeaponData.Instance.weaponList[i].weaponName;

                    // Update weapons unlock status in save data
                    PlayerPrefs.SetInt("weapon" + i + "Unlocked", 1);
                    PlayerPrefs.Save();

                    Debug.Log("Unlock Weapon " + i);
                }
            }
        }

        // Unlocking boosts
        if (BoostData.Instance != null)
        {
            for (int i = 0; i < BoostData.Instance.boostList.Length; i++)
            {
                if (currentRank >= BoostData.Instance.boostList[i].UnlockOnRankNumber && PlayerPrefs.GetInt("boost" + i + "Unlocked") == 0)
                {
                    BoostItemGameObject.SetActive(true);
                    BoostUnlockedSpriteUI.GetComponent<Image>().sprite = BoostData.Instance.boostList[i].boostPortraitSprite;
                    BoostUnlockedTextUI.text = BoostData.Instance.boostList[i].boostName;

                    // Update Boost unlock status in save data
                    PlayerPrefs.SetInt("boost" + i + "Unlocked", 1);
                    PlayerPrefs.Save();
                }
            }
        }

        // Unlocking sidekicks
        if (SidekickData.Instance != null)
        {
            for (int i = 0; i < SidekickData.Instance.sidekickList.Length; i++)
            {
                // Same rule as the other lists: a sidekick unlocks once the rank reaches its
                // UnlockOnRankNumber and its flag is not set yet; the flag key is "sidekick" + list index.
                if (currentRank >= SidekickData.Instance.sidekickList[i].UnlockOnRankNumber && PlayerPrefs.GetInt("sidekick" + i + "Unlocked") == 0)
                {
                    SidekickItemGameObject.SetActive(true);
                    SidekickUnlockedSpriteUI.GetComponent<Image>().sprite = SidekickData.Instance.sidekickList[i].sidekickPortraitSprite;
                    SidekickUnlockedTextUI.text = SidekickData.Instance.sidekickList[i].sidekickName;

                    // Update sidekick unlock status in save data
                    PlayerPrefs.SetInt("sidekick" + i + "Unlocked", 1);
                    PlayerPrefs.Save();
                }
            }
        }
    }

    // Called when the player touches screen to close the rank panel
    public void HideRankPanel()
    {
        // HideRankPopup's default skips the animation, so this call passes true to play the close
        // animation before hiding.
        StartCoroutine(HideRankPopup(true));
    }

    IEnumerator HideRankPopup(bool PlayCloseAnimation = false)
    {
        if (PlayCloseAnimation)
        {
            PlayerRankGameobject.GetComponent<Animator>().SetTrigger("Close");
            // Waits half a second so the "Close" animation can play before the object is
            // deactivated. Keep this in step with the clip length.
            yield return new WaitForSeconds(.5f);
        }

        PlayerRankGameobject.SetActive(false);
    }
}
