using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PriveLio
{
    /// <summary>
    /// Runs coroutines and deferred actions for code that is not a MonoBehaviour, on a hidden
    /// object that survives scene loads and is made on first use.
    /// </summary>
    public class TaskManager : MonoBehaviour
    {
        private static TaskManager instance;
        private readonly List<Action> mainThreadQueue = new List<Action>();

        private static TaskManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("TaskManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<TaskManager>();
                }
                return instance;
            }
        }

        public static new Coroutine StartCoroutine(IEnumerator routine)
        {
            return ((MonoBehaviour)Instance).StartCoroutine(routine);
        }

        public static void DoSecondsAfter(Action action, float seconds)
        {
            StartCoroutine(coDoSecondsAfter(action, seconds));
        }

        /// <summary>
        /// Runs the action after the given number of frames.
        /// </summary>
        public static void DoNextFrame(Action action, int frames = 1)
        {
            StartCoroutine(coDoNextFrame(action, frames));
        }

        /// <summary>
        /// Queues an action from any thread; it runs in the next Update.
        /// </summary>
        public static void ExecuteOnMainThread(Action action)
        {
            TaskManager manager = Instance;
            lock (manager.mainThreadQueue)
            {
                manager.mainThreadQueue.Add(action);
            }
        }

        private void Update()
        {
            Action[] actions;
            lock (mainThreadQueue)
            {
                actions = mainThreadQueue.ToArray();
                mainThreadQueue.Clear();
            }
            foreach (Action action in actions)
            {
                action();
            }
        }

        private static IEnumerator coDoSecondsAfter(Action action, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        private static IEnumerator coDoNextFrame(Action action, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }
            action();
        }
    }
}
