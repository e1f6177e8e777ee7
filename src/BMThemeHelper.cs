/*
 * Static shortcuts that forward the current theme name and theme lookup to BMTheme.Instance.
 */
using UnityEngine;

public static class BMThemeHelper
{
	public static string ThemeName
	{
		get
		{
			return BMTheme.Instance.ThemeName;
		}
		set
		{
			BMTheme.Instance.ThemeName = value;
		}
	}

	public static bool ContainsTheme(string themeName)
	{
		return BMTheme.Instance.ContainsTheme(themeName);
	}
}
