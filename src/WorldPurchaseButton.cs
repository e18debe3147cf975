using UnityEngine;

/// <summary>
/// The store menu's purchase button: it shows the store's price for chapters 2 and 3 (item "world2")
/// and asks the store to buy them when clicked.
/// </summary>
public class WorldPurchaseButton : MonoBehaviour {

	public tk2dTextMesh priceText;

	private WrapperCS wrapper;

	public void initialize() {
		wrapper = GameObject.Find("Wrapper").GetComponent<WrapperCS>();
		priceText.text = wrapper.WrapperPurchasableItemCost("world2");

		// The menu can be opened many times, so the handler is added once only
		tk2dUIItem item = gameObject.GetComponent<tk2dUIItem>();
		item.OnClick -= purchase;
		item.OnClick += purchase;
	}

	void purchase() {
		wrapper.WrapperPurchaseItem("world2");
	}
}
