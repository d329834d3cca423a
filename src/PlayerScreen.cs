/*
 * Drives the player detail screen. On Awake it registers itself as the static Instance, has
 * PlayerData set starting skills for unlocked players, and loads the selected player's save data.
 * GetCurrentPlayerSaveData reads kills, rescues, rank, XP and skill points from PlayerPrefs, then
 * has PlayerData set its static fields for that player. It then calls SetUI, which fills the
 * texts, sizes the XP bar, shows the skill point balance and refreshes the PlayerRankTree. Other
 * components call GetCurrentPlayerSaveData to redraw the screen after changing saved values.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerScreen : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake without a check, so the most recently awakened PlayerScreen becomes the
    /// Instance.
    /// </summary>
    public static PlayerScreen Instance;

    //PLAYER BEING PLAYED
    private int currentPlayerSelected;
    private int playerIsPlayerUnlocked, playerTotalKills, playerTotalRescues, playerRank, playerXP, playerSkillPointsEarned, playerSkillPointsUsed;

    //INFORMATION
    public Text PlayerNameTextUI;
    public Text PlayerDescriptionTextUI;
    public Image PlayerPortraitSpriteUI;
    public Text PlayerTotalKillsTextUI;
    public Text PlayerTotalRescuesTextUI;
    public Image PlayerRankSpriteUI;
    public Image PlayerRankMeterSpriteUI;
    public Text PlayerRankTextUI;
    public Text PlayerXPTextUI;
    public Text PlayerSkillPointsAvailableTextUI;
    private int PlayerSkillPointsAvailable;

    //SKILL BUTTONS
    public GameObject PlayerSkill1Button, PlayerSkill2Button, PlayerSkill3Button, PlayerSkill4Button, PlayerSkill5Button;

    //RANKS LIST
    GameObject PlayerDataGameObject, PlayerRankTreeGameObject;
    public Sprite[] playerRankSprites;
    public GameObject BackButton;

    private void Awake()
    {
        Instance = this;
        PlayerDataGameObject = GameObject.Find("PlayerData");
        // Runs before loading, so starting skill values and starting skill points are already in
        // PlayerPrefs when they are read.
        PlayerDataGameObject.GetComponent<PlayerData>().CheckPlayerInitialSkillValues();
        GetCurrentPlayerSaveData();
    }
    
    public void GetCurrentPlayerSaveData()
    {
        currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");
        playerTotalKills = PlayerPrefs.GetInt("player" + currentPlayerSelected + "TotalKills");
        playerTotalRescues = PlayerPrefs.GetInt("player" + currentPlayerSelected + "TotalRescues");
        playerRank = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Rank");
        playerXP = PlayerPrefs.GetInt("player" + currentPlayerSelected + "XP");
        playerSkillPointsEarned = PlayerPrefs.GetInt("player" + currentPlayerSelected + "SkillPointsEarned");
        playerSkillPointsUsed = PlayerPrefs.GetInt("player" + currentPlayerSelected + "SkillPointsUsed");

        PlayerDataGameObject = GameObject.Find("PlayerData");
        // SetUI reads the PlayerData static fields, so this call has to come first.
        PlayerDataGameObject.GetComponent<PlayerData>().SetCurrentPlayerStats(currentPlayerSelected);

        //UPDATE UI
        SetUI();
    }

    void SetUI()
    {
        PlayerNameTextUI.text = PlayerData.playerNameString;
        Sprite playerPorSprite = PlayerData.playerPortraitSprite;
        PlayerPortraitSpriteUI.GetComponent<Image>().sprite = playerPorSprite;
        PlayerDescriptionTextUI.text = PlayerData.playerDescriptionString;
        PlayerTotalKillsTextUI.text = playerTotalKills.ToString();
        PlayerTotalRescuesTextUI.text = playerTotalRescues.ToString();
        // Uses this component's own sprite array, indexed by the saved rank, so the array needs an
        // entry for every rank.
        Sprite playerRankSpri = playerRankSprites[playerRank];
        PlayerRankSpriteUI.GetComponent<Image>().sprite = playerRankSpri;
        PlayerRankTextUI.text = PlayerData.playerRankName;
        PlayerXPTextUI.text = "XP:  " + playerXP + " / " + PlayerData.playerNextXPLevel;

        //CREATE XP BAR 
        float xpPercentage = (float)(playerXP - PlayerData.playerCurrentXPLevel) / (float)(PlayerData.playerNextXPLevel - PlayerData.playerCurrentXPLevel);
        // The bar fills by progress between the current and next rank thresholds, clamped to the
        // range 0 to 1. Example: thresholds 100 and 250 with XP 175 give 75 / 150 = 0.5.
        if (xpPercentage < 0)
        {
            xpPercentage = 0;
        }
        else if (xpPercentage > 1)
        {
            xpPercentage = 1;
        }
        PlayerRankMeterSpriteUI.rectTransform.localScale = new Vector2(xpPercentage, 1f);

        //SET SKILL POINTS 
        PlayerSkillPointsAvailable = playerSkillPointsEarned - playerSkillPointsUsed;
        PlayerSkillPointsAvailableTextUI.text = PlayerSkillPointsAvailable.ToString();
        CheckIfNoSkillButtonsAreActive(PlayerSkillPointsAvailable);

        //SET PLAYER RANK TREE
        PlayerRankTreeGameObject = GameObject.Find("PlayerRankTree");
        PlayerRankTreeGameObject.GetComponent<PlayerRankTree>().GetRanks();
    }

    public void HideAddSkillButtons()
    {
        PlayerSkill1Button.gameObject.SetActive(false);
        PlayerSkill2Button.gameObject.SetActive(false);
        PlayerSkill3Button.gameObject.SetActive(false);
        PlayerSkill4Button.gameObject.SetActive(false);
        PlayerSkill5Button.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides all five add-skill buttons only when the balance is exactly zero and never shows them
    /// again. It then always selects BackButton in the EventSystem.
    /// </summary>
    public void CheckIfNoSkillButtonsAreActive(int SkillPointsAvailable)
    {
        if (SkillPointsAvailable == 0)
        {
            HideAddSkillButtons();
        }
        GameObject eventSystem = GameObject.Find("EventSystem");
        eventSystem.GetComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(BackButton);
    }

    void Update()
    {

    }
}
