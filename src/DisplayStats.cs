/*
 * Fills a stats screen from totals kept in PlayerPrefs: enemies killed, commandos rescued, rank,
 * XP, coins and medals. Start calls every update method once. Each method is public, so other code
 * can call it again to refresh one value. Each method skips a UI reference that is left
 * unassigned, so one component can serve screens that show only some stats. Rank names, rank
 * sprites and XP thresholds come from a PlayerData component.
 */
using UnityEngine;
using UnityEngine.UI;


public class DisplayStats : MonoBehaviour
{

    [SerializeField] private GameObject PlayerDataGameObject;

    [SerializeField] private Text enemiesKillTextUI;
    [SerializeField] private Text commandosRescuedTextUI;

    [SerializeField] private Image totalRankImageUI;
    [SerializeField] private Text totalRankTextUI;

    [SerializeField] private Text totalXPTextUI;

    [SerializeField] private Text totalCoinsTextUI;
    [SerializeField] private Text totalMedalsTextUI;

    void Start()
    {
        UpdateTotalEnemiesKilled();
        UpdateTotalCommandosRescues();

        UpdatePlayerRank();
        UpdateTotalXP();

        UpdateTotalCoins();
        UpdateTotalMedals();
    }

    public void UpdateTotalEnemiesKilled()
    {
        int totalEnemiesKilled = PlayerPrefs.GetInt("totalEnemiesKilled");
        if (enemiesKillTextUI != null)
        {
            // The "n0" format adds group separators and no decimals, so 12345 shows as "12,345" in
            // an English culture.
            enemiesKillTextUI.text = totalEnemiesKilled.ToString("n0");
        }
    }

    public void UpdateTotalCommandosRescues()
    {
        int totalCommandosRescued = PlayerPrefs.GetInt("totalCommandosRescued");

        if (commandosRescuedTextUI != null)
        {
            commandosRescuedTextUI.text = totalCommandosRescued.ToString("n0");
        }
    }

    public void UpdatePlayerRank()
    {
        int currentRank = PlayerPrefs.GetInt("currentRank");

        if (totalRankTextUI != null)
        {
            // currentRank is used directly as an index into the rank name and sprite arrays, so
            // those arrays must have an entry for every rank that can be stored.
            string currentRankText = PlayerDataGameObject.GetComponent<PlayerData>().playerRankNames[currentRank];
			totalRankTextUI.text = currentRankText;
        }

        if (totalRankImageUI != null)
        {
			Sprite currentRankSprite = PlayerDataGameObject.GetComponent<PlayerData>().playerRankSprites[currentRank];
            totalRankImageUI.GetComponent<Image>().sprite = currentRankSprite;
        }
    }

    public void UpdateTotalXP()
    {
        int totalXP = PlayerPrefs.GetInt("totalXP");
        int currentRank = PlayerPrefs.GetInt("currentRank");

        if (totalXPTextUI != null)
        {
            // The last index of XPLevels is the top rank, so no later threshold exists to show.
            // With 5 levels, rank 4 shows "totalXP / MAX".
            if (currentRank >= PlayerData.Instance.GetComponent<PlayerData>().XPLevels.Length - 1)
            {
                string totalXPText = totalXP + " / MAX";
                totalXPTextUI.text = totalXPText;
            }
            else
            {
                // Below the top rank, the text shows the threshold for the next rank. For example,
                // rank 2 shows totalXP / XPLevels[3].
                int totalXPNextRank = PlayerDataGameObject.GetComponent<PlayerData>().XPLevels[currentRank + 1];

                string totalXPText = totalXP + " / " + totalXPNextRank;
                totalXPTextUI.text = totalXPText;

            }
        }
    }

    public void UpdateTotalCoins()
    {
        int totalCoins = PlayerPrefs.GetInt("totalCoins");
        if (totalCoinsTextUI != null)
        {
            totalCoinsTextUI.text = totalCoins.ToString("n0");
        }
    }

    public void UpdateTotalMedals()
    {
        int totalMedals = PlayerPrefs.GetInt("totalMedals");
        if (totalMedalsTextUI != null)
        {
            totalMedalsTextUI.text = totalMedals.ToString("n0");
        }
    }
}
