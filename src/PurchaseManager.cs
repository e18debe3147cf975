/*
 * Records world unlocks in PlayerPrefs, removes the matching purchase buttons and notifies
 * MainMenuManager. CompletePurchase handles a store result by item ID and logs an analytics event
 * each time. Restore asks the wrapper object to restore purchases.
 */
using UnityEngine;
using System;

public class PurchaseManager : MonoBehaviour {

	public MainMenuManager mainMenuManager;

    /// <summary>
    /// Unlocks worlds 2 and 3 together and reports the purchase to the menu as world 2.
    /// </summary>
    public void PurchaseWorld (int worldNumber)
	{
		PlayerPrefs.SetInt("world2Purchased", 1);
		Destroy(GameObject.Find("World2PurchaseButton"));
		PlayerPrefs.SetInt("world3Purchased", 1);
		Destroy(GameObject.Find("World3PurchaseButton"));
		
		
		mainMenuManager.purchaseCompleted(2);
		mainMenuManager.setWorldsPurchased(true);
	}
    public void CompletePurchase(string itemID) 
	{
		string cost = GameObject.Find("Wrapper").GetComponent<WrapperCS>().WrapperPurchasableItemCost("world2");
		// The Google Analytics event is sent before itemID is checked, so unrecognised IDs are
		// logged too.
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("monetization");
		GoogleAnalytics.Client.SetEventAction("levelsPurchasedOrRestored");
		GoogleAnalytics.Client.Send();
		// The world2 item unlocks world 3 as well, while world3 unlocks only world 3.
		if (itemID.Equals("world2"))
		{
			PlayerPrefs.SetInt("world2Purchased", 1);
			Destroy(GameObject.Find("World2PurchaseButton"));
			PlayerPrefs.SetInt("world3Purchased", 1);
			Destroy(GameObject.Find("World3PurchaseButton"));


			mainMenuManager.purchaseCompleted(2);
			mainMenuManager.setWorldsPurchased(true);
		}
		else if (itemID.Equals("world3"))
		{
			PlayerPrefs.SetInt("world3Purchased", 1);
			Destroy(GameObject.Find("World3PurchaseButton"));
			mainMenuManager.purchaseCompleted(3);
		}
    }

	// PurchaseRestorer sends "Restore"; the store reports each restored item to CompletePurchase
	public void Restore()
	{
		// Requires a scene object named "Wrapper" carrying WrapperCS.
		GameObject.Find("Wrapper").GetComponent<WrapperCS>().WrapperRestorePurchases();
	}
}
