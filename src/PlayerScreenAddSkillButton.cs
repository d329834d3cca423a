/*
 * Spends one skill point on one of five skills for the selected player when the attached Button is
 * clicked. Awake maps the inspector's skillType to a skill number from 1 to 5 and hooks up
 * OnClick. Update re-reads the selected player and that skill's saved level every frame. OnClick
 * raises the level up to a cap of 10, records the spent point, sends analytics and asks
 * PlayerScreen.Instance to redraw. It then blocks further clicks for a short time through a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Analytics;

public class PlayerScreenAddSkillButton : MonoBehaviour
{
    private int currentPlayerSelected, startingPlayer, skillSelected, currentSkillLevel;

    //FIXES CLICK TOUCH ISSUES
    private bool mouseDownStatus = false;
    /// <summary>
    /// Seconds that mouseDownStatus stays true after a successful click; clicks during that time
    /// are ignored.
    /// </summary>
    private float timeBeforeButtonIsActiveAgain = 0.1f;

    public enum SkillType
    {
        Skill1, Skill2, Skill3, Skill4, Skill5
    };

    public SkillType skillType;

    private void Awake()
    {
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
        // Skill1 falls to the default branch, so any value not listed maps to skill 1.
        switch (this.skillType)
        {
            case SkillType.Skill2:
                skillSelected = 2;
                break;
            case SkillType.Skill3:
                skillSelected = 3;
                break;
            case SkillType.Skill4:
                skillSelected = 4;
                break;
            case SkillType.Skill5:
                skillSelected = 5;
                break;
            default:
                skillSelected = 1;
                break;
        }

        currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");

        startingPlayer = currentPlayerSelected;
    }

    void Update()
    {
        // Re-read every frame so the button acts on whichever player is selected now; switching
        // players also clears the click lock.
        currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");
        currentSkillLevel = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Skill" + skillSelected);

        //RESET MOUSE CLICK PER SETTING
        if (currentPlayerSelected != startingPlayer)
        {
            mouseDownStatus = false;
            startingPlayer = currentPlayerSelected;
        }
    }

    void OnClick()
    {
        //DEBUG VALUES ON CLICK
        Debug.Log("Skill Button " + skillSelected + " Current Player = " + currentPlayerSelected);
        Debug.Log("Skill Button " + skillSelected + " Current Skill Level = " + currentSkillLevel);
        Debug.Log("Skill Button " + skillSelected + " Mouse Down Status = " + mouseDownStatus);

        //CHECK TO SEE IF YOU HIT MAX LEVEL, OR DOUBLE BUTTON TAP
        if (currentSkillLevel < 10 && mouseDownStatus == false)
        {
            // Runs only when the level is below 10 and no click is locked. No skill point balance
            // is checked here; PlayerScreen hides these buttons when the balance is zero.
            currentSkillLevel += 1;
            int playerSkillPoints = PlayerPrefs.GetInt("player" + currentPlayerSelected + "SkillPointsUsed");
            playerSkillPoints += 1;
            //SAVE THE SKILL POINTS SELECTED
            PlayerPrefs.SetInt("player" + currentPlayerSelected + "Skill" + skillSelected, currentSkillLevel);
            PlayerPrefs.SetInt("player" + currentPlayerSelected + "SkillPointsUsed", playerSkillPoints);
            PlayerPrefs.Save();

            //GET PLAYER RANK NUMBER
            int newPlayerRankNum = PlayerPrefs.GetInt("player" + currentPlayerSelected + "Rank");

            //CREATE EVENT SETTINGS
            string eventFired = "useSkillPoint";
            Dictionary<string, object> eventValues = new Dictionary<string, object>();
            eventValues.Add("player", currentPlayerSelected);
            eventValues.Add("playerRankNum", newPlayerRankNum);
            eventValues.Add("skillUpgraded", skillSelected);
            eventValues.Add("skillUpgradedLevel", currentSkillLevel);
            //SEND EVENT TO ANALYTICS
            Analytics.CustomEvent(eventFired, eventValues);

            //CREATE EVENT SETTINGS
            eventFired = "skill" + skillSelected + "Upgraded";
            // Example: raising skill 3 to level 4 sends useSkillPoint, skill3Upgraded and
            // skill3UpgradedToLevel4.
            eventValues = new Dictionary<string, object>();
            //SEND EVENT TO ANALYTICS
            Analytics.CustomEvent(eventFired, eventValues);

            //CREATE EVENT SETTINGS
            eventFired = "skill" + skillSelected + "UpgradedToLevel" + currentSkillLevel;
            eventValues = new Dictionary<string, object>();
            //SEND EVENT TO ANALYTICS
            Analytics.CustomEvent(eventFired, eventValues);

            // Redraws the screen from the values just saved; a balance that reaches zero hides the
            // add buttons there.
            PlayerScreen.Instance.GetCurrentPlayerSaveData();

            //FIXES DOUBLE TOUCH
            mouseDownStatus = true;
            StartCoroutine(activeButtonAfterSomeTime());
        }
        else
        {
            Debug.Log("Something went wrong on Skill Button " + skillSelected);
        }
    }

    /// <summary>
    /// Waits timeBeforeButtonIsActiveAgain seconds, then clears the lock set in OnClick.
    /// </summary>
    public IEnumerator activeButtonAfterSomeTime()
    {
        yield return new WaitForSeconds(timeBeforeButtonIsActiveAgain);
        mouseDownStatus = false;

        StopCoroutine(activeButtonAfterSomeTime());
    }

}
