/*
 * Applies a named theme to a sibling tk2d sprite by moving it into the theme item's sprite
 * collection, unless dontChangeSprite is set. Color reads and writes go straight to the sprite,
 * which is cached in Awake.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(tk2dBaseSprite))]
public class BMThemeSprite : BMThemeBase
{
	[HideInInspector]
	public bool dontChangeSprite;

	[HideInInspector]
	public ThemeItemSprite[] themeItems;

	private tk2dBaseSprite sprite;

	public override ThemeItem[] ThemeItems
	{
		get
		{
			if (this.themeItems == null)
			{
				return null;
			}
			return Array.ConvertAll<ThemeItemSprite, ThemeItem>(this.themeItems, (ThemeItemSprite item) => item);
		}
		set
		{
			if (value == null)
			{
				this.themeItems = null;
				return;
			}
			// Items that are not ThemeItemSprite become null elements, so the array length is
			// kept.
			this.themeItems = Array.ConvertAll<ThemeItem, ThemeItemSprite>(value, (ThemeItem item) => item as ThemeItemSprite);
		}
	}

	public override Color Color
	{
		get
		{
			return this.sprite.color;
		}
		set
		{
			this.sprite.color = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.sprite = GetComponent<tk2dBaseSprite>();
	}

	public override bool Change(string themeName)
	{
		if (!base.Change(themeName))
		{
			return false;
		}
		ThemeItemSprite themeItemSprite = this.GetThemeItem(themeName) as ThemeItemSprite;
		if (themeItemSprite == null)
		{
			return false;
		}
		// With dontChangeSprite set, a valid theme still returns true but leaves the sprite
		// untouched.
		if (!this.dontChangeSprite)
		{
			// The current sprite's name is the fallback. With an empty spriteName in the item, a
			// sprite is looked up by that same name in the new collection, which therefore needs a
			// sprite of that name.
			string spriteName = this.sprite.Collection.spriteDefinitions[this.sprite.spriteId].name;
			if (!string.IsNullOrEmpty(themeItemSprite.spriteName))
			{
				spriteName = themeItemSprite.spriteName;
			}
			this.sprite.SetSprite(themeItemSprite.collection, spriteName);
		}
		return true;
	}
}
