// Stand-in for 2D Toolkit's tk2dTextMesh (outside code).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";
    public Color color { get; set; } = Color.white;
    public Vector3 scale { get; set; } = Vector3.one;
    public int maxChars { get; set; } = 16;
    public void Commit() { }
}
