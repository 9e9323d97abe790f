/*
 * Wraps one pip sprite and places it on a tile face at a grid slot scaled by the pip spacing.
 */
using UnityEngine;

public class BonePoint : MonoBehaviour {
    private Transform node;
    private bool madeInit;

    private tk2dSprite spritePoint;

    public Transform Node {
        get {
            return this.node;
        }
    }
    public tk2dSprite SpritePoint {
        get {
            return this.spritePoint;
        }
    }

    /// <summary>
    /// Runs only once, whether the generator calls it on creation or Start calls it later, so the
    /// cached transform and sprite exist before any use.
    /// </summary>
    public void Init() {
        if (this.madeInit) {
            return;
        }
        this.node = this.transform;
        this.spritePoint = this.GetComponent<tk2dSprite>();
        this.madeInit = true;
    }

    public void SetSprite(string namePoint) {
        this.spritePoint.SetSprite(namePoint);
    }

    /// <summary>
    /// The slot's x and y are multiplied by deltaShift and added to the side centre. Setting the
    /// parent before localPosition makes the position relative to the tile.
    /// </summary>
    public void SetPosition(Vector3 position, Point point, float deltaShift, Transform parent) {
        position.x += point.X * deltaShift;
        position.y += point.Y * deltaShift;
        position.z = -0.002f; // Смещение вперед, чтобы быть над домино.

        this.node.parent = parent;
        this.node.localPosition = position;
        this.node.localScale = new Vector3(1f, 1f, 1f);
    }

    void Start() {
        this.Init();
    }
}
