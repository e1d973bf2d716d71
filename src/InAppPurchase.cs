using UnityEngine;

/// <summary>
/// Buys products through the store's billing service and keeps its answer in flags that
/// StoreScreen polls; StoreScreen adds the star shots once pSuccess is set.
/// </summary>
public static class InAppPurchase
{
	public static bool pCancelled;
	public static bool pSuccess;
	public static bool pFailed;
	
	/// <summary>
	/// Called on every store start, so each handler is removed before it is added again.
	/// </summary>
	public static void init()
	{
		StoreBilling.purchaseSucceededEvent -= PurchaseSucceeded;
		StoreBilling.purchaseSucceededEvent += PurchaseSucceeded;
		StoreBilling.purchaseFailedEvent -= PurchaseFailed;
		StoreBilling.purchaseFailedEvent += PurchaseFailed;
	}
	
	public static void StartPurchase(string productId)
	{
		StoreBilling.purchaseProduct(productId);
	}
	
	public static void ResetPurchaseStatus()
	{
		pCancelled = false;
		pSuccess = false;
		pFailed = false;
	}
	
	private static void PurchaseSucceeded(string productId)
	{
		pSuccess = true;
	}
	
	private static void PurchaseFailed(string error)
	{
		pFailed = true;
	}
}
