using System;
using UnityEngine;

/// <summary>
/// How a themed object looks in one theme: shown or hidden, its colour and its offset from where
/// it was placed.
/// </summary>
[Serializable]
public class ThemeItem
{
    public string themeName;
    public bool enabled = true;
    public Color color = Color.white;
    public Vector2 offset;
}

/// <summary>
/// A sprite's look in one theme: the collection to take it from, and the sprite's name there
/// (empty keeps the current name).
/// </summary>
[Serializable]
public class ThemeItemSprite : ThemeItem
{
    public tk2dSpriteCollectionData collection;
    public string spriteName;
}

/// <summary>
/// A button's look in one theme: color when up, downColor when pressed.
/// </summary>
[Serializable]
public class ThemeItemColorUpDown : ThemeItem
{
    public Color downColor = Color.white;
}
