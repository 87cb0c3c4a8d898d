/*
 * Connects the billing plug-in to the game. While enabled, it listens to six GoogleIABManager
 * events and passes each one on: billing support goes to
 * StateManager.instance.SetBillingSupported, and product lists and purchase results go to the
 * StoreState below this object. It keeps no state of its own, and it drops the plug-in's error
 * strings.
 */
using UnityEngine;

// On the StateManager object: hands the billing plug-in's answers to the StateManager and the store.
[System.Serializable]
public class StoreBillingListener : MonoBehaviour
{
    /// <summary>
    /// These subscriptions are paired with the removals in OnDisable. The events are static, so a
    /// handler left subscribed would keep being called after this listener is disabled or
    /// destroyed.
    /// </summary>
    public virtual void OnEnable()
    {
        GoogleIABManager.billingSupportedEvent += billingSupported;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupported;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceeded;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailed;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent += purchaseFailed;
    }

    public virtual void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupported;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupported;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceeded;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailed;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailed;
    }

    /// <summary>
    /// The StoreState is looked up again on every call rather than cached.
    /// </summary>
    private StoreState store()
    {
        return (StoreState)GetComponentInChildren(typeof(StoreState));
    }

    void billingSupported() { StateManager.instance.SetBillingSupported(true); }

    void billingNotSupported(string error) { StateManager.instance.SetBillingSupported(false); }

    /// <summary>
    /// The products are handed over before success is signalled, so the store already has them when
    /// it reacts.
    /// </summary>
    void queryInventorySucceeded(GoogleSkuInfo[] products)
    {
        store().setProducts(products);
        store().setProductsSuccess();
    }

    void queryInventoryFailed(string error) { store().setProductsFailed(); }

    void purchaseSucceeded(string productId) { store().purchaseSuccess(); }

    void purchaseFailed(string error) { store().purchaseFailed(); }
}
