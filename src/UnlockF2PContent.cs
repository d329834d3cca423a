/*
 * Applies Inspector switches that rewrite saved progress in PlayerPrefs: mission unlocks, unlocked
 * and purchased flags for players, weapons, boosts and sidekicks, and rank, coin and medal totals.
 * Awake starts StartChecking, which waits 0.1 s and then runs each category method whose switches
 * are on. UnlockEverything and PurchaseEverything set switches and run the same coroutine. Item
 * counts come from the list lengths on the PlayerData, WeaponData, BoostData and SidekickData
 * singletons, and each category method saves PlayerPrefs after writing.
 */
using UnityEngine;
using System.Collections;

public class UnlockF2PContent : MonoBehaviour 
{
	/// <summary>
	/// Within a category, Purchase takes precedence over Unlock, and Unlock over Lock, because each
	/// loop tests them in that else-if order. Purchase sets both Unlocked and Purchased to 1,
	/// Unlock sets only Unlocked, and Lock sets both to 0.
	/// </summary>
	[Space (0, order = 0)]
	[Header ("-------------------- PURCHASE STUFF", order = 1)]
	[Space (5, order = 2)]
	[SerializeField] protected bool PurchaseAllPlayers;
	[SerializeField] protected bool PurchaseAllWeapons;
	[SerializeField] protected bool PurchaseAllBoosts;
	[SerializeField] protected bool PurchaseAllSidekicks;
	
	[Space (0, order = 0)]
	[Header ("-------------------- UNLOCK STUFF", order = 1)]
	[Space (5, order = 2)]
	[SerializeField] protected bool UnlockAllMissions;
	[SerializeField] protected bool UnlockAllPlayers;
	[SerializeField] protected bool UnlockAllWeapons;
	[SerializeField] protected bool UnlockAllBoosts;
	[SerializeField] protected bool UnlockAllSidekicks;
	
	[Space (0, order = 0)]
	[Header ("-------------------- LOCK STUFF", order = 1)]
	[Space (5, order = 2)]
	[SerializeField] protected bool LockAllMissions;
	[SerializeField] protected bool LockAllPlayers;
	[SerializeField] protected bool LockAllWeapons;
	[SerializeField] protected bool LockAllBoosts;
	[SerializeField] protected bool LockAllSidekicks;
	
	[Space (0, order = 0)]
	[Header ("-------------------- CHANGE STATS", order = 1)]
	[Space (5, order = 2)]
	[SerializeField] protected bool ChangePlayerRank;
	/// <summary>
	/// Each number is applied only when the bool just above it is on.
	/// </summary>
	[SerializeField] protected int ChangePlayerRankTo;
	[SerializeField] protected bool UpdateCoinCount;
	[SerializeField] protected int UpdateCoinCountTo;
	[SerializeField] protected bool UpdateMedalCount;
	[SerializeField] protected int UpdateMedalCountTo;

//------------------------------------------------------------------------------

	void Awake()
	{
		StartCoroutine(StartChecking());
	}

//------------------------------------------------------------------------------

	IEnumerator StartChecking()
	{
		// Because of this delay, the singleton lists below are read 0.1 s after this object's
		// Awake, not during it.
		yield return new WaitForSeconds(0.1f);
		if (UnlockAllMissions || LockAllMissions)						{ Missions(); }
		if (PurchaseAllPlayers || UnlockAllPlayers || LockAllPlayers)   { Players(); }
		if (PurchaseAllWeapons || UnlockAllWeapons || LockAllWeapons)	{ Weapons(); }
		if (PurchaseAllBoosts || UnlockAllBoosts || LockAllBoosts)		{ Boosts(); }
		if (PurchaseAllSidekicks || UnlockAllSidekicks || LockAllSidekicks)	{ Sidekicks(); }
		if (ChangePlayerRank)											{ PlayerRank(); }
		if (UpdateCoinCount)											{ CoinCount(); }
		if (UpdateMedalCount)											{ MedalCount(); }
	}

//------------------------------------------------------------------------------
	
	public void UnlockEverything()
	{
		// The switches stay on after this call, so any later StartChecking run repeats the unlock.
		// Lock switches left on in the Inspector have no effect on these categories, because
		// Unlock is tested first.
		UnlockAllMissions = true;
		UnlockAllPlayers = true;
		UnlockAllWeapons = true;
		UnlockAllBoosts = true;
		UnlockAllSidekicks = true;
		
		StartCoroutine(StartChecking());
	}

//------------------------------------------------------------------------------
	
	public void PurchaseEverything()
	{
		// Missions have no purchased state, so they are unlocked. For the other four categories,
		// the Purchase switch is the one the loops act on, because it is tested before Unlock.
		UnlockAllMissions = true;
		PurchaseAllPlayers = true;
		PurchaseAllWeapons = true;
		PurchaseAllBoosts = true;
		PurchaseAllSidekicks = true;
		UnlockAllPlayers = true;
		UnlockAllWeapons = true;
		UnlockAllBoosts = true;
		UnlockAllSidekicks = true;
		
		StartCoroutine(StartChecking());
	}
	
//------------------------------------------------------------------------------

	void Missions()
	{
		// Writes keys level1 through level54. A level0 key or any level above 54 is left
		// untouched.
		for (int i = 1; i < 55; i++)
		{
			if (UnlockAllMissions)      { PlayerPrefs.SetInt("level" + i, 1); }
			else if (LockAllMissions)   { PlayerPrefs.SetInt("level" + i, 0); }
		}
		
		PlayerPrefs.Save();
	}

//------------------------------------------------------------------------------

	void Players()
	{
		// Keys follow positions in playerList, running from player0Unlocked up to the list length
		// minus one.
		for (int i = 0; i < PlayerData.Instance.playerList.Length; i++)
		{
			if (PurchaseAllPlayers)
			{
				PlayerPrefs.SetInt("player" + i + "Unlocked", 1);
				PlayerPrefs.SetInt("player" + i + "Purchased", 1);
			}
			else if (UnlockAllPlayers)
			{
				PlayerPrefs.SetInt("player" + i + "Unlocked", 1);
			}
			else if (LockAllPlayers)
			{
				// Locking also clears Purchased, so a previously bought player is marked as not
				// purchased.
				PlayerPrefs.SetInt("player" + i + "Unlocked", 0);
                PlayerPrefs.SetInt("player" + i + "Purchased", 0);
            }
		}

		PlayerPrefs.Save();
	}

//------------------------------------------------------------------------------

	void Weapons()
	{
		Debug.Log("Weapon List Length = " + WeaponData.Instance.weaponList.Length);

		for (int i = 0; i < WeaponData.Instance.weaponList.Length; i++)
		{
			if (PurchaseAllWeapons)
			{
				PlayerPrefs.SetInt("weapon" + i + "Unlocked", 1);
				PlayerPrefs.SetInt("weapon" + i + "Purchased", 1);
			}
			else if (UnlockAllWeapons)
			{
				PlayerPrefs.SetInt("weapon" + i + "Unlocked", 1);
			}
			else if (LockAllWeapons)
			{
				// As with players, locking a weapon clears both its Unlocked and Purchased flags.
				PlayerPrefs.SetInt("weapon" + i + "Unlocked", 0);
                PlayerPrefs.SetInt("weapon" + i + "Purchased", 0);
            }
		}

		PlayerPrefs.Save();
	}

//------------------------------------------------------------------------------

	void Boosts()
	{
		for (int i = 0; i < BoostData.Instance.boostList.Length; i++)
		{
			if (PurchaseAllBoosts)
			{
				PlayerPrefs.SetInt("boost" + i + "Unlocked", 1);
				PlayerPrefs.SetInt("boost" + i + "Purchased", 1);
			}
			else if (UnlockAllBoosts)
			{
				PlayerPrefs.SetInt("boost" + i + "Unlocked", 1);
			}
			else if (LockAllBoosts)
			{
				PlayerPrefs.SetInt("boost" + i + "Unlocked", 0);
                PlayerPrefs.SetInt("boost" + i + "Purchased", 0);
            }
		}

		PlayerPrefs.Save();
	}

//------------------------------------------------------------------------------

	void Sidekicks()
	{
		for (int i = 0; i < SidekickData.Instance.sidekickList.Length; i++)
		{
			if (PurchaseAllSidekicks)
			{
				PlayerPrefs.SetInt("sidekick" + i + "Unlocked", 1);
				PlayerPrefs.SetInt("sidekick" + i + "Purchased", 1);
			}
			else if (UnlockAllSidekicks)
			{
				PlayerPrefs.SetInt("sidekick" + i + "Unlocked", 1);
			}
			else if (LockAllSidekicks)
			{
				PlayerPrefs.SetInt("sidekick" + i + "Unlocked", 0);
                PlayerPrefs.SetInt("sidekick" + i + "Purchased", 0);
            }
		}

		PlayerPrefs.Save();
	}
	
//------------------------------------------------------------------------------
	
	void PlayerRank()
	{
        // Sets the rank to ChangePlayerRankTo, as the coin and medal switches use their values.
        PlayerPrefs.SetInt("currentRank", ChangePlayerRankTo);
        
        PlayerPrefs.Save();
	}
	
//------------------------------------------------------------------------------
	
	void CoinCount()
	{
	    // Overwrites the saved coin total instead of adding to it.
	    PlayerPrefs.SetInt("totalCoins", UpdateCoinCountTo);
		
		PlayerPrefs.Save();
	}

//------------------------------------------------------------------------------
	
	void MedalCount()
	{
	    // Overwrites the saved medal total in the same way as the coin count.
	    PlayerPrefs.SetInt("totalMedals", UpdateMedalCountTo);
		
		PlayerPrefs.Save();
	}
}
