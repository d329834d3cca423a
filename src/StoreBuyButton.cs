/*
 * Fills one store button's name, amount and cost labels from the Store's storeItemList in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreBuyButton : MonoBehaviour {

	//CACHED COMPONENTS
	[SerializeField] private GameObject StorePopup;
	[SerializeField] private int numItem;
	[SerializeField] private Text itemNameTextUI;
	[SerializeField] private Text itemAmountTextUI;
	[SerializeField] private Text itemCostTextUI;

	// Use this for initialization
	void Awake () {
		
		// numItem is 1-based, so numItem 1 reads entry 0.
		itemNameTextUI.text =  StorePopup.GetComponent<Store>().storeItemList[numItem-1].ItemName;
		itemAmountTextUI.text = StorePopup.GetComponent<Store>().storeItemList[numItem-1].ItemAmount.ToString();
		itemCostTextUI.text = StorePopup.GetComponent<Store>().storeItemList[numItem-1].ItemCost.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
