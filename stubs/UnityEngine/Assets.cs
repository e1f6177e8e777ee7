// Stand-in for Unity's asset objects: Material, Texture, Sprite, Font, AudioClip (engine, not rebuilt).
namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Material : Object
    {
        public Material() { }
        /// <summary>
        /// This copies only the name, colour and main texture; Unity's copy constructor also copies
        /// the shader and every other property.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
        internal int w, h;
        public int width => w;
        public int height => h;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
    }

    public class Font : Object { }

    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
    }
}
