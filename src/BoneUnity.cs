/*
 * Represents one tile on screen: it holds the model bone, its cached sprite, button and motion
 * components, and the pips currently drawn on it. Show and Hide flip the tile face by calling back
 * into the generator given in Init, which fills or empties CollectionPoint. Selecting a tile
 * enlarges it, and SetSpriteDark fades its tint through a coroutine, where a newer fade stops an
 * older one.
 */
using Domino;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoneUnity : GameComponent, IGameComponent {
    private tk2dSprite spriteBone;
    private tk2dEmptyButton simpleButton;
    private SmoothMovement smooth;
    private Transform node;
    private Vector3 scaleNormal;
    private Vector3 scaleSelect;

    private BoneGenerator generator;
    private Bone currentBone;

    /// <summary>
    /// Counts the fades started; each SetSmoothColor run keeps the value it received and stops once
    /// a later run has raised it.
    /// </summary>
    private int coroutineSetColor;
    private int currentId;

    public Bone Bone {
        get {
            return this.currentBone;
        }
        set {
            // The setter stores the bone and caches its Id in one step.
            this.currentId = (this.currentBone = value).Id;
        }
    }
    public tk2dSprite SpriteBone {
        get {
            return this.spriteBone;
        }
        set {
            this.spriteBone = value;
        }
    }
    public tk2dEmptyButton SimpleButton {
        get {
            return this.simpleButton;
        }
        set {
            this.simpleButton = value;
        }
    }
    public SmoothMovement Smooth {
        get {
            return this.smooth;
        }
        set {
            this.smooth = value;
        }
    }
    public int Id {
        get {
            return this.currentId;
        }
    }
    public bool IsSelect {
        get;
        set;
    }
    public Transform Node {
        get {
            return this.node;
        }
    }
    public List<BonePoint> CollectionPoint {
        get;
        set;
    }

    /// <summary>
    /// Captures the scale the tile was authored with, so Select can switch between it and a size
    /// 20% larger.
    /// </summary>
    void Awake() {
        this.scaleNormal = this.transform.localScale;
        this.scaleSelect = this.scaleNormal * 1.2f;
    }

    #region Public methods
    /// <summary>
    /// The generator calls this for the prototype and for every copy with id -1 and show false. It
    /// caches the components and gives the tile a new, empty pip list.
    /// </summary>
    public void Init(int id, bool show, BoneGenerator boneGenerator) {
        this.IsSelect = false;
        this.spriteBone = this.GetComponent<tk2dSprite>();
        this.smooth = this.GetComponent<SmoothMovement>();
        this.simpleButton = this.GetComponent<tk2dEmptyButton>();
        this.generator = boneGenerator;
        this.CollectionPoint = new List<BonePoint>();
        this.node = this.transform;
        this.currentId = id;
        this.IsShow = show;
    }
    public void Activate(Bone bone) {
        this.SimpleButton.Enabled = true;
        this.Show(bone);
    }
    /// <summary>
    /// args[0] must be the Bone to draw; the generator then places pips for both of its sides and
    /// shows the front sprite.
    /// </summary>
    public override void Show(params object[] args) {
        this.IsShow = true;
        this.currentBone = args[0] as Bone;
        this.generator.Show(this);
    }
    public override void Hide(params object[] args) {
        this.IsShow = false;
        this.generator.Hide(this);
    }
    public void Select(bool selectValue) {
        // Only a change of state touches the scale, so repeated calls with the same value leave it
        // as it is.
        if (IsSelect != selectValue) {
            IsSelect = selectValue;
            this.node.localScale = IsSelect ? scaleSelect : scaleNormal;
        }
    }
    public void Reset() {
        this.spriteBone.color = Color.white;
        this.spriteBone.renderer.enabled = true;
        this.simpleButton.Enabled = true;
    }
    /// <summary>
    /// With backlight on, any change of brightness fades over 0.3 s. With it off, only a return to
    /// full brightness (dark == 1) is animated, so this method never dims a tile. The green channel
    /// stands for the grey level, because dark is applied to all three channels.
    /// </summary>
    public void SetSpriteDark(float dark) {
        if (MainSettings.Backlight) {
            if (dark != this.spriteBone.color.g) {
                this.StartCoroutine(this.SetSmoothColor(new Color(dark, dark, dark), 0.3f));
            }
        } else if (dark == 1 && this.spriteBone.color.g < 1) {
            this.StartCoroutine(this.SetSmoothColor(new Color(dark, dark, dark), 0.3f));
        }
    }
    public void SetRenderer(bool enable) {
        this.spriteBone.renderer.enabled = enable;
    }
    public Vector3 GetSize() {
        if (spriteBone == null) {
            Debug.LogError("Bone is null. Name: " + gameObject.name);
        }
        return this.renderer.bounds.size;
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Lerps from the current colour to colorTo over timeout seconds of frame time; at 60 frames
    /// per second a 0.3 s fade takes about 18 frames. The loop ends at full progress or when a
    /// newer fade has raised coroutineSetColor.
    /// </summary>
    private IEnumerator SetSmoothColor(Color colorTo, float timeout) {
        int id = ++coroutineSetColor;
        float counterTime = 0;
        Color colorFrom = this.spriteBone.color;
        float delta;
        do {
            counterTime += Time.deltaTime;
            delta = (counterTime) / timeout;
            if (delta > 1) {
                delta = 1;
            }

            this.spriteBone.color = Color.Lerp(colorFrom, colorTo, delta);
            yield return null;
        } while (delta < 1.0f && id == this.coroutineSetColor);
    }
    #endregion
}
