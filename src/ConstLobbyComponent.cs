/*
 * LobbyButton tints its child renderers and highlight image between normal and selected colours.
 * Selecting jumps to full highlight at once, while deselecting fades out in a coroutine. Each fade
 * captures a generation number from idCoroutine and stops once a later select, hide or fade
 * changes it. LobbyComponent shows and hides a lobby screen through inherited appearance
 * coroutines.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class LobbyButton : MonoBehaviour
{

    public string nameButton;

    public Color colorSelect = Color.yellow;

    public Color colorNormal = Color.white;

    public UnityEngine.UI.Image imageSelect;

    public CanvasRenderer[] childRenderer;

    [Range(0, 5)]
    public float timeShowing;

    /// <summary>
    /// Generation counter; a running fade stops as soon as this no longer matches the id it
    /// captured.
    /// </summary>
    private int idCoroutine;

    private bool isSelect;

    public float currentAlpha;

    public event Action<string> OnClick;

    public bool IsSelect
    {
        get
        {
            return isSelect;
        }
        set
        {
            if (isSelect != value)
            {
                // Assigns and then branches on the new state.
                if (isSelect = value)
                {
                    currentAlpha = 1;
                    // Bumping the counter cancels a fade-out that is still running.
                    idCoroutine++;
                    SetColor(currentAlpha);
                }
                else
                {
                    StartCoroutine(Recovery());
                }
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        // Hide cancels any fade and snaps to the unselected look before deactivating.
        idCoroutine++;
        currentAlpha = 0;
        SetColor(currentAlpha);

        gameObject.SetActive(false);
    }



    public void OnClickButton()
    {
        OnClick(nameButton);
    }

    private void Start()
    {
        currentAlpha = 0;
        SetColor(currentAlpha);
    }

    private System.Collections.IEnumerator Recovery()
    {
        // Remaining fade time is proportional to the current highlight; e.g. timeShowing 2 at
        // alpha 0.5 leaves 1 second.
        float counterTime = Mathf.Clamp(timeShowing * currentAlpha, 0, timeShowing);
        int id = ++idCoroutine;

        while (id == idCoroutine && counterTime > 0)
        {
            counterTime -= Time.deltaTime;
            currentAlpha = counterTime / timeShowing;
            // Cubing the linear alpha makes the highlight drop fast at first; halfway through, the
            // blend is 0.125.
            SetColor(Mathf.Pow(currentAlpha, 3));

            yield return null;
        }
    }

    private System.Collections.IEnumerator Selection()
    {
        float counterTime = Mathf.Clamp(timeShowing * currentAlpha, 0, timeShowing);
        int id = ++idCoroutine;

        while (id == idCoroutine && counterTime < timeShowing)
        {
            counterTime += Time.deltaTime;
            currentAlpha = counterTime / timeShowing;
            SetColor(Mathf.Pow(currentAlpha, 3));

            yield return null;
        }
    }

    private void SetColor(float alpha)
    {
        Color color = Color.Lerp(colorNormal, colorSelect, alpha);

        for (int i = 0; i < childRenderer.Length; i++)
        {
            childRenderer[i].SetColor(color);
        }

        imageSelect.color = new Color(1, 1, 1, alpha);
    }
}



/// <summary>
/// Lobby screen base; screens subclass it and report through OnResult.
/// </summary>
public class LobbyComponent : SmoothAppearanceUIComponent, IGameComponent
{
    public string componentName;

    public override void Show(params object[] args)
    {
        // Activated first, because Unity cannot start a coroutine on an inactive object.
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        StartCoroutine(Showing());
    }

    public override void Hide(params object[] args)
    {
        StartCoroutine(Hidding(Hidded));
    }

    /// <summary>
    /// Deactivates only when the hide coroutine reports completion.
    /// </summary>
    private void Hidded(bool completion)
    {
        if (completion)
            gameObject.SetActive(false);
    }

    protected virtual void Start()
    {
        childRenderer = GetComponentsInChildren<CanvasRenderer>();
        currentAlpha = 0;
        SetColor(currentAlpha);
    }
}
