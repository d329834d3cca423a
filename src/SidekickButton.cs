/*
 * Sets the look of one sidekick button from status values passed in by its caller. Portraits come
 * from the SidekickPopup on SidekickPopupGameObject, indexed by sidekickNumber, each time the
 * button is enabled. UpdateButton picks one of three states: purchased, available or locked.
 * SetSelectedSidekick then adds the selected look on top. Calling UpdateButton again clears the
 * selection, because it hides every state object first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SidekickButton : MonoBehaviour
{
    [SerializeField] int sidekickNumber;
    [SerializeField] GameObject SidekickPopupGameObject;

    [Space(0f, order = 0), Header("-------------------- GAMEOBJECTS", order = 1), Space(5f, order = 2)]
    [SerializeField] GameObject ActiveGameobject;
    [SerializeField] GameObject LockedGameobject;
    [SerializeField] GameObject AvailableGameobject;
    [SerializeField] GameObject PurchasedGameobject;
    [SerializeField] GameObject SelectedGameobject;

    [Space(0f, order = 0), Header("-------------------- SPRITES", order = 1), Space(5f, order = 2)]
    [SerializeField] private Sprite BackSpriteUnlocked;
    [SerializeField] private Sprite BackSpritePurchased;
    [SerializeField] private Sprite BackSpriteSelected;
    [SerializeField] private Sprite BorderSpriteUnlocked;
    [SerializeField] private Sprite BorderSpritePurchased;
    [SerializeField] private Sprite BorderSpriteSelected;

    [Space(0f, order = 0), Header("-------------------- IMAGES", order = 1), Space(5f, order = 2)]
    [SerializeField] private Image PortraitImage;
    [SerializeField] private Image PortraitLockedImage;
    [SerializeField] private Image RankLockedImage;
    [SerializeField] private Image BackImage;
    [SerializeField] private Image BorderImage;
    /// <summary>
    /// Portraits are read again on each enable, so changes to the popup's arrays show the next time
    /// the button appears.
    /// </summary>
    private void OnEnable()
    {
        UpdateSidekickPortraits();
    }

    public void UpdateButton(int ButtonUnlockStatus, int ButtonPurchaseStatus, int ButtonUnlockOnRank, int ButtonPurchaseCost)
    {
        // Starting from all five state objects off means only the branch below decides what shows,
        // and SelectedGameobject is cleared as well.
        HideAll();

        // Purchase is checked before unlock, so a purchase status of 1 wins even with an unlock
        // status of 0.
        if (ButtonPurchaseStatus > 0)
        {
            ActiveGameobject.SetActive(true);
            PurchasedGameobject.SetActive(true);
            BackImage.GetComponent<Image>().sprite = BackSpritePurchased;
            BorderImage.GetComponent<Image>().sprite = BorderSpritePurchased;
        }
        else if (ButtonUnlockStatus > 0)
        {
            ActiveGameobject.SetActive(true);
            AvailableGameobject.SetActive(true);
            BackImage.GetComponent<Image>().sprite = BackSpriteUnlocked;
            BorderImage.GetComponent<Image>().sprite = BorderSpriteUnlocked;
        }
        else
        {
            // The locked state leaves ActiveGameobject off and shows the icon of the rank needed.
            // ButtonUnlockOnRank indexes SidekickRankIcons, so it must lie within that array.
            LockedGameobject.SetActive(true);
            RankLockedImage.GetComponent<Image>().sprite = SidekickPopupGameObject.GetComponent<SidekickPopup>().SidekickRankIcons[ButtonUnlockOnRank];
        }
    }

    /// <summary>
    /// ActiveGameobject and the portraits stay as UpdateButton left them; only the back, the border
    /// and the purchased marker change.
    /// </summary>
    public void SetSelectedSidekick()
    {
        BackImage.GetComponent<Image>().sprite = BackSpriteSelected;
        BorderImage.GetComponent<Image>().sprite = BorderSpriteSelected;

        PurchasedGameobject.SetActive(false);
        SelectedGameobject.SetActive(true);
    }
    private void UpdateSidekickPortraits()
    {
        // sidekickNumber indexes SidekickPortraits and SidekickPortraitsLocked, so both arrays
        // need an entry at that index.
        PortraitImage.GetComponent<Image>().sprite = SidekickPopupGameObject.GetComponent<SidekickPopup>().SidekickPortraits[sidekickNumber];
        PortraitLockedImage.GetComponent<Image>().sprite = SidekickPopupGameObject.GetComponent<SidekickPopup>().SidekickPortraitsLocked[sidekickNumber];
    }

    private void HideAll()
    {
        ActiveGameobject.SetActive(false);
        LockedGameobject.SetActive(false);
        AvailableGameobject.SetActive(false);
        PurchasedGameobject.SetActive(false);
        SelectedGameobject.SetActive(false);
    }
}
