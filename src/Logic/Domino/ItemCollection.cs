/*
 * Holds the shop's item list and persists it to PlayerPrefs under the key 'save_shop_items'.
 * SaveData joins each item's bracketed GetStringData text with '&'. LoadData splits that text back
 * apart, strips the brackets and rebuilds each item through ItemModel's string constructor.
 * Lookups by id scan the list in order and act on the first match.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Logic.Domino
{
  public class ItemCollection
  {
    public List<ItemModel> items = new List<ItemModel>();

    public ItemModel this [int index]
    {
      get { return this.items[index]; }
      protected set { items[index] = value; }
    }

    /// <summary>
    /// A linear scan rejects an item whose ItemId is already present and logs an error. The first
    /// item added with a given id is the one that stays.
    /// </summary>
    public void Add(ItemModel item)
    {
      foreach (var elem in items) {
        if (elem.ItemId == item.ItemId) {
          Debug.LogError(" Item ID must be unique!");
          return;
        }
      }

      items.Add (item);
    }

    public int Count { get { return items.Count; } }

    public IEnumerator GetEnumerator()
    {
      return ((IEnumerable)items).GetEnumerator();
    }

    public void SaveData()
    {
      string[] array = new string[items.Count];
      for (int i = 0; i < array.Length; i++) {
        array[i] = items[i].GetStringData ();
      }
      Debug.Log (string.Join ("&", array));
      PlayerPrefs.SetString ("save_shop_items", string.Join ("&", array));
      PlayerPrefs.Save ();
    }

    public void LoadData()
    {
      // Loaded items are appended to whatever the list already holds, so callers start from a
      // fresh collection; ShopInit does this.
      string[] array = PlayerPrefs.GetString("save_shop_items", "-1").Split (new char[]{ '&' });
      for (int i = 0; i < array.Length; i++) {
        // Substring drops the leading '[' and trailing ']'. The ten comma-separated fields then
        // feed the string constructor in GetStringData's order, so no field may contain ',' or
        // '&'.
        string[] itemsData = array[i].Substring (1, array[i].Length - 2).Split (new char[]{ ',' });
        items.Add(new ItemModel (itemsData[0], itemsData[1],itemsData[2],itemsData[3],itemsData[4],itemsData[5],itemsData[6],itemsData[7],itemsData[8],itemsData[9]));
      }
    }

    /// <summary>
    /// Only the first matching item changes, and setting Purchased fires that item's OnModelChange.
    /// An unknown id changes nothing.
    /// </summary>
    public void SetItemPurchase(string itemId, bool isDone)
    {
      foreach (var elem in items) {
        if(elem.ItemId == itemId)
        {
          elem.Purchased = isDone;
          break;
        }
      }
    }

    /// <summary>
    /// Returns null when no item has this id.
    /// </summary>
    public ItemModel GetItemById(string id)
    {
      foreach (var elem in items) {
        if(elem.ItemId == id)
        {
          return elem;
        }
      }

      return null;
    }
  }
}
