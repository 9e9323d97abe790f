/*
 * Shows an integer in a UI Text. When the object is active, the display counts toward each new
 * value in at most `iterations` steps spaced `delay` seconds apart; otherwise it jumps straight to
 * the value. Every count takes a new id from idCoroutine, so older counts still running stop at
 * their next step and never write over the newer value.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SmoothConvertTextUI : MonoBehaviour
{
    public Text targetText;

    [Range(1, 100)]
    public int iterations = 10;
    [Range(0.01f, 1f)]
    public float delay = 0.04f;
    private int currentValue = 0;

    private int idCoroutine = 0;

    public int Value
    {
        get
        {
            return currentValue;
        }
        set
        {
            if (currentValue != value)
            {
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(ChangeBalance(currentValue, value));
                }
                else
                {
                    targetText.text = value.ToString();
                }
                // Stored at once, so Value returns the target even while the count is still shown.
                currentValue = value;
            }
        }
    }

    public void Set(int value)
    {
        Value = value;
    }
    public void Set(int from, int to)
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ChangeBalance(from, to));
        }
        else
        {
            targetText.text = to.ToString();
        }
        currentValue = to;
    }

    IEnumerator ChangeBalance(int from, int to)
    {
        int id = ++idCoroutine;

        // Integer step: from 0 to 25 with 10 iterations gives a step of 2 (2, 4, ..., 20) before
        // the final text sets 25; from 0 to 5 gives a step of 0, raised to 1, and the count stops
        // when it reaches 5.
        int delta = to - from;
        if (delta > 0)
        {
            if ((delta = delta / iterations) == 0)
            {
                delta = 1;
            }
        }
        else
        {
            if ((delta = delta / iterations) == 0)
            {
                delta = -1;
            }
        }
        int counter = 0;
        while (id == idCoroutine && from != to && (counter++) < iterations)
        {
            targetText.text = (from = from + delta).ToString();
            yield return new WaitForSeconds(delay);
        }
        // Only the newest count writes the final value.
        if (id == idCoroutine)
        {
            currentValue = to;
            targetText.text = to.ToString();
        }
    }
}
