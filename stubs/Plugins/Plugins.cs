// Small replacement for PlayerPrefsX (bool arrays kept in PlayerPrefs), and plain stand-ins for the
// GoogleAnalytics client (Send prints the hit) and for the store and game-services wrapper WrapperCS
// (no store, no game services: a purchase or restore answers unpaid, and only a test's own call to
// MarkPaid makes an item paid; achievements print).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        string stored = PlayerPrefs.GetString(key, "");
        return stored == "" ? Enumerable.Repeat(defaultValue, defaultSize).ToArray() : stored.Select(c => c == '1').ToArray();
    }

    public static void SetBoolArray(string key, bool[] value)
    {
        PlayerPrefs.SetString(key, string.Concat(value.Select(b => b ? '1' : '0')));
    }
}

public enum GoogleAnalyticsHitType { EVENT }

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics Client = new GoogleAnalytics();

    string hit;

    public void CreateHit(GoogleAnalyticsHitType type) { hit = "analytics " + type; }
    public void SetEventCategory(string category) { hit += " category=" + category; }
    public void SetEventAction(string action) { hit += " action=" + action; }
    public void SetEventLabel(string label) { hit += " label=" + label; }
    public void SetEventValue(int value) { hit += " value=" + value; }
    public void Send() { Debug.Log(hit); }
}

public class WrapperCS : MonoBehaviour
{
    readonly HashSet<string> paidItems = new HashSet<string>();

    public string WrapperPurchasableItemCost(string itemID) { return "$0.99"; }

    public void WrapperPurchaseItem(string itemID)
    {
        if (paidItems.Contains(itemID)) FindObjectOfType<PurchaseManager>().CompletePurchase(itemID);
        else Debug.Log("store: " + itemID + " not paid");
    }

    public void WrapperRestorePurchases()
    {
        if (paidItems.Count == 0) Debug.Log("store: nothing to restore");
        foreach (string itemID in paidItems) FindObjectOfType<PurchaseManager>().CompletePurchase(itemID);
    }

    /// <summary>For a test's own call only: the store reports the item paid from now on.</summary>
    public void MarkPaid(string itemID) { paidItems.Add(itemID); }

    void PublishingAchievement(string idAndPercent) { Debug.Log("achievement published: " + idAndPercent); }

    void ShowAchievements() { Debug.Log("achievements shown"); }
}
