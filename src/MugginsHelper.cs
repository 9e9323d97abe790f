/*
 * Displays a number board: a centre value plus surrounding values, set through Do with "set" and
 * an int[], or zeroed with "reset". Show enables the renderers, starts a fade from transparent to
 * white over tRenderer seconds and zeroes the values. Start makes everything transparent and hides
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MugginsHelper : GameComponent, IGameComponent
{
    public tk2dSprite[] backgrounds;

    public TextMesh[] meshes;

    public TextMesh meshCenter;

    public float tRenderer = 1.5f;

    private Color transparent;
    private Color white;

    public override void Show(params object[] args)
    {
        base.Show();
        StartCoroutine(SetColor(transparent, white, null));

        // Every Show also zeroes the values shown.
        Reset();
    }

    public override void Do(params object[] args)
    {
        switch (args[0] as string)
        {
            case "set":
                Set(args);
                break;
            case "reset":
                Reset();
                break;
        }
    }

    private void Start()
    {
        // Both start as opaque white; only transparent then gets alpha 0.
        white = transparent = Color.white;
        transparent.a = 0;
        SetColor(transparent);

        Hide();
    }

    private void Set(params object[] args)
    {
        SetValuesField(args[1] as int[]);
    }

    private void Reset()
    {
        // Five zeros fill the centre and the first four side meshes.
        SetValuesField(new int[5]);
    }

    private void SetValuesField(params int[] args)
    {
        // The first value goes to the centre and value i to meshes[i - 1], so the array may hold
        // at most meshes.Length + 1 values.
        meshCenter.text = args[0].ToString();

        for (int i = 1; i < args.Length; i++)
        {
            meshes[i - 1].text = args[i].ToString();
        }
    }

    private IEnumerator SetColor(Color from, Color to, Action callback)
    {
        float counterTime = tRenderer;

        // The blend is the elapsed fraction; e.g. with tRenderer 1.5 and 0.5-second frames it is
        // 1/3, then 2/3.
        while ((counterTime -= Time.deltaTime) > 0)
        {
            SetColor(Color.Lerp(from, to, 1 - counterTime / tRenderer));
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    private void SetColor(Color color)
    {
        meshCenter.color = color;
        for (int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i].color = color;
        }
        for (int i = 0; i < meshes.Length; i++)
        {
            meshes[i].color = color;
        }
    }
}
