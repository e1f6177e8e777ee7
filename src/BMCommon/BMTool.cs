using UnityEngine;

namespace BMCommon
{
    /// <summary>
    /// Small helpers shared by the maker's games.
    /// </summary>
    public static class BMTool
    {
        /// <summary>
        /// A texture of that size filled with one colour.
        /// </summary>
        public static Texture2D CreateDummyTexture(int width, int height, Color color)
        {
            Texture2D texture = new Texture2D(width, height);
            Color[] pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = color;
            }
            texture.SetPixels(pixels);
            texture.Apply();
            return texture;
        }
    }
}
