/*
 * Shows an opponent's hand. Hidden bones stack face down at a closed anchor while a badge shows
 * how many are held, and at round end the bones fly face up into a row while the round score
 * counts up. Game logic drives it through Do commands and public calls filtered by the rival's id.
 * Each finished move is reported back through OnResult events such as on_player_init,
 * on_player_push, on_player_pull and on_player_pull_all. The Counter property keeps the badge in
 * step with the collection size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Domino;

public class RivalController : PlayerBaseComponent
{
    public Transform positionBoneClose;

    public Transform positionBoneOpen;

    public GameObject soundAddingBone;

    public TextMesh boneCounter;

    public tk2dSprite backCounterSprite;

    /// <summary>
    /// Mirror of the shown count; Reset sets it to -1 so that the next assignment always runs the
    /// setter.
    /// </summary>
    int counter = 0;

    MeshRenderer backSprite;

    /// <summary>
    /// Zero hides the badge and clears its text. A change from zero to any other value turns the
    /// badge on and fades it in, and any other change only updates the number.
    /// </summary>
    int Counter
    {
        get { return counter; }
        set
        {
            if (counter != value)
            {
                if (value == 0)
                {
                    backCounterSprite.renderer.enabled = false;
                    boneCounter.text = string.Empty;
                }
                else
                {
                    if (counter == 0)
                    {
                        backCounterSprite.renderer.enabled = true;
                        StartCoroutine(ShowerCounter());
                    }
                    boneCounter.text = value.ToString();
                }
                counter = value;
            }
        }
    }

    public override event DLogicEvent OnResult;

    public override void Do(params object[] args)
    {
        // Only autorun and skip check args[1] against this rival's id here; open and recover pass
        // it on to methods that check it themselves.
        switch (args[0] as string)
        {
            case "autorun":
                if ((int)args[1] == id) messageComponent.Show(args[0]);
                break;
            case "open":
                Open((int)args[1], args[2] as List<Bone>, (int)args[3]);
                break;
            case "skip":
                if ((int)args[1] == id) messageComponent.Show(args[0]);
                break;
            case "set_score":
                SetTotalScore(args[1]);
                break;
            case "pull_all":
                BonePullAll();
                break;
            case "recover":
                Recover((int)args[1], args[2] as List<Bone>, args[3] as List<BoneUnity>);
                break;
        }
    }

    /// <summary>
    /// Bones and bodies are paired by index, and each body is animated in after its own delay.
    /// </summary>
    public void BoneInit(int idPlayer, List<Bone> bone, List<BoneUnity> body, float timeout)
    {
        if (id == idPlayer)
        {
            for (int i = 0; i < body.Count; i++)
            {
                StartInitBone(timeout, i, bone[i], body[i], body.Count);
            }
        }
    }

    public void CurrentInfo(int id, List<Bone> available)
    {
        // Highlights this rival only when it is the current player.
        selectSprite.renderer.enabled = (this.id == id);
    }

    public void BonePull(int idPlayer, Bone bone)
    {
        // Always takes the last held body, so the collection must not be empty.
        if (id == idPlayer) CollectionPull(collection.Count - 1, bone);
    }

    void BonePullAll()
    {
        // Listeners receive the live collection list, and then the badge is hidden.
        OnResult(this, new LogicEventArgs("on_player_pull_all", id, collection));
        Counter = 0;
    }

    public void BonePush(int idPlayer, Bone bone, BoneUnity body)
    {
        if (id == idPlayer)
        {
            body.Bone = bone;
            body.Node.parent = transform;
            body.Smooth.QuaternionFrom = body.Node.localRotation;
            body.Smooth.Rotate(positionBoneClose.localRotation, timeMove);
            body.Smooth.Scale(positionBoneClose.localScale, timeMove);
            collection.Add(body);

            if (MainSettings.Music) soundAddingBone.audio.Play();
            // The collection count is read when the move finishes, so a bone stays rendered only
            // if it is the sole one; later bones stack hidden behind it.
            body.Smooth.Move(positionBoneClose.localPosition, timeMove, delegate(bool f)
            {
                body.SetRenderer(collection.Count <= 1);
                Counter = collection.Count;
                OnResult(this, new LogicEventArgs("on_player_push", bone, body));
            });
        }
    }

    public void BoneSort(int id)
    {
    }

    public void Reset()
    {
        collection.Clear();
        scoreGame.text = string.Empty;
        scoreRound.text = string.Empty;
        namePlayer.text = string.Empty;
        messageComponent.Hide();
        // Forces the Counter setter to run, which hides the badge even if the count was already
        // zero.
        counter = -1;
        Counter = 0;
        selectSprite.renderer.enabled = false;
    }

    public void SetPlayerName(int idPlayer, string playerName)
    {
        if (idPlayer == id)
        {
            // A longer name keeps its first 14 characters plus "...", so a 20-character name shows
            // as 17 characters.
            if (playerName.Length > 15)
            {
                playerName = playerName.Substring(0, 14) + "...";
            }
            namePlayer.text = playerName;
        }
    }

    void Awake()
    {
        collection = new List<BoneUnity>();
        Counter = 0;
        selectSprite.renderer.enabled = false;
        namePlayer.text = string.Empty;
    }

    void Start()
    {
        // Open reads this renderer's bounds, so Start must have run before the first Open.
        backSprite = GetComponent<MeshRenderer>();
    }

    void StartInitBone(float timeout, int index, Bone bone, BoneUnity uBone, int count)
    {
        // Bone i starts at timeout + 0.1 s times i, so with timeout 1 the bone at index 3 starts
        // at 1.3 s.
        Pause(timeout + 0.1f * index, delegate()
        {
            if (MainSettings.Music) soundAddingBone.audio.Play();
            uBone.Bone = bone;
            uBone.Node.parent = transform;
            // This is checked when the delayed action runs, so only the bone that lands first
            // stays rendered.
            bool first = collection.Count == 0;
            collection.Add(uBone);
            Counter = collection.Count;
            uBone.Smooth.QuaternionFrom = uBone.Node.localRotation;
            uBone.Smooth.Rotate(positionBoneClose.localRotation, timeMove);
            uBone.Smooth.Scale(positionBoneClose.localScale, timeMove);
            uBone.Smooth.Move(uBone.Node.localPosition, positionBoneClose.localPosition, timeMove, delegate(bool e)
            {
                uBone.SetRenderer(first);
                // Only the last index reports on_player_init, once its own move completes.
                if (index == count - 1) OnResult(this, new LogicEventArgs("on_player_init", id));
            });
        });
    }

    void Open(int idPlayer, List<Bone> list, int score)
    {
        if ((id == idPlayer) && (collection.Count > 0))
        {
            // Clears the badge before the held bones are spread face up.
            Counter = 0;

            Bounds bounds = backSprite.bounds;
            float width = bounds.size.x;
            // limit is the widest allowed gap between bones: 1.1 times a scaled bone width.
            float limit = generator.Size.x * positionBoneOpen.localScale.x * 1.1f;
            // The step spreads the back sprite's width plus half a gap over the bones, and z drops
            // by 0.01 per bone.
            Vector3 next = new Vector3((width + limit * 0.5f) / collection.Count, 0, -0.01f);
            Vector3 startPosition = positionBoneOpen.localPosition;
            // A step wider than limit is clamped and the row centred on the anchor. With width 4,
            // limit 1 and 3 bones, the step of 1.5 is clamped to 1, so the bones sit at -1, 0 and
            // +1; otherwise the row starts at the back sprite's left edge.
            if (next.x > limit)
            {
                next.x = limit;
                startPosition.x -= limit * (collection.Count - 1) * 0.5f;
            }
            else
            {
                startPosition.x -= width * 0.5f;
            }
            // A score of 25 over 4 bones shows 6, 12 and 18 as the first three land, and the last
            // bone shows the exact 25.
            float deltaScore = (float)score / collection.Count;
            float currentScore = 0;
            for (int i = 0; i < collection.Count; i++)
            {
                BoneUnity uBone = collection[i];
                uBone.Show(list[i]);
                uBone.SetRenderer(true);
                uBone.Smooth.MoveTo = startPosition;
                startPosition += next;

                bool last = i == collection.Count - 1;
                // Bones leave 0.1 s apart, and each step in rival id adds 0.4 s, so rivals open
                // one after another; currentScore is shared by all these delayed actions.
                Pause(0.1f * i + (id - 1) * 0.4f, delegate()
                {
                    uBone.Smooth.Move(0.4f);
                    if (last) SetRoundScore(score);
                    else SetRoundScore((int)(currentScore += deltaScore));
                });
            }
        }
    }

    void Recover(int idPlayer, List<Bone> boneCollection, List<BoneUnity> bodyCollection)
    {
        if (id != idPlayer) return;

        // Places bodies straight at the closed pose without animation; only a body added to an
        // empty collection is rendered.
        foreach (BoneUnity body in bodyCollection)
        {
            body.Node.parent = transform;

            body.Node.localRotation = positionBoneClose.localRotation;
            body.Node.localScale = positionBoneClose.localScale;
            body.Node.localPosition = positionBoneClose.localPosition;
            body.SetRenderer(collection.Count == 0);
            collection.Add(body);
        }

        Counter = collection.Count;
    }

    IEnumerator ShowerCounter()
    {
        float timeout = 0;
        Color transparent = new Color(1, 1, 1, 0);
        backCounterSprite.color = boneCounter.color = transparent;
        // Fades the badge and its number from clear to white over about one second.
        while ((timeout += Time.deltaTime) < 1)
        {
            Color color = Color.Lerp(transparent, Color.white, timeout);
            backCounterSprite.color = boneCounter.color = color;
            yield return null;
        }
    }

    void CollectionPull(int index, Bone bone)
    {
        // The bone is revealed and reported before removal, then the counter drops by one.
        BoneUnity body = collection[index];
        body.Bone = bone;
        body.SetRenderer(true);

        OnResult(this, new LogicEventArgs("on_player_pull", bone, body));
        collection.RemoveAt(index);

        Counter = collection.Count;
    }
}
