// Stand-in of the Unibill billing plug-in. Billing is not rebuilt: Initialise reports SUCCESS,
// items carry their id and no price, and a purchase never completes (unpaid). Only a test's own
// call to CompletePurchaseForTest completes one.
using System;
using UnityEngine;

public enum UnibillState
{
	SUCCESS,
	INIT_NO_TANGLE
}

public class PurchasableItem
{
	public PurchasableItem(string id)
	{
		Id = id;
	}

	public string Id { get; private set; }

	public string localizedPriceString
	{
		get { return string.Empty; }
	}
}

public static class Unibiller
{
	public static Action<UnibillState> onBillerReady;
	public static Action<PurchasableItem> onPurchaseComplete;

	public static void Initialise()
	{
		onBillerReady(UnibillState.SUCCESS);
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		return new PurchasableItem(id);
	}

	public static void initiatePurchase(PurchasableItem item)
	{
		Debug.Log("Purchase of " + item.Id + " not completed: unpaid");
	}

	/// <summary>For tests only: completes a purchase as the store would after payment.</summary>
	public static void CompletePurchaseForTest(string id)
	{
		onPurchaseComplete(new PurchasableItem(id));
	}
}
