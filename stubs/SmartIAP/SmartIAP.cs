// Stand-in for the SmartIAP in-app billing plug-in: there is no store here, so it answers unpaid: a purchase
// fails and a restore finds nothing. Only a test's own call may set paying.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SmartIAP
{
	static SmartIAP instance;
	/// <summary>Told of each SKU that the store reports bought or restored.</summary>
	public static Action<string> PurchaseSucceeded;
	/// <summary>Set by a test alone: the store then takes the payment.</summary>
	public bool paying;
	readonly List<string> bought = new List<string>();

	public static SmartIAP Instance() { return instance ?? (instance = new SmartIAP()); }

	public void Purchase(string sku)
	{
		if (!paying) { Debug.Log("SmartIAP: purchase of " + sku + " failed, no store here"); return; }
		Debug.Log("SmartIAP: purchased " + sku);
		bought.Add(sku);
		if (PurchaseSucceeded != null) PurchaseSucceeded(sku);
	}

	public void RestoreCompletedTransactions()
	{
		if (!paying) { Debug.Log("SmartIAP: restore found nothing, no store here"); return; }
		Debug.Log("SmartIAP: restored " + bought.Count + " purchase(s)");
		foreach (string sku in bought) if (PurchaseSucceeded != null) PurchaseSucceeded(sku);
	}
}
