using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app purchases on the Store's IAP object: three medal packs and no-ads. Awake sets up
/// the purchasing service with their product ids; once it is ready the titles and prices it
/// reports replace the defaults below, which Store shows on its buttons. Each product has a buy
/// method for its button. Only a purchase the service reports as paid rewards the player,
/// through Store.RewardMedals(pack) or Store.TurnOffAds; a failed one changes nothing.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    [SerializeField] protected Store store;

    [SerializeField] protected string coinPack1ProductId = "coinpack1";
    [SerializeField] protected string coinPack2ProductId = "coinpack2";
    [SerializeField] protected string coinPack3ProductId = "coinpack3";
    [SerializeField] protected string noAdsProductId = "noads";

    public string titleCoinPack1Text = "";
    public string titleCoinPack2Text = "";
    public string titleCoinPack3Text = "";
    public string titleNoAdsText = "";

    public string priceCoinPack1Text = "";
    public string priceCoinPack2Text = "";
    public string priceCoinPack3Text = "";
    public string priceNoAdsText = "";

    private IStoreController _storeController;

    void Awake()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(coinPack1ProductId, ProductType.Consumable);
        builder.AddProduct(coinPack2ProductId, ProductType.Consumable);
        builder.AddProduct(coinPack3ProductId, ProductType.Consumable);
        builder.AddProduct(noAdsProductId, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyCoinPack1()
    {
        BuyProduct(coinPack1ProductId);
    }

    public void BuyCoinPack2()
    {
        BuyProduct(coinPack2ProductId);
    }

    public void BuyCoinPack3()
    {
        BuyProduct(coinPack3ProductId);
    }

    public void BuyNoAds()
    {
        BuyProduct(noAdsProductId);
    }

    /// <summary>
    /// Asks the service to sell the product. Nothing happens before the service is ready.
    /// </summary>
    private void BuyProduct(string productId)
    {
        if (_storeController == null)
        {
            Debug.Log("Purchase of " + productId + " failed: the store is not ready.");
            return;
        }

        Product product = _storeController.products.WithID(productId);
        if (product == null)
        {
            Debug.Log("Purchase of " + productId + " failed: the store does not offer it.");
            return;
        }

        _storeController.InitiatePurchase(product);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _storeController = controller;

        titleCoinPack1Text = TitleOf(coinPack1ProductId, titleCoinPack1Text);
        titleCoinPack2Text = TitleOf(coinPack2ProductId, titleCoinPack2Text);
        titleCoinPack3Text = TitleOf(coinPack3ProductId, titleCoinPack3Text);
        titleNoAdsText = TitleOf(noAdsProductId, titleNoAdsText);

        priceCoinPack1Text = PriceOf(coinPack1ProductId, priceCoinPack1Text);
        priceCoinPack2Text = PriceOf(coinPack2ProductId, priceCoinPack2Text);
        priceCoinPack3Text = PriceOf(coinPack3ProductId, priceCoinPack3Text);
        priceNoAdsText = PriceOf(noAdsProductId, priceNoAdsText);
    }

    private string TitleOf(string productId, string fallback)
    {
        Product product = _storeController.products.WithID(productId);
        return product != null ? product.metadata.localizedTitle : fallback;
    }

    private string PriceOf(string productId, string fallback)
    {
        Product product = _storeController.products.WithID(productId);
        return product != null ? product.metadata.localizedPriceString : fallback;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("In-app purchases are unavailable: " + error);
    }

    /// <summary>
    /// Called only for a paid purchase: medal pack n rewards pack n, no-ads turns the ads off.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string productId = e.purchasedProduct.definition.id;
        if (productId == coinPack1ProductId)
        {
            store.RewardMedals(1);
        }
        else if (productId == coinPack2ProductId)
        {
            store.RewardMedals(2);
        }
        else if (productId == coinPack3ProductId)
        {
            store.RewardMedals(3);
        }
        else if (productId == noAdsProductId)
        {
            store.TurnOffAds();
        }
        else
        {
            Debug.Log("Unrecognized product: " + productId);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed: " + (product != null ? product.definition.id : "no product") + ", " + reason);
    }
}
