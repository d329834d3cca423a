/*
 * Runs a sidekick shop screen. It reads each sidekick's unlock and purchase flags from
 * PlayerPrefs, passes them to the matching list button, and then fills a detail panel for one
 * sidekick index. `SidekickStatus` loads the selected index into `currentSidekickSelected`, and
 * `SelectSidekick` compares the viewed index against it, so every path that changes PlayerPrefs
 * calls `SidekickStatus` before `SelectSidekick`. The select and purchase handlers write
 * PlayerPrefs, save, and redraw in that order. The confirm popup reads the same cost data as the
 * detail panel and shows its buy button only when the current balance covers the price.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class SidekickPopup : MonoBehaviour
{
    /* --------------------------------------------------------------------------------
     * ------------------------------SIDEKICK BUTTONS----------------------------------
     * --------------------------------------------------------------------------------
     */

    [Space(0, order = 0)]
    [Header("-------------------- SIDEKICK BUTTONS", order = 1)]
    [Space(5, order = 2)]

    [SerializeField]
    private GameObject[] SidekickButtons;

    /// <summary>
    /// These arrays use the same index as `SidekickButtons` and `SidekickData.sidekickList`.
    /// `SelectSidekick` reads `SidekickPortraits[numSidekick]`, so there must be a portrait for
    /// every index a button can pass in.
    /// </summary>
    public Sprite[] SidekickPortraits; //set in the inspector
    public Sprite[] SidekickPortraitsLocked; //set in the inspector
    public Sprite[] SidekickRankIcons; // set in the inspector

    /// <summary>
    /// Holds the index stored under "sidekickSelected", loaded by `SidekickStatus`.
    /// `PlayerPrefs.GetInt` returns 0 for a missing key, so sidekick 0 counts as selected until
    /// another is saved.
    /// </summary>
    private int currentSidekickSelected;
    /// <summary>
    /// The index the detail panel last showed. The select, purchase and confirm handlers act on
    /// this index, not on any argument.
    /// </summary>
    private int currentViewedSidekick;

    /* --------------------------------------------------------------------------------
    * ------------------------------SIDEKICK DETAILS----------------------------------
    * --------------------------------------------------------------------------------
    */
    [Space(0, order = 0)]
    [Header("-------------------- SIDEKICK DETAILS", order = 1)]
    [Space(5, order = 2)]

    [SerializeField]
    private Text SidekickNameText;
    [SerializeField]
    private Text SidekickDescText;
    [SerializeField]
    private Image SidekickImage;
    [SerializeField]
    private Image SidekickBackImage;
    /// <summary>
    /// `SelectSidekick` puts one of these three sprites on `SidekickBackImage`: selected,
    /// purchased, or not yet purchased (whether affordable or not).
    /// </summary>
    [SerializeField]
    private Sprite SidekickBackUnlockedSprite;
    [SerializeField]
    private Sprite SidekickBackPurchasedSprite;
    [SerializeField]
    private Sprite SidekickBackSelectedSprite;
    [SerializeField]
    private Text SidekickCostText;
    [SerializeField]
    private Text SidekickNotEnoughText;
    [SerializeField]
    private GameObject SkillSlot1;
    [SerializeField]
    private GameObject SkillSlot2;
    [SerializeField]
    private GameObject SkillSlot3;
    [SerializeField]
    private GameObject SkillSlot4;

    /* --------------------------------------------------------------------------------
    * ------------------------------SPECIAL SKILL-------------------------------------
    * --------------------------------------------------------------------------------
    */
    [SerializeField]
    private GameObject SpecialSkillSlot;
    [SerializeField]
    private Text SidekickSpecialSkillText;
    /* --------------------------------------------------------------------------------
    * ------------------------------SIDEKICK STATUS-----------------------------------
    * --------------------------------------------------------------------------------
    */
    [Space(0, order = 0)]
    [Header("-------------------- SIDEKICK STATUS", order = 1)]
    [Space(5, order = 2)]

    [SerializeField]
    private GameObject ButtonNotEnough;
    [SerializeField]
    private GameObject ButtonPurchase;
    [SerializeField]
    private GameObject ButtonSelect;
    [SerializeField]
    private GameObject CurrentlySelected;

    /// <summary>
    /// These icons are toggled in coin/medal pairs on every `SelectSidekick` call. A hidden
    /// purchase or not-enough button therefore already has the right currency icon when it is next
    /// shown.
    /// </summary>
    [SerializeField]
    private GameObject ButtonPurchaseIconCoin;
    [SerializeField]
    private GameObject ButtonNotEnoughIconCoin;
    [SerializeField]
    private GameObject ButtonPurchaseIconMedal;
    [SerializeField]
    private GameObject ButtonNotEnoughIconMedal;

    /// <summary>
    /// When true, a purchase also writes "sidekickSelected". The redraw after the purchase then
    /// shows the new sidekick as the current one.
    /// </summary>
    [SerializeField]
    private bool AutoSelectSidekickOnPurchase;

    /* CONFIRM */
    [Space(0, order = 0)]
    [Header("-------------------- CONFIRM POPUP STUFF", order = 1)]
    [Space(5, order = 2)]
    [SerializeField]
    private GameObject ConfirmPopupGameObject;

    [SerializeField]
    private Text ConfirmTitleText;
    [SerializeField]
    private Text ConfirmCostText;
    [SerializeField]
    private Image ConfirmImage;

    [SerializeField]
    private GameObject ConfirmBuyButton;

    [SerializeField]
    private GameObject ConfirmIconCoin;
    [SerializeField]
    private GameObject ConfirmIconMedal;

    /// <summary>
    /// Set to the viewed index when the confirm popup opens, and reset to 0 in `OnEnable`.
    /// </summary>
    private int selectedItem;

    /* --------------------------------------------------------------------------------
    * ------------------------------TOP UI REFERENCE----------------------------------
    * --------------------------------------------------------------------------------
    */
    [Space(0, order = 0)]
    [Header("-------------------- TOP UI REFERENCE", order = 1)]
    [Space(5, order = 2)]
    [SerializeField]
    private GameObject TopUIGameObject;

    /* --------------------------------------------------------------------------------
     * -----------------------------------FUNCTIONS------------------------------------
     * --------------------------------------------------------------------------------
     */
    private void OnEnable()
    {
        // Must run before the next line: it loads `currentSidekickSelected`, which is then passed
        // in as the sidekick to view.
        SidekickStatus();

        SelectSidekick(currentSidekickSelected);

        selectedItem = 0;
    }

    /// <summary>
    /// Makes one pass per list button, reading `sidekickList[i]` for each. The list must therefore
    /// have at least as many entries as there are buttons. The saved selected index must also be a
    /// valid button index, or the final lookup fails.
    /// </summary>
    private void SidekickStatus()
    {
        //gather status of all sidekick buttons
        for (int i = 0; i < (SidekickButtons.Length); i++)
        {

            // Keys take the form "sidekick" + index + "Unlocked", for example "sidekick3Unlocked".
            // A sidekick with no saved key reads as 0.
            int SidekickUnlocked = PlayerPrefs.GetInt("sidekick" + i + "Unlocked");

            int SidekickPurchased = PlayerPrefs.GetInt("sidekick" + i + "Purchased");

            int numberSidekickUnlockOnRank = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[i].UnlockOnRankNumber;

            int numberMedalsToPurchase = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[i].CostInMedals;

            // The raw integers are passed straight through. How 0 and 1 change the button's look
            // is decided by `SidekickButton.UpdateButton`.
            SidekickButtons[i].GetComponent<SidekickButton>().UpdateButton(SidekickUnlocked, SidekickPurchased, numberSidekickUnlockOnRank, numberMedalsToPurchase);
        }

        //gather the sidekick that is currently selected
        currentSidekickSelected = PlayerPrefs.GetInt("sidekickSelected");
        //update the selected sidekick button
        SidekickButtons[currentSidekickSelected].GetComponent<SidekickButton>().SetSelectedSidekick();
    }
    /* --------------------------------------------------------------------------------
    * --------------------------------SIDEKICK INFO-----------------------------
    * --------------------------------------------------------------------------------
    */
    //called from the onclick in the sidekick buttons. puts info into the selected sidekick window
    public void SelectSidekick(int numSidekick)
    {
        // Clears all four status widgets first. The if/else chain below then turns exactly one of
        // them back on.
        HideAllButtons();

        //set the currently viewed sidekick to the numSidekick pressed
        currentViewedSidekick = numSidekick;

        //populate sidekick info
        int SidekickUnlocked = PlayerPrefs.GetInt("sidekick" + numSidekick + "Unlocked");

        int SidekickPurchased = PlayerPrefs.GetInt("sidekick" + numSidekick + "Purchased");

        // Both costs are read here, but only one applies. Which one is decided by the medal test
        // below.
        int numberSidekickCostInMedals = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[numSidekick].CostInMedals;
        int numberSidekickCostInCoins = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[numSidekick].CostInCoins;

        int totalMedals = PlayerPrefs.GetInt("totalMedals");
        int totalCoins = PlayerPrefs.GetInt("totalCoins");

        bool MedalPurchase = false;

        // Any medal cost above 0 makes the sidekick medal-priced, and its coin cost is ignored
        // everywhere in this class. A medal cost of 0 means it is bought with coins.
        if (SidekickData.Instance.GetComponent<SidekickData>().sidekickList[numSidekick].CostInMedals > 0)
        {
            MedalPurchase = true;

        }

        // The checks run in priority order: currently selected, then already purchased, then
        // affordable, then not enough. For example, a medal-priced sidekick costing 3 medals with
        // 5 in the bank and not yet purchased takes the third branch and shows "3" on the purchase
        // button.
        if (currentViewedSidekick == currentSidekickSelected)
        {
            SidekickBackImage.GetComponent<Image>().sprite = SidekickBackSelectedSprite;
            CurrentlySelected.SetActive(true);
        }
        else
        if (SidekickPurchased > 0)
        {
            SidekickBackImage.GetComponent<Image>().sprite = SidekickBackPurchasedSprite;
            ButtonSelect.SetActive(true);
        }
        else
        if ((MedalPurchase == true) && (totalMedals >= numberSidekickCostInMedals))
        {
            // Only the affordable branches write the cost text, and only the final branch writes
            // `SidekickNotEnoughText`. On other branches each text keeps whatever an earlier call
            // left in it.
            SidekickCostText.text = "" + numberSidekickCostInMedals;
            SidekickBackImage.GetComponent<Image>().sprite = SidekickBackUnlockedSprite;
            ButtonPurchase.SetActive(true);
        }
        else
        if ((MedalPurchase == false) && (totalCoins >= numberSidekickCostInCoins))
        {
            SidekickCostText.text = "" + numberSidekickCostInCoins;
            SidekickBackImage.GetComponent<Image>().sprite = SidekickBackUnlockedSprite;
            ButtonPurchase.SetActive(true);
        }
        else
        {
            // Reached when the sidekick is neither selected nor purchased and the balance is
            // short. For example, a coin cost of 200 with 150 coins shows "200" on the not-enough
            // button.
            if (MedalPurchase)
            {
                SidekickNotEnoughText.text = "" + numberSidekickCostInMedals;
            }
            else
            {
                SidekickNotEnoughText.text = "" + numberSidekickCostInCoins;
            }


            SidekickBackImage.GetComponent<Image>().sprite = SidekickBackUnlockedSprite;
            ButtonNotEnough.SetActive(true);
        }


        // Name and description come straight from the data entry at the same index used for the
        // portrait.
        SidekickNameText.text = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[numSidekick].sidekickName;
        SidekickDescText.text = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[numSidekick].sidekickDescription;

        //populating sidekick images
        SidekickImage.GetComponent<Image>().sprite = SidekickPortraits[numSidekick];

        //populating skill slot data
        SkillSlot1.GetComponent<SidekickSkillsBar>().UpdateSkillBar(numSidekick);
        // All four bars get the same index. Each `SidekickSkillsBar` uses its own `skillNumber` to
        // choose which start value to show as lit stars.
        SkillSlot2.GetComponent<SidekickSkillsBar>().UpdateSkillBar(numSidekick);
        SkillSlot3.GetComponent<SidekickSkillsBar>().UpdateSkillBar(numSidekick);
        SkillSlot4.GetComponent<SidekickSkillsBar>().UpdateSkillBar(numSidekick);

        // Uses the same medal test as above, so the currency icons always match the cost shown in
        // the status text.
        if (MedalPurchase)
        {
            ButtonPurchaseIconCoin.SetActive(false);
            ButtonNotEnoughIconCoin.SetActive(false);
            ButtonPurchaseIconMedal.SetActive(true);
            ButtonNotEnoughIconMedal.SetActive(true);
        }
        else
        {
            ButtonPurchaseIconCoin.SetActive(true);
            ButtonNotEnoughIconCoin.SetActive(true);
            ButtonPurchaseIconMedal.SetActive(false);
            ButtonNotEnoughIconMedal.SetActive(false);
        }

        // The special skill slot is shown only for entries flagged `HasSpecialSkill`. Otherwise it
        // is hidden, so text from the last sidekick shown does not linger.
        if (SidekickData.Instance.GetComponent<SidekickData>().sidekickList[numSidekick].HasSpecialSkill)
        {
            SpecialSkillSlot.SetActive(true);
            SidekickSpecialSkillText.text = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[numSidekick].SpecialSkillText;
        }
        else
        {
            SpecialSkillSlot.SetActive(false);
        }
    }

    /* --------------------------------------------------------------------------------
     * -----------------------------------SELECT/PURCHASE------------------------------
     * --------------------------------------------------------------------------------
     */

    //connected to the Select onClick on the button
    public void ButtonSelectSidekick()
    {

        //store the viewed sidekick as the selected one
        PlayerPrefs.SetInt("sidekickSelected", currentViewedSidekick);
        // Writes PlayerPrefs to storage, so the choice survives a restart and not just this
        // session.
        PlayerPrefs.Save();

        // Reloads the selected index first, as the purchase path does, so the detail view shows
        // this sidekick as selected.
        SidekickStatus();

        //update the info from this button selected to show this button highlighted
        SelectSidekick(currentViewedSidekick);
    }

    //connected to the Purchase onClick on the button
    public void ButtonPurchaseSidekick()
    {

        // Uses the same price rule as `SelectSidekick`: any medal cost above 0 means a medal
        // purchase.
        bool medalPurchase = false;

        if (SidekickData.Instance.GetComponent<SidekickData>().sidekickList[currentViewedSidekick].CostInMedals > 0)
        {
            medalPurchase = true;

        }

        // Subtracts the price from the stored balance and marks the sidekick purchased. For
        // example, 10 medals with a cost of 4 leaves 6 stored in "totalMedals".
        if (medalPurchase)
        {
            //get the cost from sidekickData
            int numberMedalsSpent = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[currentViewedSidekick].CostInMedals;
            //get current number of medals
            int totalMedals = PlayerPrefs.GetInt("totalMedals");
            //updates the total money
            totalMedals = totalMedals - numberMedalsSpent;

            //update the purchased resources
            PlayerPrefs.SetInt("sidekick" + currentViewedSidekick + "Purchased", 1);

            //update the total money for other game use
            PlayerPrefs.SetInt("totalMedals", totalMedals);
        }
        else
        {
            // The coin path mirrors the medal path. For example, 500 coins with a cost of 200
            // stores 300 in "totalCoins".
            int numberCoinsSpent = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[currentViewedSidekick].CostInCoins;
            //get current number of coins
            int totalCoins = PlayerPrefs.GetInt("totalCoins");
            //updates the total money
            totalCoins = totalCoins - numberCoinsSpent;

            //update the purchased resources
            PlayerPrefs.SetInt("sidekick" + currentViewedSidekick + "Purchased", 1);

            //update the total money for other game use
            PlayerPrefs.SetInt("totalCoins", totalCoins);
        }

        // This happens before `Save` and before the redraw. As a result, `SidekickStatus` below
        // reloads the new selection and the detail view shows this sidekick as the current one.
        if (AutoSelectSidekickOnPurchase)
        {
            PlayerPrefs.SetInt("sidekickSelected", currentViewedSidekick);
        }

        // A single save covers the purchase flag, the new balance and the optional selection
        // together.
        PlayerPrefs.Save();

        // Sends a custom event named "purchaseSidekick" with the player's "currentRank" value and,
        // under the key "boostID", the sidekick index.
        var enhanceID = "purchaseSidekick";
        var enhanceParameter = new Dictionary<string, object>();
        enhanceParameter.Add("playerLevel", PlayerPrefs.GetInt("currentRank"));
        enhanceParameter.Add("boostID", currentViewedSidekick);
        Analytics.CustomEvent(enhanceID, enhanceParameter);

        // Reloads button states and the selected index, then redraws the detail panel so the
        // purchased or selected state replaces the purchase button.
        SidekickStatus();

        SelectSidekick(currentViewedSidekick);

        //trigger a money update in case the window to buy was opened through an ingame blocker
        TopUIGameObject.GetComponent<DisplayStats>().UpdateTotalMedals();

    }

    /* --------------------------------------------------------------------------------
     * -----------------------------CONFIRM POPUP------------------------------
     * --------------------------------------------------------------------------------
     */
    public void OpenConfirmPopup()
    {
        // The object is activated before the trigger fires, so its `Animator` can run the "Open"
        // transition.
        ConfirmPopupGameObject.SetActive(true);
        ConfirmPopupGameObject.GetComponent<Animator>().SetTrigger("Open");

        // Copies the viewed index so the popup's data lookups below all use the same sidekick.
        selectedItem = currentViewedSidekick;

        bool MedalPurchase = false;

        if (SidekickData.Instance.GetComponent<SidekickData>().sidekickList[selectedItem].CostInMedals > 0)
        {
            MedalPurchase = true;

        }

        // The title and image come from the data entry itself, not from the `SidekickPortraits`
        // array used by the detail panel.
        ConfirmTitleText.text = "Recruit '" + SidekickData.Instance.GetComponent<SidekickData>().sidekickList[selectedItem].sidekickName + "' to join your squad?";

        ConfirmImage.GetComponent<Image>().sprite = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[selectedItem].sidekickPortraitSprite;

        // Applies the same medal-over-coin rule as the detail panel. The buy button appears only
        // when the balance is at least the cost. For example, 120 coins against a cost of 120
        // shows the button, but 119 hides it.
        if (MedalPurchase)
        {
            ConfirmCostText.text = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[selectedItem].CostInMedals.ToString();

            int totalMedals = PlayerPrefs.GetInt("totalMedals");

            if (totalMedals >= SidekickData.Instance.GetComponent<SidekickData>().sidekickList[selectedItem].CostInMedals)
            {
                ConfirmBuyButton.SetActive(true);
            }
            else
            {
                ConfirmBuyButton.SetActive(false);
            }
        }
        else
        {
            ConfirmCostText.text = SidekickData.Instance.GetComponent<SidekickData>().sidekickList[selectedItem].CostInCoins.ToString();

            int totalMoney = PlayerPrefs.GetInt("totalCoins");

            if (totalMoney >= SidekickData.Instance.GetComponent<SidekickData>().sidekickList[selectedItem].CostInCoins)
            {
                ConfirmBuyButton.SetActive(true);
            }
            else
            {
                ConfirmBuyButton.SetActive(false);
            }
        }

        // The currency icon is chosen by the same medal test as the cost text above.
        if (MedalPurchase)
        {
            ConfirmIconCoin.SetActive(false);
            ConfirmIconMedal.SetActive(true);
        }
        else
        {
            ConfirmIconCoin.SetActive(true);
            ConfirmIconMedal.SetActive(false);
        }

    }

    public void CloseConfirmPopup()
    {
        // Runs the hide as a coroutine so the close animation can play before the popup is turned
        // off.
        StartCoroutine(HideConfirmPopup(true));
    }

    /// <summary>
    /// With the default `false`, the popup is hidden at once with no animation. `CloseConfirmPopup`
    /// passes `true`.
    /// </summary>
    private IEnumerator HideConfirmPopup(bool PlayCloseAnimation = false)
    {
        if (PlayCloseAnimation == true)
        {
            // first trigger the animation, then wait for it to play
            ConfirmPopupGameObject.GetComponent<Animator>().SetTrigger("Close");
            // Waits a fixed half second before hiding. If the "Close" clip runs longer than that,
            // it is cut off when the object is turned off.
            yield return new WaitForSeconds(0.5f);
        }

        // Turning the popup off here means the next `OpenConfirmPopup` starts from an inactive
        // object, as that method expects.
        ConfirmPopupGameObject.SetActive(false);
    }

    /* --------------------------------------------------------------------------------
     * -----------------------------OTHER STUFF--------------------------------------
     * --------------------------------------------------------------------------------
     */

    //called from the main SelectSidekick function to reset the buttons
    private void HideAllButtons()
    {
        // Hides all four status widgets: not enough, purchase, select, and the currently-selected
        // marker.
        ButtonNotEnough.SetActive(false);
        ButtonPurchase.SetActive(false);
        ButtonSelect.SetActive(false);
        CurrentlySelected.SetActive(false);
    }
}
