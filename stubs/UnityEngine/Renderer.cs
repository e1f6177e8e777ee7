// Stand-in for Unity's renderers and colliders (engine, not rebuilt).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material material { get => mat ??= new Material { name = name }; set => mat = value; }

        /// <summary>
        /// Taken from a BoxCollider if present, else from the absolute lossyScale x and y with zero
        /// depth, whereas Unity derives renderer bounds from the mesh or sprite.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var box = gameObject.FindComponent(typeof(BoxCollider)) as BoxCollider;
                var size = box != null ? box.bounds.size : new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f);
                return new Bounds(transform.position, size);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var sz = Vector3.Scale(s, size);
                return new Bounds(transform.position + Vector3.Scale(s, center), new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
            }
        }
    }
}
