using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours the rank tree by comparing each slot's index with the current rank.
/// </summary>
public class PlayerRankTree : MonoBehaviour
{

    //PLAYER INFORMATION
    private int currentPlayerSelected;
    private int currentRankNumber;
    //UI OBJECTS
    [SerializeField] private Text[] PlayerRankTextUI;
    [SerializeField] private Image[] PlayerRankSpriteUI;
    [SerializeField] private Image[] PlayerHighlightSpriteUI;
    [SerializeField] private GameObject[] PlayerXPGameobject;
    [SerializeField] private GameObject[] PlayerCompleteGameobject;

    void Start()
    {
        GetRanks();
    }

    //GET ALL RANKS
    public void GetRanks()
    {
        // Reads the "currentRank" key, not the per-player "Rank" key that the other screens use.
        currentRankNumber = PlayerPrefs.GetInt("currentRank");

        //LOOP THROUGH ALL RANKS
        for (int RankNumber = 0; RankNumber < PlayerData.Instance.playerRankNames.Length; RankNumber++)
        {
            //GET THE NAME OF EACH RANK
            PlayerRankTextUI[RankNumber].text = PlayerData.Instance.playerRankNames[RankNumber].ToString();

            //ASSIGN COLOR TO TEXT IF IT'S A PREVIOUS RANK OR CURRENT RANK
            if (currentRankNumber > RankNumber)
            {
                // Ranks already passed are shown in gold, the current rank in white, and later
                // ranks at half alpha.
                PlayerRankTextUI[RankNumber].color = new Color(1f, 0.81f, 0f, 1f);

            }
            else if(currentRankNumber == RankNumber)
            {
                PlayerRankTextUI[RankNumber].color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                PlayerRankTextUI[RankNumber].color = new Color(1f, 1f, 1f, 0.5f); //NOT SELECTABLE COLOR
            }
        }

        for (int RankNumber = 0; RankNumber < PlayerData.Instance.playerRankSprites.Length; RankNumber++)
        {
            //GATHER SPRITE INFORMATION
            Sprite RankSprite = PlayerData.Instance.playerRankSprites[RankNumber];

            //ASSIGN TO UI
            PlayerRankSpriteUI[RankNumber].GetComponent<Image>().sprite = RankSprite;

            //ASSIGN SPRITE COLOR TO IF IT'S CURRENT RANK OR GREYED OUT
            if (currentRankNumber >= RankNumber) //CURRENT RANK
            {
                PlayerRankSpriteUI[RankNumber].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                PlayerRankSpriteUI[RankNumber].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.4f); //NOT SELECTABLE COLOR
            }
        }

        //CHECK IF THIS IS THE CURRENT RANK
        for(int HighlightValue = 0; HighlightValue < PlayerHighlightSpriteUI.Length; HighlightValue++)
        {
            if (currentRankNumber == HighlightValue)
            {
                PlayerHighlightSpriteUI[HighlightValue].gameObject.SetActive(true);
            }
            else
            {
                PlayerHighlightSpriteUI[HighlightValue].gameObject.SetActive(false);
            }
        }

        //SHOW XP OR COMPLETED CHECK
        for (int XPValue = 0; XPValue < PlayerXPGameobject.Length; XPValue++)
        {
            // Passed ranks show a completed mark, and the current rank shows neither a mark nor
            // XP. Only ranks not yet reached show their XP threshold.
            if (currentRankNumber > XPValue) //ALREADY COMPLETED
            {
                PlayerCompleteGameobject[XPValue].gameObject.SetActive(true);
                PlayerXPGameobject[XPValue].gameObject.SetActive(false);
            }
            else if (currentRankNumber == XPValue) //THE CURRENT RANK
            {
                PlayerCompleteGameobject[XPValue].gameObject.SetActive(false);
                PlayerXPGameobject[XPValue].gameObject.SetActive(false);
            } else { //NOT AT THIS RANK YET
                PlayerCompleteGameobject[XPValue].gameObject.SetActive(false);
                PlayerXPGameobject[XPValue].gameObject.SetActive(true);

                //SHOW REQUIRED XP IN FADED COLOR
                PlayerXPGameobject[XPValue].GetComponent<Text>().text = PlayerData.Instance.XPLevels[XPValue].ToString();
                PlayerXPGameobject[XPValue].GetComponent<Text>().color = new Color(1f, 1f, 1f, 0.5f);
            }
        }
    }

}
