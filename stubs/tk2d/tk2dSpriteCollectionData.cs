// Stand-in for 2D Toolkit's tk2dSpriteCollectionData (outside code).
using System.Collections.Generic;

public class tk2dSpriteCollectionData : UnityEngine.Object
{
    readonly List<string> names = new List<string>();
    public string spriteCollectionName = "";

    /// <summary>The sprites by id, as many as names were asked so far.</summary>
    public tk2dSpriteDefinition[] spriteDefinitions => names.ConvertAll(n => new tk2dSpriteDefinition { name = n }).ToArray();

    public int GetSpriteIdByName(string name)
    {
        int id = names.IndexOf(name);
        if (id >= 0) return id;
        names.Add(name);
        return names.Count - 1;
    }

    internal string NameOf(int id) => id >= 0 && id < names.Count ? names[id] : null;
}
