/*
 * Keeps purchase receipts in a list mirrored to the PlayerPrefs key 'save_receipts'. Construction
 * loads any stored receipts. Each Add or Remove rewrites the whole stored string from the current
 * list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Logic.Domino
{
  public class ReceiptCollection
  {
    public List<Receipt> receipts = new List<Receipt>();

    public ReceiptCollection()
    {
      LoadReceipts ();
    }

    // Return collection item by index
    // First collection element has index = 0
    public Receipt this[int index]
    {
      get { return this.receipts[index]; }
      protected set { receipts[index] = value; }
    }

    public void Add(Receipt receipt)
    {
      receipts.Add (receipt);
      SaveReceipts ();
    }

    public void Remove(Receipt receipt)
    {
      receipts.Remove (receipt);
      SaveReceipts ();
    }

    public int Count { get { return receipts.Count; } }

    public void LoadReceipts()
    {
      string loadedString = PlayerPrefs.GetString ("save_receipts", "-1");
      // '-1' is the default for a missing key, and an empty string is what saving an empty list
      // produces. Both mean there are no receipts to load.
      if (loadedString == "-1" || loadedString.Length == 0) {
        return;
      }
      Debug.Log (loadedString.Length);
      string[] resArray = loadedString.Split (new string[]{ "<-->" }, StringSplitOptions.None);
      for (int i = 0; i < resArray.Length; i++) {
        Debug.Log( resArray[i]);
        // Strips the surrounding brackets, then splits on '+++'. If a description contains '+++',
        // only the first two parts are used.
        string[] receiptsData = resArray[i].Substring (1, resArray[i].Length - 2).Split (new string[]{ "+++" }, StringSplitOptions.None);
        receipts.Add(new Receipt (receiptsData[0], receiptsData[1]));
      }
    }

    public void SaveReceipts()
    {
      string[] array = new string[receipts.Count];
      for (int i = 0; i < array.Length; i++) {
        array[i] = receipts[i].GetStringData ();
      }
      // Entries are joined with '<-->', so two receipts are stored as '[a+++x]<-->[b+++y]'.
      PlayerPrefs.SetString ("save_receipts", string.Join ("<-->", array));
      PlayerPrefs.Save ();
    }
  }
}
