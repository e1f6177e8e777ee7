// Stand-in for 2D Toolkit's tk2dCameraAnchor (outside code): placement against the screen edges is engine layout, so it does nothing.
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour
{
    public void ForceUpdateTransform() { }
}
