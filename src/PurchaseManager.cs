/*
 * The last PurchaseManager to wake becomes the static instance. InitializePurchasing registers
 * each listed productId with BillingService unless it is already registered, so repeated calls add
 * nothing twice. A Purchase's OnDestroy removes it from the instance's list when an instance
 * exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Keeps the products the scenes offer and registers them with the store.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
    public static PurchaseManager instance;
    public List<Purchase> purchases = new List<Purchase>();

    void Awake()
    {
        instance = this;
    }

    public void InitializePurchasing()
    {
        foreach (Purchase purchase in purchases)
        {
            if (!BillingService.IsRegistered(purchase.productId))
                BillingService.Register(purchase.productId);
        }
    }
}

[System.Serializable]
public class Purchase
{
    public string productId;

    public void OnDestroy()
    {
        if (PurchaseManager.instance != null)
            PurchaseManager.instance.purchases.Remove(this);
    }
}
