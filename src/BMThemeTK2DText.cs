/*
 * Exposes a sibling tk2dTextMesh's color as the theme Color, caching the mesh in Awake. Theme
 * items stay a plain ThemeItem array with no subtype conversion.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class BMThemeTK2DText : BMThemeBase
{
	private tk2dTextMesh textMesh;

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
		this.textMesh = GetComponent<tk2dTextMesh>();
	}
}
