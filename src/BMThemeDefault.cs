/*
 * Holds a plain ThemeItem array for the base theme logic and adds no behaviour of its own.
 */
using UnityEngine;

public class BMThemeDefault : BMThemeBase
{
	[HideInInspector]
	public ThemeItem[] themeItems;

	public override ThemeItem[] ThemeItems
	{
		get
		{
			return this.themeItems;
		}
		set
		{
			this.themeItems = value;
		}
	}
}
