// Stand-in for 2D Toolkit's tk2dBaseSprite (outside code).
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

    static readonly tk2dSpriteCollectionData defaultCollection = new tk2dSpriteCollectionData();
    int id;

    public Color color { get; set; } = Color.white;
    public Vector3 scale { get; set; } = Vector3.one;
    public tk2dSpriteCollectionData Collection { get; set; }
    public string spriteName { get; private set; } = "";

    tk2dSpriteCollectionData Ids => Collection ?? defaultCollection;

    public int spriteId { get => id; set => SetSprite(value); }

    public bool SetSprite(string name)
    {
        // Unknown names get a new id and true here. In 2D Toolkit they log an error and return
        // false.
        id = Ids.GetSpriteIdByName(name);
        spriteName = name;
        return true;
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, string name)
    {
        Collection = newCollection;
        return SetSprite(name);
    }

    // The stand-in's collections hold no art: the definition is a blank material spanning its whole atlas.
    public tk2dSpriteDefinition GetCurrentSpriteDef() => new tk2dSpriteDefinition { name = spriteName };

    public void SetSprite(int newSpriteId)
    {
        id = newSpriteId;
        spriteName = Ids.NameOf(newSpriteId) ?? newSpriteId.ToString();
    }
}
