using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using PriveLio.Promotion;

/// <summary>
/// Opens one scene at a time by name and keeps the scenes it came from, so Back returns to the
/// previous one; popups open over it by name, the last one on top, and report their result to
/// the callback they were opened with. The back key reaches the top popup's OnEscape, or the
/// scene's when none is open. A change runs through a transition when one is given, or through
/// the interstitial one when the ad configuration asks for an interstitial on leaving the scene
/// or entering the next; otherwise it is done at once. While locked, input is refused. A scene that
/// the engine loads in place of all others (the remote-control tool's LoadLevel) becomes the current
/// scene too, entered with no parameter, with the scene it replaced on the way back.
/// </summary>
public static class Scene
{
    private class Popup
    {
        public GameObject root;
        public System.Action<object> onClose;
    }

    private static GameObject current;
    // The current scene's name, which stays known once the engine has destroyed the scene.
    private static string currentName;
    private static Stack<string> history = new Stack<string>();
    private static List<Popup> popups = new List<Popup>();

    private const float TransitionSeconds = 0.3f;

    static Scene()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public static GameObject CurrentScene()
    {
        return current;
    }

    /// <summary>
    /// Opening the scene that is already open does not add it to the way back; the first scene
    /// starts the way back anew.
    /// </summary>
    public static void ChangeTo(string name, object param, Transition transition = null)
    {
        if (current == null)
        {
            history.Clear();
            Unlock();
        }
        else if (current.name != name)
        {
            history.Push(current.name);
        }

        Change(name, param, transition);
    }

    public static void Back(object param)
    {
        if (history.Count > 0)
        {
            Change(history.Pop(), param, null);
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
        // GetComponents: a root built by name would answer GetComponent with a blank new handler.
        GameObject target = roots.Find(r => r != null && r.GetComponents<T>().Length > 0);
        if (target != null)
        {
            target.SendMessage(method, value, options);
        }
    }

    /// <summary>
    /// The message shown while input waits for something (a purchase), or null when not locked.
    /// </summary>
    public static string LockMessage { get; private set; }

    public static void Lock(string message)
    {
        LockMessage = message;
    }

    public static void Unlock()
    {
        LockMessage = null;
    }

    public static void Escape()
    {
        if (LockMessage != null)
        {
            return;
        }
        GameObject top = popups.Count > 0 ? CurrentPopup() : current;
        if (top != null)
        {
            top.SendMessage("OnEscape", SendMessageOptions.DontRequireReceiver);
        }
    }

    private static void Change(string name, object param, Transition transition)
    {
        transition = transition ?? InterstitialOn(name);
        if (transition == null)
        {
            Open(name, param);
            return;
        }
        PriveLio.TaskManager.StartCoroutine(CoChange(name, param, transition));
    }

    private static Transition InterstitialOn(string name)
    {
        InterstitialTransition transition = new InterstitialTransition();
        if (current != null && AdManager.IsPossibleToShowInterstitial(current.name, false))
        {
            transition.SetCond(current.name, false);
        }
        else if (AdManager.IsPossibleToShowInterstitial(name, true))
        {
            transition.SetCond(name, true);
        }
        else
        {
            return null;
        }
        return transition;
    }

    private static IEnumerator CoChange(string name, object param, Transition transition)
    {
        if (transition.needLock)
        {
            Lock(transition.Name);
        }
        yield return transition.CoTransitionOut(TransitionSeconds);
        Open(name, param);
        yield return transition.CoTransitionIn(TransitionSeconds);
        if (transition.needLock)
        {
            Unlock();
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
        Enter(name, param);
    }

    /// <summary>
    /// Scene's own changes load additively; a single load has already destroyed the scene and
    /// its popups.
    /// </summary>
    private static void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
    {
        if (mode != LoadSceneMode.Single)
        {
            return;
        }
        popups.Clear();
        if (currentName != null && currentName != scene.name)
        {
            history.Push(currentName);
        }
        Enter(scene.name, null);
    }

    private static void Enter(string name, object param)
    {
        current = GameObject.Find(name);
        currentName = name;

        IGameScene handler = current.GetComponent<IGameScene>();
        if (handler != null)
        {
            handler.OnEnterScene(param);
        }
    }
}
