using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens one scene at a time by name and keeps the scenes it came from, so Back returns to the
/// previous one. The back key reaches the current scene's OnEscape.
/// </summary>
public static class Scene
{
    private static GameObject current;
    private static Stack<string> history = new Stack<string>();

    public static GameObject CurrentScene()
    {
        return current;
    }

    public static void ChangeTo(string name, object param)
    {
        if (current != null)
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

    /// <summary>
    /// Sends the message to the scene's or an open popup's handler of type T, where there is one.
    /// </summary>
    public static void SendMessage<T>(string method, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver) where T : Component
    {
        T target = current != null ? current.GetComponent<T>() : null;
        if (target != null)
        {
            target.SendMessage(method, value, options);
        }
    }

    public static void Escape()
    {
        if (current != null)
        {
            current.SendMessage("OnEscape", SendMessageOptions.DontRequireReceiver);
        }
    }

    private static void Open(string name, object param)
    {
        if (current != null)
        {
            current.GetComponent<IGameScene>().OnLeaveScene();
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
