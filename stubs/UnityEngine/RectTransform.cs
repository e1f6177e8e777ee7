// Stand-in for Unity's RectTransform (engine, not rebuilt).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchoredPosition { get; set; }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                var d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                var d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }

        public Rect rect
        {
            get
            {
                var size = sizeDelta;
                if (parentT is RectTransform p) size += Vector2.Scale(p.rect.size, anchorMax - anchorMin);
                return new Rect(-size.x * pivot.x, -size.y * pivot.y, size.x, size.y);
            }
        }

        /// <summary>
        /// Corners are the rect scaled by lossyScale and offset by position, with rotation ignored,
        /// unlike Unity, which uses the full local-to-world transform; an array shorter than four
        /// throws here, where Unity logs an error and returns.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            Vector3 p = position, s = lossyScale;
            fourCornersArray[0] = p + Vector3.Scale(s, new Vector3(r.xMin, r.yMin, 0));
            fourCornersArray[1] = p + Vector3.Scale(s, new Vector3(r.xMin, r.yMax, 0));
            fourCornersArray[2] = p + Vector3.Scale(s, new Vector3(r.xMax, r.yMax, 0));
            fourCornersArray[3] = p + Vector3.Scale(s, new Vector3(r.xMax, r.yMin, 0));
        }
    }
}
