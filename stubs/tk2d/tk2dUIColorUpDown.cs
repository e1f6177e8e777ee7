// Stand-in for 2D Toolkit's tk2dUIColorUpDown (outside code): the colours a button shows up and pressed.
using UnityEngine;

public class tk2dUIColorUpDown : MonoBehaviour
{
    public Color downColor = Color.white;

    public Color UpColor { get; set; } = Color.white;
}
