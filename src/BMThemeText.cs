/*
 * Exposes a sibling Unity TextMesh's color as the theme Color, caching the mesh in Awake. Theme
 * items stay a plain ThemeItem array, unconverted.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class BMThemeText : BMThemeBase
{
	private TextMesh textMesh;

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

	public override Color Color
	{
		get
		{
			return this.textMesh.color;
		}
		set
		{
			this.textMesh.color = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.textMesh = GetComponent<TextMesh>();
	}
}
