using UnityEngine;
using System.Collections;

/// <summary>
/// Blinking warning indicator that points at a selected bone. Show rings a bell, places a pointer
/// beside the bone and starts Switcher, which every 0.9 s swaps two lights with fades and
/// reschedules itself while shown. Hide makes everything transparent and stops the bell, and it
/// also ends the fades and the switching loop.
/// </summary>
public class TrafficLightComponent : GameComponent
{
    public tk2dSprite spriteA;

    public tk2dSprite spriteB;

    public tk2dSprite pointer;

    public GameObject soundBell;

    float timeSwitch = 0.9f;

    float timeOn = 0.3f;

    float timeOff = 0.6f;

    bool switcher;

    Color alpha_0;

    Color alpha_1;

    /// <summary>
    /// Args[0] - BoneUnity select
    /// </summary>
    public override void Show(params object[] args)
    {
        // A second Show while already shown is ignored, so only one switching loop runs.
        if (!IsShow)
        {
            base.Show(args);
            if (MainSettings.Music) soundBell.audio.Play();

            BoneUnity body = args[0] as BoneUnity;
            // Uses the bone's move target, and the pointer shares the bone's parent, one bone
            // width to the right.
            Vector3 position = body.Smooth.MoveTo;
            position.x += body.SpriteBone.renderer.bounds.size.x;
            pointer.transform.parent = body.Smooth.Node.parent;
            pointer.transform.localPosition = position;
            switcher = true;
            StartCoroutine(SetAlpha(spriteA, alpha_0, alpha_1, timeOn));
            StartCoroutine(SetAlpha(pointer, alpha_0, alpha_1, timeOn));
            Pause(timeSwitch, Switcher);
        }
    }

    public override void Hide(params object[] args)
    {
        base.Hide(args);
        spriteA.color = spriteB.color = pointer.color = alpha_0;
        if (soundBell.audio.isPlaying) soundBell.audio.Stop();
    }

    void Switcher()
    {
        if (IsShow)
        {
            // The toggle flips before the test. Show sets it true, so the first call lights B and
            // the pointer and the next call lights A and dims the pointer; from then on the
            // pointer is lit together with B.
            if (switcher = !switcher)
            {
                StartCoroutine(SetAlpha(spriteA, spriteA.color, alpha_1, timeOn));
                StartCoroutine(SetAlpha(spriteB, spriteB.color, alpha_0, timeOff));
                StartCoroutine(SetAlpha(pointer, pointer.color, alpha_0, timeOff));
            }
            else
            {
                StartCoroutine(SetAlpha(spriteB, spriteB.color, alpha_1, timeOn));
                StartCoroutine(SetAlpha(spriteA, spriteA.color, alpha_0, timeOff));
                StartCoroutine(SetAlpha(pointer, pointer.color, alpha_1, timeOn));
            }
            Pause(timeSwitch, Switcher);
        }
    }

    void Start()
    {
        // Both colours are white: alpha_0 is fully transparent and alpha_1 is opaque.
        alpha_0 = alpha_1 = Color.white;
        alpha_0.a = 0;
        Hide();
    }

    void Update()
    {
    }

    IEnumerator SetAlpha(tk2dSprite sprite, Color from, Color to, float time)
    {
        float counterTime = 0;
        // Stops early when hidden; only a light still shown snaps to the target colour at the end.
        while (IsShow && (counterTime += Time.deltaTime) < time)
        {
            sprite.color = Color.Lerp(from, to, counterTime / time);
            yield return null;
        }
        if (IsShow)
            sprite.color = to;
    }
}
