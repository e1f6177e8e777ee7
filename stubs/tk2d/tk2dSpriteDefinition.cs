// Stand-in for 2D Toolkit's tk2dSpriteDefinition (outside code): a sprite's material and its corners in the atlas.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name = "";
    public Material material = new Material();
    // Bottom left, bottom right, top left, top right, in the atlas's 0..1 space.
    public Vector2[] uvs = { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
}
