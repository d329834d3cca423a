using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one skill of a sidekick as a row of star objects, one star per level.
/// </summary>
public class SidekickSkillsBar : MonoBehaviour
{

    /// <summary>
    /// Chooses which skill the bar shows: 2, 3 or 4 pick those skills and any other value falls
    /// back to skill 1.
    /// </summary>
    [SerializeField]
    private int skillNumber;
    public GameObject[] ListOfSkills; //all animations have a gameobject to set that is the star object

    private int SkillLevelValue; //integer value that will be levels from 0 -> 10 to set the number of skill bars to activate.
    private int currentSidekickSelected;

    /// <summary>
    /// Shows the saved selected sidekick when enabled; the popup then overwrites this with the
    /// viewed one.
    /// </summary>
    void OnEnable()
    {

        currentSidekickSelected = PlayerPrefs.GetInt("sidekickSelected");
        UpdateSkillBar(currentSidekickSelected);

    }

    public void UpdateSkillBar(int numSelectedSidekick)
    {

        //get the integer value (starting level 0 -> 10)
        if (skillNumber == 4)
        {
            SkillLevelValue = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[numSelectedSidekick].StartValueSkill4;
        }
        else
        if (skillNumber == 3)
        {
            SkillLevelValue = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[numSelectedSidekick].StartValueSkill3;
        }
        else
        if (skillNumber == 2)
        {
            SkillLevelValue = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[numSelectedSidekick].StartValueSkill2;
        }
        else
        {
            SkillLevelValue = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[numSelectedSidekick].StartValueSkill1;
        }

        //turn off all stars regardless
        for (int i = 0; i < ListOfSkills.Length; i++)
        {
            // Every star is cleared first so a lower level leaves no stars lit from an earlier
            // sidekick.
            ListOfSkills[i].gameObject.SetActive(false);
        }

        //turn on the number of stars based on the skill level
        for (int i = 0; i < SkillLevelValue; i++)
        {

            //turn on stars for sizes within the number of stars. So if you want all 5 stars, you have all 5 in the list and it's all good
            if (ListOfSkills.Length > i)
            {
                // A level above ListOfSkills.Length lights every star. For example, a level of 6
                // with 5 stars lights all 5.
                ListOfSkills[i].gameObject.SetActive(true);
            }
        }
    }
}
