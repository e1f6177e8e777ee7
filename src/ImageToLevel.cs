/*
 * Converts one large image into level text files. Generate cuts the image into a 6-by-5 grid,
 * scales each cell, snaps its colours to 0 or 1 per channel, and turns the darkest colour's pixels
 * into tile codes. Each cell is written as JSON {"index":0,"time":0,"tiles":[...]} under the
 * pack's split folder. ImageToTexture2D loads an image file as a source texture.
 */
using UnityEngine;
using UnityEditor;
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;


/// <summary>
/// Image 파일로부터 level data를 생성합니다.
/// </summary>
public static class ImageToLevel
{
	/// <summary>
	/// 레벨의 층 수
	/// </summary>
	private static int FLOOR_COUNT = 5;
	/// <summary>
	/// 레벨의 크기
	/// </summary>
	private static int LEVEL_SIZE = 10;

	/// <summary>
	/// png image를 가로로 분할할 수
	/// </summary>
	private static int DIVIDE_X_COUNT = 6;
	/// <summary>
	/// png image를 세로로 분할할 수
	/// </summary>
	private static int DIVIDE_Y_COUNT = 5;

	/// <summary>
	/// 색칠하지 않을 부분의 배경색
	/// </summary>
	private static Color BG_COLOR = new Color32(237, 228, 200, 255);

    public static void Generate(Texture2D wholeImage, string packName,int floorCount, System.Action callback=null)
    {
        // Integer division drops leftover pixels: a 1000-pixel-wide image gives 166-pixel cells,
        // and its last 4 columns are never read.
        int levelImageWidth = wholeImage.width / DIVIDE_X_COUNT;
        int levelImageHeight = wholeImage.height / DIVIDE_Y_COUNT;
        string path = Application.dataPath + "/Data/text/" + DataContainer<Data.Root>.GetPostfix() + "/split/" + packName;
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        // 세로로 분할
        for (int i = 0; i < DIVIDE_Y_COUNT; i++)
        {
            // 가로로 분할
            for (int k = 0; k < DIVIDE_X_COUNT; k++)
            {
                int leftPixelStartX = k * levelImageWidth;
                // Texture rows count from the bottom, so row i is measured down from the top edge.
                // With a 500-pixel-tall image and 100-pixel cells, i = 0 reads y 400 to 499.
                int leftPixelStartY = wholeImage.height - (i + 1) * levelImageHeight;

                // 1레벨
                Color[] colors = wholeImage.GetPixels(leftPixelStartX, leftPixelStartY, levelImageWidth, levelImageHeight);
                Texture2D texture_level1 = new Texture2D(levelImageWidth, levelImageHeight);
                texture_level1.filterMode = FilterMode.Point;
                texture_level1.wrapMode = TextureWrapMode.Clamp;
                texture_level1.SetPixels(colors);
                // Requests a 20-by-20 result (LEVEL_SIZE*2). The later steps use this texture's
                // own width and height, which set the range of tile coordinates.
                TextureScale.Point(texture_level1, LEVEL_SIZE*2, LEVEL_SIZE*2);

                Texture2D texture_normalized = NormalizeColor(texture_level1);
                List<string> level1 = TextureToTileData(texture_normalized, floorCount);
                UnityEngine.Object.DestroyImmediate(texture_normalized);
                UnityEngine.Object.DestroyImmediate(texture_level1);

                // data build
                Dictionary<string, object> dict1 = new Dictionary<string, object>();
                dict1.Add("index", 0);
                dict1.Add("time", 0);
                dict1.Add("tiles", level1);

                string level1DataExpression = JsonWriter.Serialize(dict1);

                // 전체 이미지 대비 몇번째 level까지 split 했는지..
                File.WriteAllText(path + "/" + (k + (i * DIVIDE_X_COUNT)) + ".txt", level1DataExpression);
            }
        }

        if (callback != null)
        {
            callback();
        }   
    }

    /// <summary>
    /// Cuts the current sprite's region out of its atlas. Left and right come from uvs[0].x and
    /// uvs[1].x. Because y = startY - height, the bottom works out to uvs[0].y, and the height is
    /// uvs[2].y minus uvs[0].y in pixels. For a 512-pixel-tall atlas with uvs[0].y 0.25 and
    /// uvs[2].y 0.5, it reads rows 128 to 255.
    /// </summary>
    private static Texture2D tk2dSpriteToTexture2D(tk2dBaseSprite sprite)
    {
        Texture2D orgTexture = (Texture2D)sprite.GetCurrentSpriteDef().material.mainTexture;
        Vector2[] uvs = sprite.GetCurrentSpriteDef().uvs;

        float startX = orgTexture.width * uvs[0].x;
        float startY = orgTexture.height * uvs[2].y;

        float endX = orgTexture.width * uvs[1].x;
        float endY = orgTexture.height * uvs[0].y;

        float width = endX - startX;
        float height = (endY - startY) * -1;

        int x = Mathf.RoundToInt(startX);
        int y = Mathf.RoundToInt(startY - height);
        int w = Mathf.RoundToInt(width);
        int h = Mathf.RoundToInt(height);

        Color[] colors = orgTexture.GetPixels(x, y, w, h);

        Texture2D textureFromSprite = new Texture2D(w, h);
        textureFromSprite.filterMode = FilterMode.Bilinear;
        textureFromSprite.wrapMode = TextureWrapMode.Clamp;

        textureFromSprite.SetPixels(colors);
        textureFromSprite.Apply();

        return textureFromSprite;
    }


    /// <summary>
    /// Returns null when the file does not exist. Otherwise LoadImage replaces the 2-by-2
    /// placeholder size with the decoded image's size.
    /// </summary>
    public static Texture2D ImageToTexture2D(string imgPath)
    {
        Texture2D imageTexture = null;
        if (File.Exists(imgPath))
        {
            byte[] fileData = File.ReadAllBytes(imgPath);

            imageTexture = new Texture2D(2, 2);
            imageTexture.LoadImage(fileData);
        }
        return imageTexture;
    }

    /// <summary>
    /// The contour colour starts as white, and only a strictly smaller r+g+b sum replaces it. On a
    /// tie, the first colour met wins, and an all-white cell keeps white, so every pixel matches.
    /// Matching pixels are scanned from the bottom row, left to right, and thinned by
    /// IsContainLocation. Each kept point is emitted once per floor as an eight-digit code of 0, x,
    /// y and floor: x 4, y 12, floor 2 gives "00041202".
    /// </summary>
    private static List<string> TextureToTileData(Texture2D texture, int floorCount)
    {
        Color[] colors = texture.GetPixels();

        // 전체에서 color를 수집 한다. rgb 합이 가장 작은 색이 윤곽선 색임.
        Color contourColor = Color.white;
        List<Color> colorGroup = new List<Color>();
        foreach (Color c in colors)
        {
            Color color = new Color(Mathf.Round(c.r), Mathf.Round(c.g), Mathf.Round(c.b), 1);
            if (!colorGroup.Contains(color))
            {
                colorGroup.Add(color);
                // 비교 방법? rgb값을 더해서 작은것.
                if (color.r + color.g + color.b < contourColor.r + contourColor.g + contourColor.b)
                {
                    contourColor = color;
                }
            }
        }

        List<Vector2> points = new List<Vector2>();
        // 순서대로 좌->우, 아래->위
        for (int i = 0; i < texture.height; i++)
        {
            for (int k = 0; k < texture.width; k++)
            {
                // 좌표를 전부 수집 함.
                if (texture.GetPixel(k, i) == contourColor)
                {
                    if (!IsContainLocation(points, k, i))
                    {
                        points.Add(new Vector2(k, i));
                    }
                }
            }
        }

        List<string> tileData = new List<string>();
        for (int i = 0; i < floorCount; i++)
        {
            foreach (Vector2 p in points)
            {
                tileData.Add(string.Format("{0:d2}{1:d2}{2:d2}{3:d2}", 0, (int)p.x, (int)p.y, i));
            }
        }

        return tileData;
    }

    /// <summary>
    /// Returns true when a stored point sits on the same cell or its left, lower or lower-left
    /// neighbour. In a solid row, (0,0) and (2,0) are kept while (1,0) and (3,0) are dropped.
    /// </summary>
    private static bool IsContainLocation(List<Vector2> target, int w, int h)
    {
        foreach (Vector2 p in target)
        {
            int tw = (int)p.x;
            int th = (int)p.y;
            if (tw == w && th == h)
            {
                return true;
            }
            if (tw + 1 == w && th == h)
            {
                return true;
            }
            if (tw == w && th + 1 == h)
            {
                return true;
            }
            if (tw + 1 == w && th + 1 == h)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// rgb색상 정규화
    /// </summary>
    /// <param name="texture"></param>
    private static Texture2D NormalizeColor(Texture2D texture)
    {
        Color[] colors = texture.GetPixels();
        Color[] normalizedColors = new Color[colors.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            Color c = colors[i];
            // Mathf.Round snaps each channel to 0 or 1, and exactly 0.5 goes to 0. This leaves at
            // most eight colours, with alpha forced to 1.
            Color rounded = new Color(Mathf.Round(c.r), Mathf.Round(c.g), Mathf.Round(c.b), 1);
            normalizedColors[i] = rounded;
        }

        Texture2D normalizedTexture = new Texture2D(texture.width, texture.height);
        normalizedTexture.filterMode = FilterMode.Bilinear;
        normalizedTexture.wrapMode = TextureWrapMode.Clamp;
        normalizedTexture.SetPixels(normalizedColors);

        return normalizedTexture;
    }
}
