using System.Collections.Generic;
using UnityEngine;

namespace BMCommon
{
    /// <summary>
    /// The live scene's hierarchy as the remote-control tool reads it: each node is an object's
    /// name, whether it is active, the type names of its components and its children. Get answers
    /// a node named "root" whose children are the scene's root objects.
    /// </summary>
    public class SceneGraph
    {
        public string name;
        public bool active;
        public List<string> components = new List<string>();
        public List<SceneGraph> children = new List<SceneGraph>();

        public static SceneGraph Get
        {
            get
            {
                SceneGraph root = new SceneGraph();
                root.name = "root";
                root.active = true;
                foreach (Transform t in Object.FindObjectsOfType<Transform>())
                {
                    if (t.parent == null)
                    {
                        root.children.Add(From(t));
                    }
                }
                return root;
            }
        }

        private static SceneGraph From(Transform t)
        {
            SceneGraph node = new SceneGraph();
            node.name = t.name;
            node.active = t.gameObject.activeSelf;
            foreach (Component c in t.GetComponents<Component>())
            {
                node.components.Add(c.GetType().Name);
            }
            foreach (Transform child in t)
            {
                node.children.Add(From(child));
            }
            return node;
        }
    }
}
