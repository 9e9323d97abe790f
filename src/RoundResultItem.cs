/*
 * Shows one player's row in a round summary. SetItem writes the scores and name, waits half a
 * second, stacks the player's bones hidden at the right edge and then reveals them one by one,
 * sliding each to the next slot from boneTargetMove. SetState puts a ready or fail icon just right
 * of the name.
 */
using System.Collections;
using UnityEngine;

public class RoundResultItem : GameComponent
{
    public TextMesh scoreGame;
    public TextMesh scoreRound;
    public TextMesh namePlayers;
    public Transform positionRight;

    public BoneGenerator generator;

    public tk2dSprite spriteState;

    /// <summary>
    /// Set in Start, so SetItem must not run before Start.
    /// </summary>
    private Transform node;

    public Transform boneTargetMove;

    /// <summary>
    /// Scale applied to every bone placed in the row.
    /// </summary>
    private float scale = 0.33f;
    
    public override void Show(params object[] args)
    {
        base.Show(args);
        spriteState.renderer.enabled = false;
    }

    public void SetItem(RoundResultData data)
    {
        StartCoroutine(SetItemCoroutine(data));
    }

    IEnumerator SetItemCoroutine(RoundResultData data)
    {
        Vector3 position = boneTargetMove.localPosition;
        Vector3 startPosition = new Vector3(positionRight.localPosition.x, position.y, -0.01f);

        // Bones spread from the target x to the right edge: target 0, right 6 and 4 bones give a
        // gap of 2. With one bone the divisor is zero, but delta is only applied after that bone
        // has moved, so it lands on the target.
        float delta = (positionRight.localPosition.x - position.x) / (data.Collection.Count - 1);

        scoreGame.text = data.Game.ToString();
        scoreRound.text = data.Round.ToString();

        namePlayers.text = data.PlayerName.ToString();

        yield return new WaitForSeconds(0.5f);

        // The gap is capped at 0.4 of a bone's width. With width 3 the gap of 2 becomes 1.2, so
        // bones overlap rather than spread out.
        if (delta > generator.Size.x * 0.4f)
        {
            delta = generator.Size.x * 0.4f;
        }

        for (int i = 0; i < data.Collection.Count; i++)
        {
            data.Collection[i].Smooth.Node.parent = node;
            data.Collection[i].Smooth.Node.localPosition = startPosition;
            data.Collection[i].Smooth.Node.localRotation = node.localRotation;
            data.Collection[i].Smooth.Node.localScale = Vector3.one * scale;

            data.Collection[i].renderer.enabled = true;
            data.Collection[i].Hide();
        }

        // Every 0.0875 s one bone is shown with its data and moved over 0.7 s, so several bones
        // can be in motion at once.
        for (int i = 0; i < data.Collection.Count; i++)
        {
            yield return new WaitForSeconds(0.0875f);

            data.Collection[i].Show(new object[] { data.Bones[i] });

            data.Collection[i].Smooth.Move(position, 0.7f);

            position.x += delta;
            
        }
    }

    public void SetState(bool state)
    {
        spriteState.renderer.enabled = true;
        spriteState.gameObject.SetActive(true);
        spriteState.SetSprite(state ? "Ready_ok" : "Ready_fail");

        Vector3 position = namePlayers.transform.localPosition;
        // Adds the width of the name and of the icon to the name's x, measured from each one's own
        // position.
        position.x += namePlayers.renderer.bounds.size.x + spriteState.renderer.bounds.size.x;
        spriteState.transform.localPosition = position;
    }

    void Start()
    {
        node = transform;
    }
}
