/*
 * Speaks to the store through Unity's in-app purchasing API. The no-ads product is registered as
 * non-consumable; once the store is ready its currency decides consent, and a processed purchase
 * of it removes the ads and saves.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// 課金を管理するマネージャー
/// </summary>
public class IapManager : SingletonMonoBehaviour<IapManager>, IStoreListener
{
    const string NO_ADS_ID = "jp.tortelio.catsus.noads";

    IStoreController controller;
    IExtensionProvider extensions;

    private void Awake()
    {
        if (CheckInstance())
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(NO_ADS_ID, ProductType.NonConsumable);
            UnityPurchasing.Initialize(this, builder);
        }
    }

    /// <summary>
    /// 購入ボタン
    /// </summary>
    public void PurchaseButtonClick(string productId)
    {
        AnalyticsManager.LogBuyingItem(productId);
        if (controller == null)
        {
            Debug.Log("IapManager: the store is not ready");
            return;
        }
        controller.InitiatePurchase(productId);
    }

    /// <summary>
    /// リストアボタン（復元された商品はProcessPurchaseに届く）
    /// </summary>
    public void RestoreButtonClick()
    {
        if (extensions == null)
        {
            Debug.Log("IapManager: the store is not ready");
            return;
        }
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("IapManager: restore " + result));
    }

    public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
    {
        controller = _controller;
        extensions = _extensions;
        DataManager.CheckIsoCurrencyCode(controller.products.WithID(NO_ADS_ID).metadata.isoCurrencyCode);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IapManager: initialize failed " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (e.purchasedProduct.definition.id == NO_ADS_ID)
        {
            DataManager.BuyNoAds();
            DataManager.Save();
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("IapManager: purchase failed " + product.definition.id + " " + reason);
    }
}
