/*
 * Opens and closes the menu's popup panels, each of which needs an Animator. Every Show method
 * activates its panel and then fires the "Open" trigger. Every Close method starts a coroutine
 * that fires "Close", waits 1 second for the ranks panel and 0.5 seconds for the others, and then
 * deactivates the panel. On enable, every panel is hidden at once through the same coroutines with
 * the animation turned off. Campaign popups are addressed by a number starting at 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Popups : MonoBehaviour 
{
	[SerializeField] private GameObject StatsPopup;
	[SerializeField] private GameObject OptionsPopup;
	[SerializeField] private GameObject RanksPopup;
	[SerializeField] private GameObject StorePopup;
	[SerializeField] private GameObject PlayerPopup;
	[SerializeField] private GameObject WeaponPopup;
	[SerializeField] private GameObject BoostPopup;
	[SerializeField] private GameObject SidekickPopup;
	[SerializeField] private GameObject NotEnoughPopup;
	[SerializeField] private GameObject AdsPopup;
	/// <summary>
	/// Indexed by campaign number minus one in the Show, Close and Hide methods.
	/// </summary>
	[SerializeField] private GameObject[] CampaignPopups;

	private void OnEnable()
	{
		// Hides every panel without animation each time this component is enabled.
		HideAllPopups ();
	}

	public void ShowStatsPopup()
	{	
		StatsPopup.SetActive (true);
		StatsPopup.GetComponent<Animator> ().SetTrigger ("Open");
	}

	public void ShowOptionsPopup()
	{	
		OptionsPopup.SetActive (true);
		OptionsPopup.GetComponent<Animator> ().SetTrigger ("Open");
	}

	public void ShowRanksPopup()
	{	
		RanksPopup.SetActive (true);
		RanksPopup.GetComponent<Animator> ().SetTrigger ("Open");
	}

	public void ShowStorePopup()
	{	
		StorePopup.SetActive (true);
		StorePopup.GetComponent<Animator> ().SetTrigger ("Open");
	}

	public void ShowPlayerPopup()
	{	
		PlayerPopup.SetActive (true);
		PlayerPopup.GetComponent<Animator> ().SetTrigger ("Open");
	}

	public void ShowWeaponPopup()
	{
		WeaponPopup.SetActive (true);
		WeaponPopup.GetComponent<Animator> ().SetTrigger ("Open");
	}

	public void ShowBoostPopup()
	{
		BoostPopup.SetActive (true);
		BoostPopup.GetComponent<Animator> ().SetTrigger ("Open");
	}

	public void ShowSidekickPopup()
	{
		SidekickPopup.SetActive (true);
		SidekickPopup.GetComponent<Animator> ().SetTrigger ("Open");
	}

	public void ShowNotEnoughPopup()
	{	
		NotEnoughPopup.SetActive (true);
		NotEnoughPopup.GetComponent<Animator> ().SetTrigger ("Open");
	}

	public void ShowAdsPopup()
	{	
		AdsPopup.SetActive (true);
		AdsPopup.GetComponent<Animator> ().SetTrigger ("Open");
	}

	public void ShowCampaignPopup(int numCampaign)
	{
		// numCampaign starts at 1: a value of 1 opens element 0, and a value of 0 or above the
		// array length throws IndexOutOfRangeException.
		CampaignPopups[numCampaign-1].SetActive (true);
		CampaignPopups[numCampaign-1].GetComponent<Animator> ().SetTrigger ("Open");
	}

	public void CloseStatsPopup ()
	{
		StartCoroutine(HideStatsPopup(true));
	}

	public void CloseOptionsPopup ()
	{
		StartCoroutine(HideOptionsPopup(true));
	}
		
	public void CloseRanksPopup ()
	{
		StartCoroutine(HideRanksPopup(true));	
	}
		
	public void CloseStorePopup ()
	{
		StartCoroutine(HideStorePopup(true));	
	}
		
	public void ClosePlayerPopup ()
	{
		// The command-center panels close only when they are already active. That lets
		// CloseAllCommandCenterPopups close whichever one is open without firing "Close" on
		// inactive panels.
		if (PlayerPopup.activeSelf) 
		{
			StartCoroutine(HidePlayerPopup(true));	
		}
	}

	public void CloseWeaponPopup ()
	{	
		if (WeaponPopup.activeSelf) 
		{
			StartCoroutine(HideWeaponPopup(true));	
		}
	}
		
	public void CloseBoostPopup ()
	{	
		if (BoostPopup.activeSelf) 
		{
			StartCoroutine(HideBoostPopup(true));	
		}
	}
		
	public void CloseSidekickPopup ()
	{	
		if (SidekickPopup.activeSelf) 
		{
			StartCoroutine(HideSidekickPopup(true));	
		}
	}
		
	public void CloseNotEnoughPopup ()
	{
		// Like the Stats, Options, Ranks, Store and campaign closes, this one does not check
		// activeSelf before starting the close coroutine.
		StartCoroutine(HideNotEnoughPopup(true));	
	}

	public void CloseAdsPopup ()
	{	
		if (AdsPopup.activeSelf) 
		{
			StartCoroutine(HideAdsPopup(true));	
		}
	}
		
	/// <summary>
	/// Closes the player, weapon, boost and sidekick panels; each one is skipped if it is not open.
	/// </summary>
	public void CloseAllCommandCenterPopups ()
	{
		ClosePlayerPopup ();
		CloseWeaponPopup ();
		CloseBoostPopup ();
		CloseSidekickPopup ();
	}
		
	public void CloseCampaignPopup (int numCampaign)
	{
		// Uses the same campaign numbering starting at 1 as ShowCampaignPopup.
		StartCoroutine(HideCampaignPopup(true, numCampaign));	
	}

	private IEnumerator HideStatsPopup(bool PlayCloseAnimation = false)
	{
		// With false there is no yield, so the panel is deactivated while StartCoroutine is still
		// running, before it returns.
		if (PlayCloseAnimation == true)
		{
			StatsPopup.GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(0.5f);
		}
		StatsPopup.SetActive(false);
	}

	private IEnumerator HideOptionsPopup(bool PlayCloseAnimation = false)
	{
		if (PlayCloseAnimation == true)
		{
			OptionsPopup.GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(0.5f);
		}
		OptionsPopup.SetActive(false);
	}

	private IEnumerator HideRanksPopup(bool PlayCloseAnimation = false)
	{
		if (PlayCloseAnimation == true)
		{
			RanksPopup.GetComponent<Animator>().SetTrigger("Close");
			// The ranks panel waits a full second, twice as long as the other panels.
			yield return new WaitForSeconds(1f);
		}
		RanksPopup.SetActive(false);
	}

	private IEnumerator HideStorePopup(bool PlayCloseAnimation = false)
	{
		if (PlayCloseAnimation == true)
		{
			StorePopup.GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(0.5f);
		}
		StorePopup.SetActive(false);
	}

	private IEnumerator HidePlayerPopup(bool PlayCloseAnimation = false)
	{	
		if (PlayCloseAnimation == true)
		{
			PlayerPopup.GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(0.5f);
		}
		PlayerPopup.SetActive(false);
	}
		
	private IEnumerator HideWeaponPopup(bool PlayCloseAnimation = false)
	{
		if (PlayCloseAnimation == true)
		{
			WeaponPopup.GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(0.5f);
		}
		WeaponPopup.SetActive(false);
	}
		
	private IEnumerator HideBoostPopup(bool PlayCloseAnimation = false)
	{
		if (PlayCloseAnimation == true)
		{
			BoostPopup.GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(0.5f);
		}
		BoostPopup.SetActive(false);
	}
		
	private IEnumerator HideSidekickPopup(bool PlayCloseAnimation = false)
	{
		if (PlayCloseAnimation == true)
		{
			SidekickPopup.GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(0.5f);
		}
		SidekickPopup.SetActive(false);
	}
		
	private IEnumerator HideNotEnoughPopup(bool PlayCloseAnimation = false)
	{
		if (PlayCloseAnimation == true)
		{
			NotEnoughPopup.GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(0.5f);
		}
		NotEnoughPopup.SetActive(false);
	}

	private IEnumerator HideAdsPopup(bool PlayCloseAnimation = false)
	{	
		if (PlayCloseAnimation == true)
		{
			AdsPopup.GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(0.5f);
		}
		AdsPopup.SetActive(false);
	}
		
	private IEnumerator HideCampaignPopup(bool PlayCloseAnimation, int numCampaign)
	{
		if (PlayCloseAnimation == true)
		{
			// Fires "Close" on the same array element that ShowCampaignPopup opened, numCampaign
			// minus one.
			CampaignPopups[numCampaign-1].GetComponent<Animator>().SetTrigger("Close");
			yield return new WaitForSeconds(0.5f);
		}
		CampaignPopups[numCampaign-1].SetActive(false);
	}

	private void HideAllPopups()
	{	
		StartCoroutine(HideStatsPopup(false));
		StartCoroutine(HideOptionsPopup(false));
		StartCoroutine(HideRanksPopup(false));
		StartCoroutine(HideStorePopup(false));
		// The close coroutines with false finish at once, so every named panel is inactive when
		// this call returns.
		StartCoroutine(HidePlayerPopup(false));
		StartCoroutine(HideWeaponPopup(false));
		StartCoroutine(HideBoostPopup(false));
		StartCoroutine(HideSidekickPopup(false));
		StartCoroutine(HideNotEnoughPopup(false));
		StartCoroutine(HideAdsPopup(false));

		// Campaign popups are deactivated directly, without going through a coroutine.
		for(int i = 0; i < CampaignPopups.Length; i++)
		{
			CampaignPopups[i].SetActive (false);
		}
	}
}
