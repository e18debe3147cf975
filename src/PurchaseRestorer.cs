/*
 * Subscribes to this object's tk2dUIItem click so each click sends Restore to the assigned
 * PurchaseManager.
 */
using UnityEngine;

public class PurchaseRestorer : MonoBehaviour {
	public PurchaseManager pManager;
	private tk2dUIItem button = null;
	// Use this for initialization
	void Start () {
		button = this.gameObject.GetComponent<tk2dUIItem>();
		button.OnClick += restorePurchases;
	}
	
	private void restorePurchases()
	{
		pManager.SendMessage("Restore");
		Debug.Log("purchases restored");
	}
}
