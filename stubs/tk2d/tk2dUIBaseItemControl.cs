// Stand-in for 2D Toolkit's tk2dUIBaseItemControl (outside code): a control driven by a UI item's events.
using UnityEngine;

public class tk2dUIBaseItemControl : MonoBehaviour
{
    tk2dUIItem item;

    // The item the prefab names; left unnamed, the one on the control's own object.
    public tk2dUIItem uiItem
    {
        get => item ?? (item = GetComponent<tk2dUIItem>());
        set => item = value;
    }
}
