/*
 * Fills a summary panel for the selected player from PlayerPrefs and the shared PlayerData object.
 * It toggles two indicators: one when the player has unspent skill points and one when the
 * newPlayerAvailable flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCurrentPlayer : MonoBehaviour
{
    private int currentPlayerSelected;

    //INFORMATION
    public Text PlayerNameTextUI;
    public Image PlayerPortraitSpriteUI;
    public Image PlayerRankSpriteUI;
    public Text PlayerRankTextUI;
    public Text PlayerSkillPointTextUI;
    public GameObject PlayerSkillPointsAvailableGameObject;
    public GameObject NewPlayerAvailableGameObject;
    GameObject PlayerDataGameObject;
    private int playerSkillPointsEarned, playerSkillPointsUsed, PlayerSkillPointsAvailable;

    void Start()
    {
        currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");
        GetPlayerData();

        //CHECK IF NEW PLAYER AVAILABLE
        CheckForNewPlayerUnlocked();
    }

    private void GetPlayerData()
    {
        PlayerDataGameObject = GameObject.Find("PlayerData");
        // Runs the unlock check first, so any newly set newPlayerAvailable flag is already saved
        // when Start later calls CheckForNewPlayerUnlocked.
        PlayerDataGameObject.GetComponent<PlayerData>().CheckIfPlayersNeedToBeUnlocked();
        PlayerDataGameObject.GetComponent<PlayerData>().SetCurrentPlayerStats(currentPlayerSelected);

        //ASSIGN ALL INFORMATION
        PlayerNameTextUI.text = PlayerData.playerNameString;

        Sprite playerPorSprite = PlayerData.playerPortraitSprite;
        PlayerPortraitSpriteUI.GetComponent<Image>().sprite = playerPorSprite;

        Sprite playerRankSpri = PlayerData.playerRankSprite;
        PlayerRankSpriteUI.GetComponent<Image>().sprite = playerRankSpri;

        PlayerRankTextUI.text = PlayerData.playerRankName;

        playerSkillPointsEarned = PlayerPrefs.GetInt("player" + currentPlayerSelected + "SkillPointsEarned");
        playerSkillPointsUsed = PlayerPrefs.GetInt("player" + currentPlayerSelected + "SkillPointsUsed");
        // Available points are earned minus used; example: 8 earned and 5 used shows 3.
        PlayerSkillPointsAvailable = (playerSkillPointsEarned - playerSkillPointsUsed);
        PlayerSkillPointTextUI.text = PlayerSkillPointsAvailable.ToString();
        CheckSkillPoints();
    }

    /// <summary>
    /// Shows the indicator only for a positive balance; zero or a negative value hides it.
    /// </summary>
    private void CheckSkillPoints()
    {
        if (PlayerSkillPointsAvailable > 0)
        {
            PlayerSkillPointsAvailableGameObject.SetActive(true);
        }
        else
        {
            PlayerSkillPointsAvailableGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Any positive value of the saved flag shows the indicator; a missing key reads as 0 and hides
    /// it.
    /// </summary>
    private void CheckForNewPlayerUnlocked()
    {
        int newPlayerAvailable = PlayerPrefs.GetInt("newPlayerAvailable");
        if (newPlayerAvailable > 0)
        {
            NewPlayerAvailableGameObject.SetActive(true);
        }
        else
        {
            NewPlayerAvailableGameObject.SetActive(false);
        }
    }

}
