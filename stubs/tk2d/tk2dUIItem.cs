// Stand-in for 2D Toolkit's tk2dUIItem (outside code).
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick, OnDown, OnUp, OnRelease;
    public event Action<tk2dUIItem> OnClickUIItem, OnDownUIItem, OnUpUIItem, OnReleaseUIItem;

    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnReleaseMethodName = "";

    public bool IsPressed { get; private set; }

    // A tap as tk2d delivers it: down, up, click, release.
    public void SimulateClick()
    {
        SimulateDown();
        SimulateUp();
    }

    // A touch going down on the item and held there (dragged, say) until SimulateUp.
    public void SimulateDown()
    {
        IsPressed = true;
        OnDown?.Invoke();
        OnDownUIItem?.Invoke(this);
        Send(SendMessageOnDownMethodName);
    }

    // The held touch lifted over the item: up, click, release.
    public void SimulateUp()
    {
        IsPressed = false;
        OnUp?.Invoke();
        OnUpUIItem?.Invoke(this);
        Send(SendMessageOnUpMethodName);
        OnClick?.Invoke();
        OnClickUIItem?.Invoke(this);
        Send(SendMessageOnClickMethodName);
        OnRelease?.Invoke();
        OnReleaseUIItem?.Invoke(this);
        Send(SendMessageOnReleaseMethodName);
    }

    void Send(string method)
    {
        if (sendMessageTarget != null && !string.IsNullOrEmpty(method))
            sendMessageTarget.SendMessage(method, this, SendMessageOptions.DontRequireReceiver);
    }
}
