using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using com.alrivex.battlecat.data;
using com.alrivex.battlecat.server;

/// <summary>
/// In-app purchases of the shop rows priced in real money (Price_Type IAP): their Inapp product
/// ids are registered with the store; a paid purchase is charged on the account server
/// (MemoryServerManager.CoinCharge), and ends in ShopDataManager.InappComplete or InappFail.
/// </summary>
public class BillingManager : Singleton<BillingManager>
{
    bool m_bAppPrograss = false;

    /// <summary>
    /// True while a purchase is open, so leaving for the store does not pause the game.
    /// </summary>
    public bool IsAppPrograss
    {
        get { return m_bAppPrograss; }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        Dictionary<string, float> pProducts = new Dictionary<string, float>();
        List<ShopData> pShopList = GameDataManager.getInstance().shopDataManager.ShopList;
        for (int i = 0; i < pShopList.Count; i++)
        {
            if (pShopList[i].PriceType == (int)E_PRICE_TYPE.E_PRICE_TYPE_IAP)
            {
                pProducts[pShopList[i].Inapp] = pShopList[i].Price;
            }
        }

        StoreStandIn.Initialize(pProducts);
    }

    public bool IsInitialized()
    {
        return StoreStandIn.IsInitialized;
    }

    /// <summary>
    /// The store's price text of shop row nIndex.
    /// </summary>
    public string getInappPrice(int nIndex)
    {
        return StoreStandIn.GetLocalizedPrice(GameDataManager.getInstance().shopDataManager.getShopData(nIndex).Inapp);
    }

    public void BuyProductIndex(int nIndex)
    {
        m_bAppPrograss = true;
        StartCoroutine(buyProduct(GameDataManager.getInstance().shopDataManager.getShopData(nIndex)));
    }

    /// <summary>
    /// The store answers on a later frame, as a real store does. A paid purchase completes once
    /// the account server has charged it.
    /// </summary>
    IEnumerator buyProduct(ShopData pShopData)
    {
        StoreStandIn.Receipt pReceipt = StoreStandIn.Purchase(pShopData.Inapp);

        yield return null;

        m_bAppPrograss = false;

        if (pReceipt == null)
        {
            GameDataManager.getInstance().shopDataManager.InappFail();
            yield break;
        }

        yield return StartCoroutine(MemoryServerManager.Instance.CoinCharge(delegate(bool bSuccess)
        {
            if (bSuccess)
            {
                GameDataManager.getInstance().shopDataManager.InappComplete(pShopData);
            }
            else
            {
                GameDataManager.getInstance().shopDataManager.InappFail();
            }
        }, pShopData.Inapp, string.Empty, pReceipt.PackageName, pReceipt.ProductId, pReceipt.Token));
    }
}
