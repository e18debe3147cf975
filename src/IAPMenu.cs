/*
 * Shows and hides an in-app purchase menu over a foreground Overlay, which is looked up by name in
 * Start. So activateMenu must not run before Start. Opening fades the overlay in, initializes the
 * purchase button, sends an analytics event and pops the content in. Closing fades out and hides
 * the content at once.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class IAPMenu : MonoBehaviour 
{
	public GameObject menuContent;
	public PurchaseManager purchaseManager;
	public WorldPurchaseButton purchaseBtn;

	Overlay foreground;

	// Use this for initialization
	void Start () 
	{
		foreground = GameObject.Find ("ForegroundOverlay").GetComponent<Overlay>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void activateMenu()
	{
		tweenInForeground();
		StartCoroutine(waitAndEnableContent());
        
		purchaseBtn.initialize();
		// GOOGLE ANALYTICS
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("monetization");
		GoogleAnalytics.Client.SetEventAction("iapMenuViewed");
		GoogleAnalytics.Client.Send();
	}

	public void deactivateMenu()
	{
		tweenOutForeground();
		menuContent.SetActive(false);
	}

	void tweenInForeground()
	{
		foreground.fadeIn();
	}

	void tweenOutForeground()
	{
		foreground.fadeOut();
	}

	IEnumerator waitAndEnableContent()
	{
		menuContent.SetActive (true);
		// The content is active but scaled to zero during the half-second wait. It stays invisible
		// until the 0.1-second tween grows it to full size.
		menuContent.transform.localScale = new Vector3 (0, 0, 0);
		yield return new WaitForSeconds (0.5f);
		TweenParms parms = new TweenParms ();
		parms.Prop ("localScale", new Vector3 (1, 1, 1));
		parms.Ease (EaseType.EaseOutQuad);
		HOTween.To (menuContent.transform, 0.1f, parms);
	}
}
