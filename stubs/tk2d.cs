// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite). There is no art: a sprite keeps
// its colour and the name of the sprite it shows, numbering each name the first time it is asked
// for; its MeshRenderer carries the placeholder's size.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    static readonly List<string> spriteNames = new List<string>();

    public Color color = Color.white;

    public int spriteId;

    /// <summary>The name of the sprite shown now.</summary>
    public string CurrentSpriteName
    {
        get { return spriteId >= 0 && spriteId < spriteNames.Count ? spriteNames[spriteId] : string.Empty; }
    }

    public int GetSpriteIdByName(string name)
    {
        int id = spriteNames.IndexOf(name);
        if (id < 0)
        {
            spriteNames.Add(name);
            id = spriteNames.Count - 1;
        }
        return id;
    }

    public void SetSprite(string name)
    {
        spriteId = GetSpriteIdByName(name);
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}
