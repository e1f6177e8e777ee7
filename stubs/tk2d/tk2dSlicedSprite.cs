// Stand-in for 2D Toolkit's tk2dSlicedSprite (outside code).
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions { get; set; } = new Vector2(50f, 50f);
    public Anchor anchor { get; set; } = Anchor.MiddleCenter;
}
