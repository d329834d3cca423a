/*
 * Shows a rank-up popup when the selected player's saved XP has passed more rank thresholds than
 * their saved rank reflects. Start loads the player from PlayerPrefs and the PlayerData object. It
 * counts how many XPLevels thresholds the XP exceeds and subtracts the saved rank to get the
 * number of new levels. When that number is positive, the new rank and extra skill points are
 * written back to PlayerPrefs, analytics events are sent and the popup is refreshed; otherwise the
 * popup is hidden. TriggerCloseAnim refreshes the PlayerScreen, if one exists, and plays the
 * popup's exit animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class PlayerCheckForLevelUp : MonoBehaviour
{
    //PLAYER BEING PLAYED
    private int currentPlayerSelected;
    private int playerCurrentRankNumber;
    private int playerXP;
    public GameObject PopupGameObject;
    public Animator PopupAnimator;

    //INFORMATION
    public Image PlayerPortraitSpriteUI;
    public Image PlayerRankSpriteUI;
    public Text PlayerRankTextUI;
    public Text PlayerSkillPointTextUI;

    //GAME OBJECTS
    GameObject PlayerDataGameObject;
    GameObject PlayerScreenGameObject;

    //CONVERTING TO RANK NUMBER
    private int highestLevelToPromote = 0;
    private int NumLevelsToIncreasePlayer;
    public int skillPointsAwardedPerLevel;

    void Start()
    {
        currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");
        GetPlayerData();
        CheckNumberOfLevelsToIncrease();
        // The saved rank must be read in GetPlayerData before this subtraction. Example: the XP
        // qualifies for rank 2 and the saved rank is 0, so 2 levels are gained; zero or a negative
        // result counts as no level-up.
        NumLevelsToIncreasePlayer = highestLevelToPromote - playerCurrentRankNumber;
        CheckIfPlayerHasLeveledUp();
    }

    /// <summary>
    /// Loads the saved rank and has PlayerData fill its static fields for this player. It then
    /// copies the portrait, rank sprite and rank name into the popup.
    /// </summary>
    private void GetPlayerData()
    {
        playerCurrentRankNumber = PlayerPrefs.GetInt("player"+ currentPlayerSelected +"Rank");
        PlayerDataGameObject = GameObject.Find("PlayerData");
        PlayerDataGameObject.GetComponent<PlayerData>().SetCurrentPlayerStats(currentPlayerSelected);
        //ASSIGN ALL INFORMATION
        Sprite playerPorSprite = PlayerData.playerPortraitSprite;
        PlayerPortraitSpriteUI.GetComponent<Image>().sprite = playerPorSprite;
        Sprite playerRankSpri = PlayerData.playerRankSprite;
        PlayerRankSpriteUI.GetComponent<Image>().sprite = playerRankSpri;
        PlayerRankTextUI.text = PlayerData.playerRankName;

        //CHECK THE PLAYERS XP
        playerXP = PlayerPrefs.GetInt("player" + currentPlayerSelected + "XP");    

    }

    /// <summary>
    /// Walks XPLevels from index 1, counting each threshold the XP strictly exceeds, and stops at
    /// the first one it does not exceed. Example: XPLevels {0, 100, 250, 500} with XP 300 gives a
    /// count of 2, while XP of exactly 250 gives 1.
    /// </summary>
    public void CheckNumberOfLevelsToIncrease()
    {
        //CHECK THE PLAYERS XP
        playerXP = PlayerPrefs.GetInt("player" + currentPlayerSelected + "XP");

        PlayerDataGameObject = GameObject.Find("PlayerData");

        //STARTING AT 1, CHECK EACH RANK TO SEE IF THE PLAYER POINTS IS GREATER
        for (int i = 1; i < PlayerDataGameObject.GetComponent<PlayerData>().XPLevels.Length; i++)
        {
            //IF POINTS ARE GREATER THAN THE PLAYER RANK POINTS, ADD ONE TO THE RANK
            if (playerXP > PlayerDataGameObject.GetComponent<PlayerData>().XPLevels[i])
            {
                highestLevelToPromote++;               
            }
            //ONCE TOTAL POINTS ARE EXCEEDED THIS RANK, STOP COUNTING AND SEND BACK TO PLAYER
            else
            {
                return;
            }
        }
    }

    private void CheckIfPlayerHasLeveledUp()
    {
        //IF PLAYER HAS LEVELED UP
        if(NumLevelsToIncreasePlayer > 0)
        {
            PopupGameObject.SetActive(true);
            PopupAnimator.SetTrigger("Enter");

            // The rank is re-read and saved before GetPlayerData runs at the end, so the refreshed
            // popup shows the new rank.
            int newPlayerRankNum = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Rank");
            newPlayerRankNum += NumLevelsToIncreasePlayer;
            PlayerPrefs.SetInt("player" + currentPlayerSelected + "Rank", newPlayerRankNum);
            int playerSkillPoints = PlayerPrefs.GetInt("player" + currentPlayerSelected + "SkillPointsEarned");
            // Example: 2 levels gained with skillPointsAwardedPerLevel of 3 adds 6 to the earned
            // total.
            playerSkillPoints += (NumLevelsToIncreasePlayer * skillPointsAwardedPerLevel);
            PlayerPrefs.SetInt("player" + currentPlayerSelected + "SkillPointsEarned", playerSkillPoints);

            PlayerSkillPointTextUI.text = "You earned " + (NumLevelsToIncreasePlayer * skillPointsAwardedPerLevel) + " more Skill Points to pimp out your commando!";

            PlayerPrefs.Save();

            //CREATE EVENT SETTINGS
            string eventFired = "playerRankUp";
            Dictionary<string, object> eventValues = new Dictionary<string, object>();
            eventValues.Add("newplayerRankNum", newPlayerRankNum);
            eventValues.Add("player", currentPlayerSelected);
            eventValues.Add("playerSkillPoints", playerSkillPoints);
            //SEND EVENT TO ANALYTICS
            Analytics.CustomEvent(eventFired, eventValues);


            //CREATE EVENT SETTINGS
            eventFired = "player" + currentPlayerSelected + "RankedUp";
            // The next three events carry no values; the player and rank are in the event names.
            // For example, player 1 reaching rank 2 sends player1RankedUp, playerRankUpTo2 and
            // player1RankUpTo2.
            eventValues = new Dictionary<string, object>();
            //SEND EVENT TO ANALYTICS
            Analytics.CustomEvent(eventFired, eventValues);


            //CREATE EVENT SETTINGS
            eventFired = "playerRankUpTo" + newPlayerRankNum;
            eventValues = new Dictionary<string, object>();
            //SEND EVENT TO ANALYTICS
            Analytics.CustomEvent(eventFired, eventValues);


            //CREATE EVENT SETTINGS
            eventFired = "player" + currentPlayerSelected + "RankUpTo" + newPlayerRankNum;
            eventValues = new Dictionary<string, object>();
            //SEND EVENT TO ANALYTICS
            Analytics.CustomEvent(eventFired, eventValues);

            //GET PLAYER DATA
            GetPlayerData();
        }
        else
        {
            ClosePopup();
        }

    }

    /// <summary>
    /// Refreshes the PlayerScreen's data first, if that object is in the scene, then starts the
    /// popup's Exit animation.
    /// </summary>
    public void TriggerCloseAnim()
    {
        PlayerScreenGameObject = GameObject.Find("PlayerScreen");
        if (PlayerScreenGameObject != null)
        {
            PlayerScreenGameObject.GetComponent<PlayerScreen>().GetCurrentPlayerSaveData();
        }

        PopupAnimator.SetTrigger("Exit");
    }

    public void ClosePopup()
    {
        PopupGameObject.SetActive(false);
    }

}
