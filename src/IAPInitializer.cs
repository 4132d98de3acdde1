/*
 * Sells coin packs through Unity IAP. The store controller and extensions are static, so once
 * OnInitialized has stored them, later instances skip setup; after a failure the next instance
 * tries again. Each catalogue entry is registered as a consumable by its Id. BuyProduct opens the
 * store purchase. The store then calls ProcessPurchase on success, which credits the coins and
 * updates the UI, or OnPurchaseFailed, which shows a localized failure alert.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IAPController : MonoBehaviour, IStoreListener
{
    private static IStoreController _storeController;
    private static IExtensionProvider _storeExtensionPrivider;

    /// <summary>
    /// Catalogue shared by setup and purchase lookup. Each CoinModel pairs a coin amount with the
    /// store product id and a short id.
    /// </summary>
    public static AbstractProductModel[] Products = new AbstractProductModel[]
    {
        new CoinModel(10000, "com.solvatia.games.ninjak.coins_01", "coins_01"),
        new CoinModel(50000, "com.solvatia.games.ninjak.coins_02", "coins_02"),
        new CoinModel(100000, "com.solvatia.games.ninjak.coins_03", "coins_03"),
    };

    void Start()
    {
        if (_storeController == null)
        {
            InitializePurchasing();
        }
    }

    void InitializePurchasing()
    {
        if (IsInitialized) return;

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


        foreach (var item in Products)
        {
            builder.AddProduct(item.Id, ProductType.Consumable);
        }

        // Initialization is asynchronous; the result arrives later through OnInitialized or
        // OnInitializeFailed on this listener.
        UnityPurchasing.Initialize(this, builder);
    }

    bool IsInitialized
    {
        // Both values must be set, and they are only assigned together in OnInitialized.
        get { return _storeController != null && _storeExtensionPrivider != null; }
    }

    //IStoreListener impl
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("IAP inited");

        _storeController = controller;
        _storeExtensionPrivider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP init fail. Reason: " + error);
    }

    void ShowAlert(object message)
    {
        // When no AlertScreenComponent is in the scene, the message is dropped.
        var alert = GameObject.FindObjectOfType<AlertScreenComponent>();

        if (!alert)
        {
            return;
        }

        alert.Open(message.ToString());
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log(string.Format("IAP buy fail. Product: {0}, Reason: {1}", i.definition.storeSpecificId, p));

        ShowAlert(LocalizationService.GetString("iap_failed"));
    }

    /// <summary>
    /// Когда покупка произошла успешна
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // The store's product id is matched ordinally, case-sensitive, against the catalogue. An
        // id not in the catalogue throws instead of returning a result.
        var product = Products.FirstOrDefault(x => x.Id.Equals(e.purchasedProduct.definition.id, StringComparison.Ordinal));

        if (product == null)
        {
            throw new UnityException(String.Format("Unknow purchase ID: {0}", e.purchasedProduct.definition.id));
        }

        Debug.Log(string.Format("IAP buy: {0}, type: {1}", e.purchasedProduct.definition.id, product.ProductType));

        switch (product.ProductType)
        {
            case EnumProductTypes.Coins:
                var coins = ((CoinModel)product).Amount;

                // Coins are credited before the UI check, so the purchase counts even without a
                // top panel. Only the refresh, coin tip and success alert depend on the panel.
                PlayerService.Instance.Coins += coins;
                var mapScreen = FindObjectOfType<TopPanelComponent>();
                if (mapScreen)
                {
                    mapScreen.UpdateUI();
                    // In "# ##0" the space is a literal, so 50000 becomes "50 000". For amounts
                    // under 1000 the first placeholder stays empty, and Trim removes the leading
                    // space.
                    mapScreen.TipsCoins.Show(coins.ToString("# ##0").Trim());

                    // "#,##0" uses the current culture's group separator for the alert text.
                    ShowAlert(String.Format(LocalizationService.GetString("iap_success"), coins.ToString("#,##0")));
                }
                break;
            default:
                Debug.Log("bought product without handler o0.... WHAT???");
                break;
        }

        // Complete reports that delivery has finished, so the store does not keep the purchase
        // pending.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Запрос на вызов окна покупки
    /// </summary>
    public bool BuyProduct(AbstractProductModel request)
    {
        if (!IsInitialized)
        {
            // Calling before OnInitialized has stored the controller throws instead of returning
            // false.
            throw new UnityException("IAP is not inited");
        }

        var prod = _storeController.products.WithID(request.Id);
        if (prod == null || !prod.availableToPurchase)
        {
            Debug.Log(string.Format("IAP prod is not avaliable: {0}", request.Id));
            // False means no purchase was started: the store does not know the id, or the product
            // cannot be bought now.
            return false;
        }

        _storeController.InitiatePurchase(prod);

        return true;
    }
}

/// <summary>
/// Base for catalogue entries. Id is the store product id, ShortId is optional, and ProductType
/// chooses the branch in ProcessPurchase.
/// </summary>
public abstract class AbstractProductModel
{
    public AbstractProductModel(string id, EnumProductTypes type, string shortId = null)
    {
        Id = id;
        ShortId = shortId;
        ProductType = type;
    }

    public string Id { get; private set; }

    public string ShortId { get; private set; }

    public EnumProductTypes ProductType { get; private set; }
}

/// <summary>
/// Coin pack; Amount is added to the player's coins when the purchase succeeds.
/// </summary>
public class CoinModel : AbstractProductModel
{
    public int Amount;

    public CoinModel(int amount, string id, string shortId)
        : base(id, EnumProductTypes.Coins, shortId)
    {
        Amount = amount;
    }
}
