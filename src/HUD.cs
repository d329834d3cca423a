using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-mission overlay: the wave and objective texts LevelControl writes, and the soldier's
/// name, portrait and rank set when he spawns. The last HUD to wake is Instance.
/// </summary>
public class HUD : MonoBehaviour
{
    public static HUD Instance;

    [SerializeField] protected Text waveText;
    [SerializeField] protected Text levelObjectiveText;

    [SerializeField] protected Text playerNameText;
    [SerializeField] protected Image playerPortraitImage;
    [SerializeField] protected Image playerRankImage;

    /// <summary>
    /// The big centre text, shared by the intro, the wave titles and the flashing wave number.
    /// </summary>
    public string WaveText
    {
        get { return waveText.text; }
        set { waveText.text = value; }
    }

    /// <summary>
    /// The objective line that stays on screen for the mission.
    /// </summary>
    public string levelObjective
    {
        get { return levelObjectiveText.text; }
        set { levelObjectiveText.text = value; }
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the spawned soldier's name, and, when PlayerData is loaded, his portrait from
    /// playerList[playerIndex] and the sprite of rank rankNum.
    /// </summary>
    public void SetupPlayerUI(int playerIndex, string playerName, int rankNum)
    {
        playerNameText.text = playerName;

        if (PlayerData.Instance != null)
        {
            playerPortraitImage.sprite = PlayerData.Instance.playerList[playerIndex].playerPortraitSprites;
            playerRankImage.sprite = PlayerData.Instance.playerRankSprites[rankNum];
        }
    }
}
