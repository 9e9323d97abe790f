// Stand-in for the Unibill billing library (Unibiller, Unibill.PurchasableItem, PurchaseEvent).
// Billing is not rebuilt: the products come from the Resources file unibillInventory.json, and
// every purchase and restore is answered as unpaid (the purchase fails, nothing is restored),
// one frame after it is asked for. Only a test's own call to Unibiller.SetPaying may make
// purchases complete, each with a receipt made from the product and a counter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Unibill;
using Unibill.Impl;
using UnityEngine;

namespace Unibill
{
    public enum PurchaseType
    {
        Consumable,
        NonConsumable
    }

    public class PurchasableItem
    {
        public string Id { get; internal set; }

        public string name { get; internal set; }

        public PurchaseType PurchaseType { get; internal set; }

        public string receipt { get; internal set; }

        public override string ToString()
        {
            return Id;
        }
    }
}

namespace Unibill.Impl
{
    public enum UnibillState
    {
        SUCCESS,
        CRITICAL_ERROR
    }
}

public class PurchaseEvent
{
    public PurchaseEvent(PurchasableItem item, string receipt)
    {
        PurchasedItem = item;
        Receipt = receipt;
    }

    public PurchasableItem PurchasedItem { get; private set; }

    public string Receipt { get; private set; }
}

public static class Unibiller
{
    static PurchasableItem[] items = new PurchasableItem[0];

    static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

    static bool paying;

    static int receiptCounter;

    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseDeferred;
    public static event Action<PurchasableItem> onPurchaseRefunded;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    public static PurchasableItem[] AllPurchasableItems
    {
        get { return items; }
    }

    /// <summary>Not Unibill's API: for tests only, makes the purchases that follow complete (or not).</summary>
    public static void SetPaying(bool value)
    {
        paying = value;
    }

    /// <summary>Reads the inventory: {"items":[{"id":..,"name":..,"type":"Consumable"|"NonConsumable"}]}.</summary>
    public static void Initialise()
    {
        TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
        if (inventory == null)
        {
            Engine.Post(() => { if (onBillerReady != null) onBillerReady(UnibillState.CRITICAL_ERROR); });
            return;
        }
        using (JsonDocument json = JsonDocument.Parse(inventory.text))
        {
            items = json.RootElement.GetProperty("items").EnumerateArray().Select(e => new PurchasableItem
            {
                Id = e.GetProperty("id").GetString(),
                name = e.GetProperty("name").GetString(),
                PurchaseType = (PurchaseType)Enum.Parse(typeof(PurchaseType), e.GetProperty("type").GetString())
            }).ToArray();
        }
        Engine.Post(() => { if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS); });
    }

    public static int GetPurchaseCount(string id)
    {
        int count;
        return purchases.TryGetValue(id, out count) ? count : 0;
    }

    public static int GetPurchaseCount(PurchasableItem item)
    {
        return GetPurchaseCount(item.Id);
    }

    public static void initiatePurchase(string id, string developerPayload)
    {
        PurchasableItem item = items.FirstOrDefault(i => i.Id == id);
        Engine.Post(() =>
        {
            if (item == null || !paying)
            {
                Debug.Log("Unibill: purchase of " + id + " not paid");
                if (onPurchaseFailed != null) onPurchaseFailed(item ?? new PurchasableItem { Id = id, name = id });
                return;
            }
            purchases[id] = GetPurchaseCount(id) + 1;
            item.receipt = "{\"orderId\":\"stand-in." + (++receiptCounter) + "\",\"productId\":\"" + id + "\"}";
            if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item, item.receipt));
        });
    }

    /// <summary>Nothing was paid, so nothing but this process's own purchases is restored.</summary>
    public static void restoreTransactions()
    {
        Engine.Post(() => { if (onTransactionsRestored != null) onTransactionsRestored(true); });
    }
}
