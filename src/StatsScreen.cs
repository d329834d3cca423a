/*
 * Builds a statistics screen from lifetime counters saved in PlayerPrefs and writes them once into
 * the Text fields assigned in the Inspector, when Start calls GetStats. GetStats reads per-type
 * kill and death counters for the player and for the sidekick and adds them up. It finds the
 * player's most frequent death type through the Deaths enum and the playerDeaths array. It also
 * turns kill and survival ratios into whole-number percentages. Nothing is recomputed after Start,
 * so counters that change while the screen is open are not shown until it loads again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StatsScreen : MonoBehaviour
{
    /// <summary>
    /// Text targets filled by GetStats. PlayerDeathMostCommonTypeTextUI is written only when at
    /// least one death counter is above 0. The four player and sidekick kill texts are written only
    /// when the stored totals pass the check near the end of GetStats.
    /// </summary>
    public Text EnemiesKilledTextUI;
    public Text PlayerEnemyKillTextUI;
    public Text PlayerEnemyKillPercentageTextUI;
    public Text PlayerDeathsTextUI;
    public Text PlayerDeathMostCommonTypeTextUI;
    public Text SidekickEnemyKillTextUI;
    public Text SidekickEnemyKillPercentageTextUI;
    public Text SidekickRescuedUI;
    public Text SidekickKilledUI;
    public Text SidekickSurvivalPercentageUI;

    float playerEnemyKillPercentage;
    string playerEnemyKillPercentageString;
    float sidekickEnemyKillPercentage;
    string sidekickEnemyKillPercentageString;
    int[] playerDeaths;
    int result;

    /// <summary>
    /// Messages chosen by the player's most frequent death type. The match is made by enum name in
    /// GetStats, not by the order of these fields. Because the fields are public and serialized,
    /// values set in the Inspector replace these defaults.
    /// </summary>
    public string killedMostOftenByBulletTextUI  = "most often killed by bullet fire!";
    public string killedMostOftenByRocketTextUI  = "most often killed by rocket attack!";
    public string killedMostOftenByFlameTextUI  = "most often killed by burning to death!";
    public string killedMostOftenByGrenadeTextUI  = "most often killed by grenade shrapnel!";
    public string killedMostOftenByKnifeTextUI  = "most often killed by knife stabs!";
    public string killedMostOftenByMineTextUI  = "most often killed by stepping on landmines!";
    public string killedMostOftenByExplosionTextUI = "most often killed by explosions!";
    public string killedMostOftenByTouchTextUI  = "most often killed by being bitch slapped!";

    /// <summary>
    /// Entry order must match the order of the playerDeaths array built in GetStats, because the
    /// winning array index is cast straight to this enum. numEntries equals the count of real
    /// entries (8) and bounds the search loop.
    /// </summary>
    enum Deaths
    {
        Bullets,
        Rockets,
        Flames,
        Grenades,
        Knife,
        Mines,
        Explosions,
        ByTouch,
        numEntries
    }

//------------------------------------------------------------------------------

    void Start()
        {
            // Stats are read only once, when this object starts.
            GetStats();
        }

    void Update()
        {
        
        }

//------------------------------------------------------------------------------

    void GetStats()
        {
            // PlayerPrefs.GetInt returns 0 for a key that was never saved, so a fresh install
            // reads zeros for every counter.
            int totalEnemiesKilled = PlayerPrefs.GetInt("totalEnemiesKilled");
            // The n0 format adds group separators and drops decimals, so 12345 shows as 12,345
            // under an English culture.
            EnemiesKilledTextUI.text = totalEnemiesKilled.ToString("n0"); 

            // Get the current killcount by Type for Player for sum equals
            // (for accurate kill percentages and storage purposes
            int statsPlayerBulletsKilled = PlayerPrefs.GetInt("totalPlayerBulletsKills");
            int statsPlayerRocketsKilled = PlayerPrefs.GetInt("totalPlayerRocketsKills");
            int statsPlayerFlamesKilled = PlayerPrefs.GetInt("totalPlayerFlamesKills");
            int statsPlayerGrenadesKilled = PlayerPrefs.GetInt("totalPlayerGrenadesKills");
            int statsPlayerKnifeKilled = PlayerPrefs.GetInt("totalPlayerKnifeKills");
            // Only five weapon types count as player kills, while the deaths below use eight
            // causes. This total also feeds the check that the player and sidekick kills fit
            // inside totalEnemiesKilled.
            int statsPlayerKillTotal = statsPlayerBulletsKilled + statsPlayerRocketsKilled + statsPlayerFlamesKilled + statsPlayerGrenadesKilled + statsPlayerKnifeKilled;

            // Get the current player deathcount by type and add up
            int statsPlayerBulletDeaths = PlayerPrefs.GetInt("totalPlayerDeathsByBullets");
            int statsPlayerRocketDeaths = PlayerPrefs.GetInt("totalPlayerDeathsByRockets");
            int statsPlayerFlameDeaths = PlayerPrefs.GetInt("totalPlayerDeathsByFlames");
            int statsPlayerGrenadeDeaths = PlayerPrefs.GetInt("totalPlayerDeathsByGrenades");
            int statsPlayerKnifeDeaths = PlayerPrefs.GetInt("totalPlayerDeathsByKnife");
            int statsPlayerMineDeaths = PlayerPrefs.GetInt("totalPlayerDeathsByMines");
            int statsPlayerExplosionDeaths = PlayerPrefs.GetInt("totalPlayerDeathsByExplosions");
            int statsPlayerTouchDeaths = PlayerPrefs.GetInt("totalPlayerDeathsByEnemyTouch");
            
            int statsPlayerDeathTotal = statsPlayerBulletDeaths + statsPlayerRocketDeaths + statsPlayerFlameDeaths
                                        + statsPlayerGrenadeDeaths + statsPlayerKnifeDeaths + statsPlayerMineDeaths
                                        + statsPlayerExplosionDeaths + statsPlayerTouchDeaths;

            PlayerDeathsTextUI.text = statsPlayerDeathTotal.ToString("n0"); 

            // Find out the highest death count for player
            string statPlayerKilledMostOftenBy = null; 

            // Element order follows the Deaths enum, so index i means (Deaths)i.
            playerDeaths = new int[]{statsPlayerBulletDeaths, statsPlayerRocketDeaths, statsPlayerFlameDeaths, 
                                            statsPlayerGrenadeDeaths, statsPlayerKnifeDeaths, statsPlayerMineDeaths,
                                            statsPlayerExplosionDeaths, statsPlayerTouchDeaths};
            // A type wins only with at least one death, because the search starts at -1 with a
            // maximum of 0. If every counter is 0, maxIndex stays -1 and the most-common-death
            // text keeps its previous content.
            int maxIndex = -1;   // Our max index
            int maxValue = 0;    // Our max value (assume min for sanity)
            // Strict greater-than keeps the first of equal counts. Deaths of {4, 2, 4, 0, ...}
            // pick index 0 (Bullets), not index 2 (Grenades).
            for (int i=0; i<(int)Deaths.numEntries; ++i)
                if (playerDeaths[i] > maxValue)
                {
                    maxValue = playerDeaths[i];
                    maxIndex = i;
                }

            // Check the values and compare with type
            if (maxIndex >= 0)
            {
                Deaths deathType = (Deaths)maxIndex;
                Debug.Log("HighestKillType=" + deathType); 

                // Each literal equals one enum name, and the comparisons ignore case. So exactly
                // one of these results is 0, and that result selects the matching message below.
                int compareBullets = string.Compare(deathType.ToString(), "Bullets", true);
                int compareRockets = string.Compare(deathType.ToString(), "Rockets", true);
                int compareFlames = string.Compare(deathType.ToString(), "Flames", true);
                int compareGrenades = string.Compare(deathType.ToString(), "Grenades", true);
                int compareKnife = string.Compare(deathType.ToString(), "Knife", true);
                int compareMines = string.Compare(deathType.ToString(), "Mines", true);
                int compareExplosions = string.Compare(deathType.ToString(), "Explosions", true);
                int compareByTouch = string.Compare(deathType.ToString(), "ByTouch", true);

                if (compareBullets == 0) // Bullets
                    statPlayerKilledMostOftenBy = killedMostOftenByBulletTextUI; 
                    
                else if (compareRockets == 0) // Rockets
                    statPlayerKilledMostOftenBy = killedMostOftenByRocketTextUI;

                else if (compareFlames == 0) // Flames
                    statPlayerKilledMostOftenBy = killedMostOftenByFlameTextUI;

                else if (compareGrenades == 0) // Grenades
                    statPlayerKilledMostOftenBy = killedMostOftenByGrenadeTextUI;

                else if (compareKnife == 0) // Knife
                    statPlayerKilledMostOftenBy = killedMostOftenByKnifeTextUI;

                else if (compareMines == 0) // Mines
                    statPlayerKilledMostOftenBy = killedMostOftenByMineTextUI;

                else if (compareExplosions == 0) // Explosions
                    statPlayerKilledMostOftenBy = killedMostOftenByExplosionTextUI;

                else if (compareByTouch == 0) // ByTouch
                    statPlayerKilledMostOftenBy = killedMostOftenByTouchTextUI;

                Debug.Log("statPlayerKilledMostOftenBy=" + statPlayerKilledMostOftenBy);

                // This line runs only with maxIndex between 0 and 7, and each of those values
                // matches one branch above, so the selected string is not null here.
                PlayerDeathMostCommonTypeTextUI.text = statPlayerKilledMostOftenBy.ToString();
            }

            // Calculate only if enemy killcount is greater than 0 to avoid
            // a divide by zero error
            playerEnemyKillPercentage = 0;
            // The cast truncates rather than rounds. 30 player kills of 120 gives 25, while 29 of
            // 120 (24.17) gives 24.
            if (totalEnemiesKilled > 0)
                playerEnemyKillPercentage = (int)(((float)statsPlayerKillTotal / (float)totalEnemiesKilled) * 100); 

            playerEnemyKillPercentageString = "( " + playerEnemyKillPercentage + "% )"; 
           
            // -----------------------------------------------------------------

            // Get the current killcount by Type for Sidekick
            int statsSidekickBulletsKilled = PlayerPrefs.GetInt("totalSidekickBulletsKills");
            int statsSidekickRocketsKilled = PlayerPrefs.GetInt("totalSidekickRocketsKills");
            int statsSidekickFlamesKilled = PlayerPrefs.GetInt("totalSidekickFlamesKills");
            int statsSidekickGrenadesKilled = PlayerPrefs.GetInt("totalSidekickGrenadesKills");
            int statsSidekickKnifeKilled = PlayerPrefs.GetInt("totalSidekickKnifeKills");

            // Add kill counts for Sidekick
            int statsSidekickKillTotal = statsSidekickBulletsKilled + statsSidekickRocketsKilled + statsSidekickFlamesKilled
                + statsSidekickGrenadesKilled + statsSidekickKnifeKilled;

            // Get the current sidekick deathcount by type and add up
            int statsSidekickBulletDeaths = PlayerPrefs.GetInt("totalSidekickDeathsByBullets");
            int statsSidekickRocketDeaths = PlayerPrefs.GetInt("totalSidekickDeathsByRockets");
            int statsSidekickFlameDeaths = PlayerPrefs.GetInt("totalSidekickDeathsByFlames");
            int statsSidekickGrenadeDeaths = PlayerPrefs.GetInt("totalSidekickDeathsByGrenades");
            int statsSidekickKnifeDeaths = PlayerPrefs.GetInt("totalSidekickDeathsByKnife");
            int statsSidekickMineDeaths = PlayerPrefs.GetInt("totalSidekickDeathsByMines");
            int statsSidekickExplosionDeaths = PlayerPrefs.GetInt("totalSidekickDeathsByExplosions");
            int statsSidekickTouchDeaths = PlayerPrefs.GetInt("totalSidekickDeathsByEnemyTouch");
            
            int statsSidekickDeathTotal = statsSidekickBulletDeaths + statsSidekickRocketDeaths + statsSidekickFlameDeaths
                                        + statsSidekickGrenadeDeaths + statsSidekickKnifeDeaths + statsSidekickMineDeaths
                                        + statsSidekickExplosionDeaths + statsSidekickTouchDeaths;

            // Calculate only if enemy killcount is greater than 0 to avoid
            // a divide by zero error
            float sidekickEnemyKillPercentage = 0;
            // The same truncation applies here: 37 sidekick kills of 120 is 30.83, which is stored
            // as 30.
            if (totalEnemiesKilled > 0)
                sidekickEnemyKillPercentage = (int)(((float)statsSidekickKillTotal / (float)totalEnemiesKilled) * 100); 

            sidekickEnemyKillPercentageString = "( " + sidekickEnemyKillPercentage + "% )"; 

            // The player is credited with all enemy kills not made by the sidekick
            if (totalEnemiesKilled >= statsPlayerKillTotal + statsSidekickKillTotal)       
                {
                    // This branch runs only when the player and sidekick per-type kills together
                    // do not exceed the overall counter. Otherwise none of the four kill texts is
                    // written, and they keep whatever they held before.
                    SidekickEnemyKillTextUI.text = statsSidekickKillTotal.ToString("n0"); 
                    SidekickEnemyKillPercentageTextUI.text = sidekickEnemyKillPercentageString.ToString();
                
                    // The player figures are derived from the sidekick's numbers, not from
                    // statsPlayerKillTotal. With 120 total kills and 37 sidekick kills, the player
                    // shows 83 kills and 100 - 30 = 70%. The two percentages therefore always add
                    // to 100, even though 83 / 120 is 69.17%.
                    int DifferencePlayerEnemyKill = totalEnemiesKilled - statsSidekickKillTotal;
                    int DifferenceSidekickPercentage = 100 - (int)sidekickEnemyKillPercentage;

                    playerEnemyKillPercentageString = "( " + DifferenceSidekickPercentage + "% )"; 
                
                    PlayerEnemyKillTextUI.text = DifferencePlayerEnemyKill.ToString("n0"); 
                    PlayerEnemyKillPercentageTextUI.text = playerEnemyKillPercentageString.ToString();
                }

            // Get the total commandos and calculate percentage of the game they survived.
            int statsTotalCommandos = PlayerPrefs.GetInt("totalCommandosRescued");
            SidekickRescuedUI.text = statsTotalCommandos.ToString("n0"); 

            float statsSidekickSurvivalPercentage = 0;
            // Survival is the share of rescued commandos not counted among sidekick deaths. With
            // 10 rescued and 3 deaths, (10 - 3) / 10 * 100 = 70, shown as 70% without the
            // parentheses used for the kill percentages. With no rescues the value stays 0.
            if (statsTotalCommandos > 0)
                statsSidekickSurvivalPercentage = (int)(((float)(statsTotalCommandos - statsSidekickDeathTotal) / (float)statsTotalCommandos) * 100); 

            string statsSidekickSurvivalPercentageString = "" + statsSidekickSurvivalPercentage + "%"; 

            SidekickKilledUI.text = statsSidekickDeathTotal.ToString("n0");
            SidekickSurvivalPercentageUI.text = statsSidekickSurvivalPercentageString.ToString();

            Debug.Log("Stats Loaded!");
        }

}
