/*
 * Pools the scene objects that draw domino tiles and their pips, and lays pips out on a tile face.
 * Awake measures the prototype tile and creates empty pools. Start adds the prototypes and then
 * grows the pools by one object per frame. Get hands out tiles and creates more when the free
 * queue is empty. Show returns a tile's old pips to the pool, places new pips for each side and
 * sets the front sprite; Hide only returns the pips and sets the back sprite. Reset parks every
 * pooled object off screen and marks all of them free again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Domino;

public class BoneGenerator : GameComponent, IGameComponent {
    public BoneUnity prototypeBone;
    public BonePoint prototypePoint;
    /// <summary>
    /// Static, so other code can read it without a generator reference; it is true only when the
    /// sprite set is "default".
    /// </summary>
    public static bool BoneLight;
    /// <summary>
    /// Indexed by a side's value in CreateSide when tinting is on, so it needs an entry for every
    /// value that can appear.
    /// </summary>
    public Color[] colorPoints;

    private int idPoint = 1;
    private int idBone = 1;

    /// <summary>
    /// A local position far outside the view, where free tiles and pips are parked under the
    /// generator's node.
    /// </summary>
    private readonly Vector3 pointHide = new Vector3(12345, 12345, 12345);

    private Transform node;
    private Vector3 size;
    private Vector3 bonePointA;
    private Vector3 bonePointB;
    private List<BoneUnity> collectionBones;
    private List<BonePoint> collectionPoint;
    private Queue<BonePoint> unusedPoint;
    private Queue<BoneUnity> unusedBones;
    private Point[] points;
    private float deltaShift;
    private string boneType;
    private string nameOpenDomino;
    private string nameCloseDomino;
    private bool changeColor;

    /// <summary>
    /// Starts at -1 so the first Get always applies the pip sprite; after that it holds the
    /// Bone.CountValuesBone that was last applied.
    /// </summary>
    private int countValuePoint = -1;

    public Vector3 Size {
        get {
            return this.size;
        }
    }

    /// <summary>
    /// Sprite names are rebuilt only when MainSettings.BoneType differs from the set already
    /// applied, so repeated calls with the same setting do nothing.
    /// </summary>
    public void Refresh() {
        string bone = MainSettings.BoneType;
        if (this.boneType != bone) {
            this.boneType = bone;
            this.SetSpriteBackDomino(bone);
        }
    }

    public BoneUnity[] Get(int countBones) {
        BoneUnity[] arrayResult = new BoneUnity[countBones];

        // The pip look depends on how many values a bone can have (more than 7 switches to tinted
        // white pips), so it is refreshed whenever that count has changed since the last Get.
        if (this.countValuePoint != Bone.CountValuesBone) {
            this.SetSpritePointDomino(this.boneType);
            this.countValuePoint = Bone.CountValuesBone;
        }

        for (int i = 0; i < arrayResult.Length; i++) {
            arrayResult[i] = this.GetFreeBone();
        }

        return arrayResult;
    }

    /// <summary>
    /// Every tile and pip ever created goes back into its free queue. The queues are cleared first
    /// so nothing is queued twice. Tiles lose their pip lists, and the pips are reparented here as
    /// well.
    /// </summary>
    public void Reset() {
        this.unusedPoint.Clear();
        foreach (BonePoint point in this.collectionPoint) {
            this.unusedPoint.Enqueue(point);
            point.Node.parent = this.node;
            point.Node.localPosition = this.pointHide;
        }
        this.unusedBones.Clear();
        foreach (BoneUnity bone in this.collectionBones) {
            this.unusedBones.Enqueue(bone);
            bone.Node.parent = this.node;
            bone.Node.localPosition = this.pointHide;
            bone.CollectionPoint.Clear();
        }
    }

    /// <summary>
    /// Pips are returned before new ones are taken, so a tile shown again reuses its own pips
    /// instead of growing the pool.
    /// </summary>
    public void Show(BoneUnity boneUnity) {
        this.PushCollection(boneUnity.CollectionPoint);
        CreateSide(this.bonePointA, boneUnity.Bone.SideA, boneUnity);
        CreateSide(this.bonePointB, boneUnity.Bone.SideB, boneUnity);
        boneUnity.SpriteBone.SetSprite(this.nameOpenDomino);
    }
    public void Hide(BoneUnity boneUnity) {
        this.PushCollection(boneUnity.CollectionPoint);
        boneUnity.SpriteBone.SetSprite(this.nameCloseDomino);
    }

    void Awake() {
        this.node = this.transform;
        this.collectionBones = new List<BoneUnity>();
        this.collectionPoint = new List<BonePoint>();
        this.unusedBones = new Queue<BoneUnity>();
        this.unusedPoint = new Queue<BonePoint>();

        // Both side centres start at the origin; Init later fills in only their y values.
        this.bonePointA = this.bonePointB = new Vector3();

        // The prototype must be initialised before Init runs, because Init reads its SpriteBone to
        // measure the tile.
        this.prototypeBone.Init(-1, false, this);
        this.prototypePoint.Init();
        this.SetSpriteBackDomino("default");
        this.Init();
    }

    private void SetSpriteBackDomino(string name) {
        this.nameCloseDomino = string.Format("Domino-{0} back", name);
        this.nameOpenDomino = string.Format("Domino-{0} front", name);

        this.SetSpritePointDomino(name);
    }
    private void SetSpritePointDomino(string name) {
        string nameSpritePoint = "Domino-black point";
        // Sprite choice: a non-default set uses untinted white pips, the default set with more
        // than 7 values uses white pips tinted per value, and otherwise black pips are used.
        BoneLight = name == "default";
        if (name != "default") {
            this.changeColor = false;
            nameSpritePoint = "Domino-white point";
        } else if (Bone.CountValuesBone > 7) {
            this.changeColor = true;
            nameSpritePoint = "Domino-white point";
        } else {
            this.changeColor = false;
        }
        // Without tinting, any colour left from an earlier tinted layout is reset to white.
        if (!this.changeColor) {
            for (int i = 0; i < this.collectionPoint.Count; i++) {
                this.collectionPoint[i].SpritePoint.color = Color.white;
            }
        }

        for (int i = 0; i < this.collectionPoint.Count; i++) {
            this.collectionPoint[i].SetSprite(nameSpritePoint);
        }
    }

    /// <summary>
    /// The prototypes join the pools as the first tile and pip, so the generated copies are named
    /// from "Bone 1" and "Point 1".
    /// </summary>
    void Start() {
        this.collectionBones.Add(this.prototypeBone);
        this.collectionPoint.Add(this.prototypePoint);
        this.unusedBones.Enqueue(this.prototypeBone);
        this.unusedPoint.Enqueue(this.prototypePoint);

        // Both pools fill at one object per frame, up to 28 tiles and 160 pips counting the
        // prototypes. Get still works before that, because the free queues grow on demand.
        this.StartCoroutine(this.AutoGenerationBone(28));
        this.StartCoroutine(this.AutoGenerationPoint(160));
    }

    IEnumerator AutoGenerationBone(int count) {
        while (this.collectionBones.Count < count) {
            this.CreateBone();
            yield return null;
        }
    }
    IEnumerator AutoGenerationPoint(int count) {
        while (this.collectionPoint.Count < count) {
            this.CreatePoint();
            yield return null;
        }
    }

    private void Init() {
        // The tile size comes from the prototype sprite's world bounds and is shared with the
        // field through Size.
        this.size = this.prototypeBone.SpriteBone.renderer.bounds.size;

        // Side centres sit 24% of the tile height above and below the middle; a height of 2 gives
        // y = 0.48 and -0.48.
        this.bonePointA.y = this.size.y * 0.24f;
        this.bonePointB.y = this.size.y * -0.24f;

        // This is the spacing between pip grid slots; a tile 0.85 wide gives 0.2.
        this.deltaShift = this.size.x / 4.25f;
        // A 3x3 grid with the centre slot first, then pairs of opposite slots (1-2 one diagonal,
        // 3-4 the other, 5-6 the middle row, 7-8 the middle column), so taking slots in order
        // builds a symmetric face.
        this.points = new Point[]{
                       new Point(  0,  0),
                       new Point(  1,  1),
                       new Point( -1, -1),
                       new Point( -1,  1),
                       new Point(  1, -1),
                       new Point( -1,  0),
                       new Point(  1,  0),
                       new Point(  0,  1),
                       new Point(  0, -1)
        };
    }
    private BoneUnity GetFreeBone() {
        if (this.unusedBones.Count == 0) {
            this.CreateBone();
        }

        return this.unusedBones.Dequeue();
    }
    private BonePoint GetFreePoint() {
        if (this.unusedPoint.Count == 0) {
            this.CreatePoint();
        }

        return this.unusedPoint.Dequeue();
    }

    private void CreateBone() {
        BoneUnity newBone = Instantiate(this.prototypeBone) as BoneUnity;

        newBone.Init(-1, false, this);
        newBone.Node.localPosition = this.pointHide;
        newBone.Node.parent = this.node;
        newBone.name = "Bone " + (this.idBone++);
        this.collectionBones.Add(newBone);
        this.unusedBones.Enqueue(newBone);
    }
    private void CreatePoint() {
        BonePoint newPoint = Instantiate(this.prototypePoint) as BonePoint;

        newPoint.Init();
        newPoint.Node.localPosition = this.pointHide;
        newPoint.Node.parent = this.node;
        newPoint.name = "Point " + (this.idPoint++);
        this.collectionPoint.Add(newPoint);
        this.unusedPoint.Enqueue(newPoint);
    }

    private void PushCollection(List<BonePoint> collection) {
        for (int i = 0; i < collection.Count; i++) {
            collection[i].Node.localPosition = this.pointHide;
            collection[i].Node.parent = this.node;
            this.unusedPoint.Enqueue(collection[i]);
        }

        collection.Clear();
    }
    /// <summary>
    /// An odd value uses the centre slot plus value-1 paired slots, and an even value uses only
    /// pairs. Value 5 gives evenValue 4 and slots 0 to 4; value 4 gives slots 1 to 4; value 0
    /// places nothing. The highest slot is at most 8, so the nine-slot grid fits values 0 to 9.
    /// </summary>
    private void CreateSide(Vector3 center, int value, BoneUnity boneUnity) {
        int evenValue = value - value % 2;
        Transform nodeTemp = boneUnity.Node;

        for (int i = (value == evenValue ? 1 : 0); i <= evenValue; ++i) {
            BonePoint tempPoint = this.GetFreePoint();

            if (this.changeColor) {
                tempPoint.SpritePoint.color = this.colorPoints[value];
            }
            boneUnity.CollectionPoint.Add(tempPoint);
            // Each pip is parented to the tile, so it moves, turns and scales with it.
            tempPoint.SetPosition(center, this.points[i], this.deltaShift, nodeTemp);
        }
    }
}
