using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens one scene at a time by name and keeps the scenes it came from, so Back returns to the
/// previous one; popups open over it by name, the last one on top, and report their result to
/// the callback they were opened with. The back key reaches the top popup's OnEscape, or the
/// scene's when none is open.
/// </summary>
public static class Scene
{
    private class Popup
    {
        public GameObject root;
        public System.Action<object> onClose;
    }

    private static GameObject current;
    private static Stack<string> history = new Stack<string>();
    private static List<Popup> popups = new List<Popup>();

    public static GameObject CurrentScene()
    {
        return current;
    }

    /// <summary>
    /// Opening the scene that is already open does not add it to the way back; the first scene
    /// starts the way back anew.
    /// </summary>
    public static void ChangeTo(string name, object param)
    {
        if (current == null)
        {
            history.Clear();
        }
        else if (current.name != name)
        {
            history.Push(current.name);
        }

        Open(name, param);
    }

    public static void Back(object param)
    {
        if (history.Count > 0)
        {
            Open(history.Pop(), param);
        }
    }

    public static void ShowPopup(string name, object param = null, System.Action<object> onClose = null)
    {
        Popup popup = new Popup();
        popup.root = Object.Instantiate(Resources.Load(name) as GameObject);
        popup.root.name = name;
        popup.onClose = onClose;
        popups.Add(popup);

        IPopupWnd wnd = popup.root.GetComponent<IPopupWnd>();
        if (wnd != null)
        {
            wnd.DoDataExchange();
            wnd.OnEnterPopup(param);
        }
    }

    public static void ClosePopup(string name, object result = null)
    {
        Popup popup = popups.FindLast(p => p.root.name == name);
        if (popup == null)
        {
            return;
        }

        popups.Remove(popup);
        IPopupWnd wnd = popup.root.GetComponent<IPopupWnd>();
        if (wnd != null)
        {
            wnd.OnLeavePopup();
        }
        popup.root.SetActive(false);
        Object.Destroy(popup.root);

        if (popup.onClose != null)
        {
            popup.onClose(result);
        }
    }

    public static GameObject CurrentPopup()
    {
        return popups.Count > 0 ? popups[popups.Count - 1].root : null;
    }

    public static bool IsPopupOpen(string name)
    {
        return popups.Exists(p => p.root.name == name);
    }

    /// <summary>
    /// The camera of the current scene, which its root holds.
    /// </summary>
    public static Camera SceneCamera
    {
        get { return current != null ? current.GetComponent<Camera>() : null; }
    }

    /// <summary>
    /// The camera of the top popup, which its root holds.
    /// </summary>
    public static Camera PopupCamera
    {
        get { return CurrentPopup() != null ? CurrentPopup().GetComponent<Camera>() : null; }
    }

    /// <summary>
    /// The camera of an overlay drawn over the scene and its popups, set by the overlay that has
    /// one; null while there is none.
    /// </summary>
    public static Camera TopOverlayCamera { get; set; }

    /// <summary>
    /// The box around the renderers of the object and its children, centred on the object when
    /// it has none.
    /// </summary>
    public static Bounds GetRenderBound(GameObject target)
    {
        Renderer[] renderers = target.GetComponentsInChildren<Renderer>();
        if (renderers.Length == 0)
        {
            return new Bounds(target.transform.position, Vector3.zero);
        }
        Bounds bounds = renderers[0].bounds;
        foreach (Renderer r in renderers)
        {
            bounds.Encapsulate(r.bounds);
        }
        return bounds;
    }

    /// <summary>
    /// Sends the message to the handler of type T of the scene or of an open popup, where there
    /// is one.
    /// </summary>
    public static void SendMessage<T>(string method, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver) where T : Component
    {
        List<GameObject> roots = popups.ConvertAll(p => p.root);
        roots.Add(current);
        GameObject target = roots.Find(r => r != null && r.GetComponent<T>() != null);
        if (target != null)
        {
            target.SendMessage(method, value, options);
        }
    }

    public static void Escape()
    {
        GameObject top = popups.Count > 0 ? CurrentPopup() : current;
        if (top != null)
        {
            top.SendMessage("OnEscape", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Popups still open are closed without their callbacks.
    /// </summary>
    private static void Open(string name, object param)
    {
        foreach (Popup popup in popups)
        {
            Object.Destroy(popup.root);
        }
        popups.Clear();

        if (current != null)
        {
            IGameScene leaving = current.GetComponent<IGameScene>();
            if (leaving != null)
            {
                leaving.OnLeaveScene();
            }
            current.SetActive(false);
            Object.Destroy(current);
        }

        SceneManager.LoadScene(name, LoadSceneMode.Additive);
        current = GameObject.Find(name);

        IGameScene handler = current.GetComponent<IGameScene>();
        if (handler != null)
        {
            handler.OnEnterScene(param);
        }
    }
}
