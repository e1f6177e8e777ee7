/*
 * Keeps the list of available themes and pushes the current theme name to every registered scene
 * item. The singleton asset is loaded from Resources like the sound settings. Items register
 * themselves and are updated at once when a theme is already set; assigning a different ThemeName
 * calls Change on each registered item. GetCollection swaps a sprite collection for its
 * counterpart in another theme by matching its position in the collection arrays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////
// BMTheme
public class BMTheme : ScriptableObject
{
	//
	// Static
	//
	private const string themeSettingsAssetName = "BMThemeSettings";	// asset name
	private const string themeSettingsPath = "Resources";
	private const string themeSettingsAssetExtension = ".asset"; 
	static BMTheme instance;
    public static BMTheme Instance
    {
        get
        {
            if (instance == null)
            {
				instance = Resources.Load (themeSettingsAssetName) as BMTheme;
                if (instance == null)
                    instance = CreateInstance<BMTheme>();
            }

            return instance;
        }
    }

	//
	// Member
	//

    List<BMThemeBase> themeItems = new List<BMThemeBase>();

	// theme
    string currentThemeName;
    public string ThemeName 
    {
        get { return currentThemeName; }
        // Assigning the current name again does nothing, so items are only told about real
        // changes.
        set{
            if (currentThemeName != value) 
            {
                currentThemeName = value;
                Change(currentThemeName);
            }
        }
    }

    public ThemeInfo[] themeInfos;


    void OnEnable()
    {
        DontDestroyOnLoad(this);

        // Defaults to the first theme's name only if none is set, and does not notify items.
        if (currentThemeName == null && themeInfos != null && themeInfos.Length > 0 )
            currentThemeName = themeInfos[0].themeName;
    }

    /// <summary>
    /// A duplicate registration is not added again, but the item is still updated to the current
    /// theme.
    /// </summary>
    public void Register(BMThemeBase themeItem)
    {
        if(!themeItems.Contains(themeItem))
            themeItems.Add(themeItem);

        // 테마 설정이 되어 있으면 바로 갱신
        if (!string.IsNullOrEmpty(this.ThemeName))
            themeItem.Change(this.ThemeName);
    }

    public void Unregister(BMThemeBase themeItem)
    {
        themeItems.Remove(themeItem);
    }

    public bool ContainsTheme(string themeName)
    {
        if (themeInfos != null)
        {
                foreach (ThemeInfo info in themeInfos)
                {
                    if (info != null && info.themeName == themeName)
                        return true;
                }
        }

        return false;
    }

    /// <summary>
    /// Finds the index of currentCollection in the first theme that holds it, then returns the
    /// entry at that index in the named theme: if it is collections[2] of theme A and themeName is
    /// B, B's collections[2] comes back. If either lookup fails, currentCollection is returned
    /// unchanged.
    /// </summary>
    public tk2dSpriteCollectionData GetCollection(string themeName, tk2dSpriteCollectionData currentCollection)
    {
        tk2dSpriteCollectionData result = currentCollection;

        if (themeInfos == null)
        {
            Debug.LogWarning("Can't find theme item.");
            return result;
        }

        int i = -1;

        foreach (ThemeInfo info in themeInfos)
        {
            for (int j = 0; j < info.collections.Length; j++)
            {
                if (currentCollection == info.collections[j])
                {
                    i = j;
                    break;
                }
            }
            if (i != -1)
                break;
        }
        if (i == -1)
        {
            Debug.LogWarning("Can't find pair theme collection.");
        }
        else
        {
            foreach (ThemeInfo info in themeInfos)
            {
                if (info.themeName == themeName)
                {
                    result = info.collections[i];
                    break;
                }
            }
        }
        return result;
    }

    void Change(string themeName)
    {
        // Items are updated in registration order.
        foreach (BMThemeBase item in themeItems)
        {
            item.Change(themeName);
        }
    }
}
