/*
 * Shows one character's tile in the character selection list in one of three states: purchased,
 * unlocked but not yet bought, or locked with the icon of the rank that unlocks it. The
 * PlayerPopup component on the referenced object supplies every sprite looked up by index, and it
 * is also what drives the tile. PlayerPopup first calls UpdateButton on each tile and then
 * SetSelectedPlayer on the active character's tile. That order matters because UpdateButton starts
 * by hiding every state object, including the selected overlay. Portraits are refreshed each time
 * the tile is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerButton : MonoBehaviour 
{	
	/// <summary>
	/// Index into PlayerPopup's PlayerPortraits and PlayerPortraitsLocked arrays, so it must be
	/// below their lengths.
	/// </summary>
	[SerializeField] private int playerNumber;
	[SerializeField] private GameObject PlayerPopupGameObject;

	// Gameobjects
	[Space(0, order = 0), Header("-------------------- GAMEOBJECTS", order = 1), Space(5, order = 2)]
	[SerializeField] private GameObject ActiveGameobject;
	[SerializeField] private GameObject LockedGameobject;
	[SerializeField] private GameObject AvailableGameobject;
	[SerializeField] private GameObject PurchasedGameobject;
	[SerializeField] private GameObject SelectedGameobject;

	// Button Sprites
	[Space(0, order = 0), Header("-------------------- SPRITES", order = 1), Space(5, order = 2)]
	[SerializeField] private Sprite BackSpriteUnlocked;
	[SerializeField] private Sprite BackSpritePurchased;
	[SerializeField] private Sprite BackSpriteSelected;
	[SerializeField] private Sprite BorderSpriteUnlocked;
	[SerializeField] private Sprite BorderSpritePurchased;
	[SerializeField] private Sprite BorderSpriteSelected;

	// Button Images
	[Space(0, order = 0), Header("-------------------- IMAGES", order = 1), Space(5, order = 2)]
	[SerializeField] private Image PortraitImage;
	[SerializeField] private Image PortraitLockedImage;
	[SerializeField] private Image RankLockedImage;
	[SerializeField] private Image BackImage;
	[SerializeField] private Image BorderImage;

	private void OnEnable()
	{
		// Only the portraits are set here; the state visuals wait for UpdateButton.
		UpdatePlayerPortraits ();
	}

	public void UpdateButton (int ButtonUnlockStatus, int ButtonPurchaseStatus, int ButtonUnlockOnRank, int ButtonPurchaseCost)
	{	
		// Reset the components of the player button
		HideAll ();

		// Purchase is checked before unlock, so a character saved as purchased but not unlocked
		// (for example unlock 0, purchase 1) still shows as purchased.
		if (ButtonPurchaseStatus > 0) 
		{
			ActiveGameobject.SetActive (true);
			PurchasedGameobject.SetActive (true);
			BackImage.GetComponent <Image> ().sprite = BackSpritePurchased;
			BorderImage.GetComponent <Image> ().sprite = BorderSpritePurchased;
		} 
		else if (ButtonUnlockStatus > 0)
		{
			ActiveGameobject.SetActive (true);
			AvailableGameobject.SetActive (true);
			BackImage.GetComponent <Image> ().sprite = BackSpriteUnlocked;
			BorderImage.GetComponent <Image> ().sprite = BorderSpriteUnlocked;
		}
		else
		{
			LockedGameobject.SetActive (true);
			// The unlock rank is used directly as an index into PlayerRankIcons, so every rank
			// value must have an icon in that array.
			RankLockedImage.GetComponent <Image> ().sprite = PlayerPopupGameObject.GetComponent <PlayerPopup> ().PlayerRankIcons [ButtonUnlockOnRank];
		}
	}

	/// <summary>
	/// This must follow UpdateButton, which clears SelectedGameobject. It swaps the purchased
	/// overlay and sprites for the selected ones and keeps ActiveGameobject as UpdateButton left
	/// it.
	/// </summary>
	public void SetSelectedPlayer ()
	{	
		BackImage.GetComponent <Image> ().sprite = BackSpriteSelected;
		BorderImage.GetComponent <Image> ().sprite = BorderSpriteSelected;
		PurchasedGameobject.SetActive (false);
		SelectedGameobject.SetActive (true);
	}

	private void UpdatePlayerPortraits ()
	{
		PortraitImage.GetComponent <Image> ().sprite = PlayerPopupGameObject.GetComponent <PlayerPopup> ().PlayerPortraits [playerNumber];
		PortraitLockedImage.GetComponent <Image> ().sprite = PlayerPopupGameObject.GetComponent <PlayerPopup> ().PlayerPortraitsLocked [playerNumber];
	}

	/// <summary>
	/// Turns off all five state objects so that only the branch chosen in UpdateButton ends up
	/// visible.
	/// </summary>
	private void HideAll ()
	{
		ActiveGameobject.SetActive (false);
		LockedGameobject.SetActive (false);
		AvailableGameobject.SetActive (false);
		PurchasedGameobject.SetActive (false);
		SelectedGameobject.SetActive (false);
	}
}
