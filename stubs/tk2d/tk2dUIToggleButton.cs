// Stand-in for 2D Toolkit's tk2dUIToggleButton (outside code): a tap on its UI item flips it.
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour
{
    bool isOn = true;
    tk2dUIItem uiItem;

    public bool IsOn
    {
        get => isOn;
        set => isOn = value;
    }

    void OnEnable()
    {
        uiItem = GetComponent<tk2dUIItem>();
        if (uiItem != null) uiItem.OnClick += ButtonToggle;
    }

    void OnDisable()
    {
        if (uiItem != null) uiItem.OnClick -= ButtonToggle;
    }

    void ButtonToggle() => IsOn = !IsOn;
}
