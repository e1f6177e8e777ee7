using System;

/// <summary>
/// A theme: its name and its sprite collections, paired by index with the other themes'.
/// </summary>
[Serializable]
public class ThemeInfo
{
    public string themeName;
    public tk2dSpriteCollectionData[] collections;
}
