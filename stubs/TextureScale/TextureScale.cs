// Stand-in for TextureScale, the Unity community's texture resizing helper (outside code): nearest-neighbour resize in place.
using UnityEngine;

public static class TextureScale
{
    public static void Point(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] source = tex.GetPixels();
        int width = tex.width, height = tex.height;
        var scaled = new Color[newWidth * newHeight];
        for (int y = 0; y < newHeight; y++)
            for (int x = 0; x < newWidth; x++)
                scaled[y * newWidth + x] = source[y * height / newHeight * width + x * width / newWidth];
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(scaled);
        tex.Apply();
    }
}
