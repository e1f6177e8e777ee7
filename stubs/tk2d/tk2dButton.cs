// Stand-in for 2D Toolkit's legacy tk2dButton (outside code): raises its down and up events on a touch.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public event ButtonHandlerDelegate ButtonDownEvent, ButtonUpEvent;

    // A tap as the button delivers it: down, then up.
    public void SimulateClick()
    {
        ButtonDownEvent?.Invoke(this);
        ButtonUpEvent?.Invoke(this);
    }
}
