/*
 * Tints a target object while a tk2d button is held. On press it applies downColor, and on release
 * it applies either upColor or the color captured at start. The color is written to whichever of
 * the five supported renderers the target carries.
 */
using UnityEngine;

public class ColorButton : MonoBehaviour 
{
	public tk2dButton button;

	public GameObject targetObject;

	public Color downColor = Color.white;
	public Color upColor = Color.white;
	public Color originalColor = Color.white;

	public bool upColorOriginal = false;

	tk2dSprite sprite;
	tk2dSlicedSprite slicedSprite;
	tk2dTextMesh textMesh;
	PlaneRoundSpotObject planeRound;
	PlaneMeshObject planeMesh;

	static Color[] colors = new Color[]{ Color.red, Color.green, Color.blue, Color.cyan, Color.magenta, Color.yellow };
	public bool randomColor = false;

	void Awake()
	{
		button.ButtonDownEvent += OnMsgButtonDown;
		button.ButtonUpEvent += OnMsgButtonUp;

		// Components the target lacks come back null and are skipped by the null checks in
		// SetOriginalColor and ChangeColor.
		sprite = targetObject.GetComponent<tk2dSprite>();
		slicedSprite = targetObject.GetComponent<tk2dSlicedSprite>();
		textMesh = targetObject.GetComponent<tk2dTextMesh>();
		planeRound = targetObject.GetComponent<PlaneRoundSpotObject>();
		planeMesh = targetObject.GetComponent<PlaneMeshObject>();

		if(randomColor)
		{
			int index = Random.Range(0, colors.Length);
			downColor = colors[ index ];
		}
	}

	void Start()
	{
		// This runs after Awake has cached the components, so the captured color is the target's
		// color at start.
		SetOriginalColor();
	}

	/// <summary>
	/// When the target has several of these components, later checks overwrite earlier ones, so
	/// planeMesh's color wins over sprite's.
	/// </summary>
	public void SetOriginalColor()
	{
		if(null != sprite)
		{
			originalColor = sprite.color;
		}
		
		if(null != this.slicedSprite)
		{
			originalColor = this.slicedSprite.color;
		}
		
		if(null != this.textMesh)
		{
			originalColor = this.textMesh.color;
		}
		
		if(null != this.planeRound)
		{
			originalColor = this.planeRound.color;
		}
		
		if(null != this.planeMesh)
		{
			originalColor = this.planeMesh.color;
		}
	}

	void OnMsgButtonDown(tk2dButton button)
	{
		// With randomColor set, a new one of the six preset colors is drawn on every press, not
		// only in Awake.
		if(randomColor)
		{
			int index = Random.Range(0, colors.Length);
			downColor = colors[ index ];
		}
		ChangeColor(downColor);
	}

	void OnMsgButtonUp(tk2dButton button)
	{
		if(upColorOriginal)
		{
			ChangeColor(originalColor);
		}
		else
		{
			ChangeColor(upColor);
		}
	}

	void ChangeColor(Color tempColor)
	{
		if(null != sprite)
		{
			sprite.color = tempColor;
		}
		
		if(null != this.slicedSprite)
		{
			this.slicedSprite.color = tempColor;
		}
		
		if(null != this.textMesh)
		{
			this.textMesh.color = tempColor;
			// The text mesh is committed so that it rebuilds with the new color.
			this.textMesh.Commit();
		}
		
		if(null != this.planeRound)
		{
			this.planeRound.color = tempColor;
		}
		
		if(null != this.planeMesh)
		{
			this.planeMesh.color = tempColor;
		}
	}
}
