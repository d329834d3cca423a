/*
 * Hides its own sprite at Start and instantiates a player prefab at its position, either a random
 * one or the index saved under "playerSelected". The index selects both the prefab and the
 * matching playerNames entry, so the arrays must line up, and it goes to the HUD with a rank. For
 * the saved choice it also sets the weapon on Player.Current, from the saved weapon number or the
 * inspector value, then calls Player.SetPlayerWeapon; the random path sets no weapon.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SpawnPlayerOnStartLevel : MonoBehaviour
{
    public bool chooseRandomPlayer;

	public Transform[] playerPrefabs;
    public string[] playerNames;

    private int flipCoin;
    private int currentPlayerSelected;

    [SerializeField]
    private bool useSavedWeapon;
    public WeaponType WeaponType
    {
        get => _weaponType;
        set => _weaponType = value;
    }
    [SerializeField]
    [FormerlySerializedAs("weaponType")]
    private WeaponType _weaponType;

    private void Start()
    {
        // Needs a SpriteRenderer on this same object.
        GetComponent<SpriteRenderer>().enabled = false;

        if (chooseRandomPlayer)
        {
            SpawnRandomPlayer();
        }
        else
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so the first prefab is the default.
            currentPlayerSelected = PlayerPrefs.GetInt("playerSelected");
            SpawnPlayer();
        }

    
    }

    void SpawnPlayer()
	{
        Transform spawnedInstance = Instantiate(playerPrefabs[currentPlayerSelected], transform.position, Quaternion.identity);
        spawnedInstance.name = "PLAYER"; //NEEDED FOR THE CAMERA TO FIND THE PLAYER

        string playerName = playerNames[currentPlayerSelected];
        // This path reads one shared rank key, while the random path reads a per-player key.
        int rankNum = PlayerPrefs.GetInt("currentRank");

        HUD.Instance.SetupPlayerUI(currentPlayerSelected, playerName, rankNum);

        // Player.Current must already refer to the new player by this point.
        if (useSavedWeapon)
        {
            // A missing key reads as 0; only 1 to 11 map to special weapons, and every other
            // value, negative or above 11, gives Gun.
            int wt = PlayerPrefs.GetInt("weaponSelected");


            if (wt == 11)
            {
                Player.Current.weaponType = WeaponType.SuperMachineGun;
            }
            else if (wt == 10)
            {
                Player.Current.weaponType = WeaponType.SuperShotgun;
            }
            else if (wt == 9)
            {
                Player.Current.weaponType = WeaponType.HeavyMachineGun;
            }
            else if (wt == 8)
            {
                Player.Current.weaponType = WeaponType.RocketLauncher;
            }
            else if (wt == 7)
            {
                Player.Current.weaponType = WeaponType.Grenade;
            }
            else if (wt == 6)
            {
                Player.Current.weaponType = WeaponType.ThrowingAxe;
            }
            else if (wt == 5)
            {
                Player.Current.weaponType = WeaponType.Flamethrower;
            }
            else if (wt == 4)
            {
                Player.Current.weaponType = WeaponType.NinjaStar;
            }
            else if (wt == 3)
            {
                Player.Current.weaponType = WeaponType.Knife;
            }
            else if (wt == 2)
            {
                Player.Current.weaponType = WeaponType.MachineGun;
            }
            else if (wt == 1)
            {
                Player.Current.weaponType = WeaponType.Shotgun;
            }
            else
            {
                Player.Current.weaponType = WeaponType.Gun;
            }
        }
        else
        {
            Player.Current.weaponType = WeaponType;
        }

        // Logs the serialized field, which can differ from the saved weapon applied above.
        Debug.Log("WeaponType=" + WeaponType);
        Player.SetPlayerWeapon();
    }

    void SpawnRandomPlayer()
    {
        // Range excludes the length, so playerNames must be at least as long as playerPrefabs.
        flipCoin = Random.Range(0, playerPrefabs.Length);
        Transform spawnedInstance = Instantiate(playerPrefabs[flipCoin], transform.position, Quaternion.identity);
        spawnedInstance.name = "PLAYER"; //NEEDED FOR THE CAMERA TO FIND THE PLAYER

        string playerName = playerNames[flipCoin];
        // The key is built from the index, so index 2 reads "player2Rank".
        int rankNum = PlayerPrefs.GetInt("player" + flipCoin + "Rank");

        HUD.Instance.SetupPlayerUI(flipCoin, playerName, rankNum);
    }
}
