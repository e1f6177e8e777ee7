/*
 * Applies a named theme to a sibling tk2dUIColorUpDown by copying the theme item's up and down
 * colors, but only after the base class accepts the change. Items are stored as the subtype and
 * converted to and from ThemeItem arrays for the base.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(tk2dUIColorUpDown))]
public class BMThemeColorUpDown : BMThemeBase
{
	[HideInInspector]
	public ThemeItemColorUpDown[] themeItems;

	private tk2dUIColorUpDown colorUpDown;

	public override ThemeItem[] ThemeItems
	{
		get
		{
			if (this.themeItems == null)
			{
				return null;
			}
			return Array.ConvertAll<ThemeItemColorUpDown, ThemeItem>(this.themeItems, (ThemeItemColorUpDown item) => item);
		}
		set
		{
			if (value == null)
			{
				this.themeItems = null;
				return;
			}
			// Entries that are not ThemeItemColorUpDown become null elements rather than being
			// dropped, so the array length is kept.
			this.themeItems = Array.ConvertAll<ThemeItem, ThemeItemColorUpDown>(value, (ThemeItem item) => item as ThemeItemColorUpDown);
		}
	}

	public override Color Color
	{
		get
		{
			// Color is inert here: reads give a zero color and writes are ignored.
			return default(Color);
		}
		set
		{
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.colorUpDown = GetComponent<tk2dUIColorUpDown>();
	}

	public override bool Change(string themeName)
	{
		if (!base.Change(themeName))
		{
			return false;
		}
		ThemeItemColorUpDown themeItemColorUpDown = this.GetThemeItem(themeName) as ThemeItemColorUpDown;
		if (themeItemColorUpDown == null)
		{
			return false;
		}
		this.colorUpDown.UpColor = themeItemColorUpDown.color;
		this.colorUpDown.downColor = themeItemColorUpDown.downColor;
		// Notifies components on this object of the theme change; none is required to listen.
		gameObject.SendMessage("OnChangeTheme", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
