/*
 * Short notice that shows a skip or autorun text, plays an optional sound if music is enabled,
 * then fades its mesh and sprite to transparent over timeoutHiding seconds and hides itself. Show
 * restarts the fade if one is running, and Hide stops it and turns both renderers off. The fade
 * targets are built in Start from the starting colours with alpha set to zero.
 */
using System.Collections;
using UnityEngine;

public class MessagePlayerComponent : GameComponent, IGameComponent
{
    public TextMesh mesh;
    public tk2dSprite sprite;
    public GameObject soundPass;
    public Color colorFromMesh;
    public Color colorFromSprite;

    private Color colorToMesh;
    private Color colorToSprite;
    private bool isHidding;
    public float timeoutHiding = 1.5f;

    /// <summary>
    /// Показать окно
    /// </summary>
    public override void Show(params object[] args)
    {
        if (isHidding)
        {
            // StopCoroutine with a string only stops coroutines that were started by name, which
            // is why Hiding is started with the string overload below.
            StopCoroutine("Hiding");
        }
        if (MainSettings.Music && soundPass)
        {
            soundPass.audio.Play();
        }
        // Any first argument other than "skip" shows the autorun text.
        if ((args[0] as string) == "skip")
        {
            mesh.text = TextManager.GetString("text_skip_run");
        }
        else
        {
            mesh.text = TextManager.GetString("autorun");
        }
        mesh.renderer.enabled = true;
        sprite.renderer.enabled = true;
        isHidding = true;
        StartCoroutine("Hiding");
    }

    /// <summary>
    /// Спрятать окно
    /// </summary>
    public override void Hide(params object[] args)
    {
        StopCoroutine("Hiding");
        isHidding = false;
        mesh.renderer.enabled = false;
        sprite.renderer.enabled = false;
    }


    void Start()
    {
        colorToMesh = colorFromMesh;
        colorToSprite = colorFromSprite;
        // Start ends by hiding, so the notice is invisible until the first Show.
        colorToSprite.a = colorToMesh.a = 0;
        Hide();
    }

    IEnumerator Hiding()
    {
        float counterTime = 0;
        // The time is added in the loop test itself. The loop ends when Hide clears isHidding or
        // when timeoutHiding is reached. Squaring delta eases the fade: with 1.5 seconds, at 0.75
        // seconds delta is 0.5 and the colours are only a quarter of the way to transparent.
        while (isHidding && (counterTime += Time.deltaTime) < timeoutHiding)
        {
            float delta = counterTime/timeoutHiding;
            mesh.color = Color.Lerp(colorFromMesh, colorToMesh, delta*delta);
            sprite.color = Color.Lerp(colorFromSprite, colorToSprite, delta*delta);
            yield return null;
        }
        // Runs after either ending and switches both renderers off.
        Hide();
    }
}
