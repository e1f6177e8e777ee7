/*
 * Drives a two-state toggle built from tk2d sprites. A press on uiItem widens the handler and
 * shrinks the front background. While pressed, a horizontal drag of more than 0.3 world units sets
 * the state to whichever side of the switch's centre the pointer is on. Update polls the pointer
 * each frame while isPressed is set, and state changes go through IsOn or Switch to
 * AnimateSwitchHandler, which tweens the handler with HOTween. Handler width changes run in the
 * ScaleTween coroutine, which shares its start, target and duration fields with ButtonDown and
 * ButtonUp.
 */
using System.Collections;
using PriveLio.Diagnostics;
using Holoville.HOTween;
using UnityEngine;

public class IOSSwitch : tk2dUIBaseItemControl
{
	private enum SWITCH_STATE
	{
		NOTHING = 0,
		ON = 1,
		OFF = 2
	}

	/// <summary>
	/// Release shrinks the handler this many times slower than a press widens it: 0.05 s × 8 = 0.4
	/// s.
	/// </summary>
	private const float SCALE_UP_TWEEN_MULTIPLE = 8f;

	private const float ANIMATION_SEC = 0.15f;

	[SerializeField]
	private bool useOnReleaseInsteadOfOnUp = true;

	public bool canButtonBeHeldDown = true;

	public Color frontBgColor = Color.white;

	public Color bgBackOffColor = Color.gray;

	public Color bgBackOnColor = new Color(0.29803923f, 0.84313726f, 0.39215687f, 1f);

	public bool showOffScaleTween = true;

	public float handlerMovingTweenSec = 0.2f;

	public float handlerOffsetX = 0.1f;

	/// <summary>
	/// Holds OUTOFSCREEN_POS until GetSwitchState records the first pointer position of a press, so
	/// each drag is measured from its own start.
	/// </summary>
	private Vector3 startTouchPos = OUTOFSCREEN_POS;

	private tk2dBaseSprite.Anchor anchorML = tk2dBaseSprite.Anchor.MiddleLeft;

	private tk2dBaseSprite.Anchor anchorMR = tk2dBaseSprite.Anchor.MiddleRight;

	private float handlerScaleTweenSec = 0.05f;

	/// <summary>
	/// Duration read by the running ScaleTween; ButtonDown and ButtonUp overwrite it, so a tween in
	/// progress takes the new duration and target without resetting its elapsed time.
	/// </summary>
	private float _handlerScaleTweenSec = 0.05f;

	private bool internalTweenInProgress;

	private float tweenTimeElapsed;

	private static Vector3 OUTOFSCREEN_POS = Vector3.one * -9999f;

	public tk2dSprite bgFront;

	public tk2dSprite bgBack;

	public tk2dSlicedSprite handler;

	public bool useOnOverlay;

	private Camera cam;

	private Vector2 handlerSmallSize;

	private Vector2 handlerWideSize;

	private Vector2 tweenTargetScale;

	private Vector2 tweenStartingScale;

	private Vector3 handlerPos;

	private Tweener tweener;

	private bool isOn;

	private bool isPressed;

	/// <summary>
	/// The handler slides to ±handlerWidePosX, then rests at ±handlerSmallPosX once re-anchored.
	/// </summary>
	private float handlerWidePosX;

	private float handlerSmallPosX;

	public bool UseOnReleaseInsteadOfOnUp
	{
		get
		{
			return useOnReleaseInsteadOfOnUp;
		}
	}

	public bool IsOn
	{
		get
		{
			return isOn;
		}
		set
		{
			// Ignores changes while the previous handler slide is still tweening; Switch has no
			// such check.
			if ((tweener == null || tweener.isComplete) && value != isOn)
			{
				isOn = value;
				AnimateSwitchHandler(isOn);
			}
		}
	}

	private void Awake()
	{
		InitData();
	}

	private void Start()
	{
		if (useOnOverlay)
		{
			Debugger.Assert(Scene.TopOverlayCamera != null, "You don't have Overlay Camera.");
			cam = Scene.TopOverlayCamera;
		}
		else if (Scene.CurrentPopup() != null)
		{
			cam = Scene.PopupCamera;
		}
		else if (Scene.CurrentScene() != null)
		{
			cam = Scene.SceneCamera;
		}
	}

	private void Update()
	{
		TrackingTouchForSwitch();
	}

	private void OnEnable()
	{
		if (uiItem != null)
		{
			// ButtonUp is hooked only when canButtonBeHeldDown; otherwise ScaleTween shrinks the
			// handler back by itself.
			uiItem.OnDown += ButtonDown;
			if (canButtonBeHeldDown)
			{
				if (useOnReleaseInsteadOfOnUp)
				{
					uiItem.OnRelease += ButtonUp;
				}
				else
				{
					uiItem.OnUp += ButtonUp;
				}
			}
		}
		internalTweenInProgress = false;
		tweenTimeElapsed = 0f;
		// Resets the handler to its resting width in case the object was disabled mid-press or
		// mid-tween.
		handler.dimensions = handlerSmallSize;
	}

	private void OnDisable()
	{
		if (uiItem == null)
		{
			return;
		}
		uiItem.OnDown -= ButtonDown;
		if (canButtonBeHeldDown)
		{
			if (useOnReleaseInsteadOfOnUp)
			{
				uiItem.OnRelease -= ButtonUp;
			}
			else
			{
				uiItem.OnUp -= ButtonUp;
			}
		}
	}

	private void ButtonDown()
	{
		isPressed = true;
		_handlerScaleTweenSec = handlerScaleTweenSec;
		if (_handlerScaleTweenSec <= 0f)
		{
			handler.dimensions = handlerWideSize;
		}
		else
		{
			handler.dimensions = handlerSmallSize;
			tweenTargetScale = handlerWideSize;
			tweenStartingScale = handler.dimensions;
			if (!internalTweenInProgress)
			{
				StartCoroutine(ScaleTween());
				internalTweenInProgress = true;
			}
		}
		AnimateBgFrontToDownSize(true);
	}

	private void ButtonUp()
	{
		isPressed = false;
		startTouchPos = OUTOFSCREEN_POS;
		FixHandlerColliderBounds();
		// Restores the message target that GetSwitchState cleared once a drag was recognised.
		handler.GetComponent<tk2dUIItem>().sendMessageTarget = gameObject;
		_handlerScaleTweenSec = handlerScaleTweenSec * SCALE_UP_TWEEN_MULTIPLE;
		if (_handlerScaleTweenSec <= 0f)
		{
			handler.dimensions = handlerSmallSize;
			handler.anchor = isOn ? anchorMR : anchorML;
			Vector3 restPos = handlerPos;
			restPos.x = isOn ? handlerSmallPosX : -handlerSmallPosX;
			handler.transform.localPosition = restPos;
		}
		else
		{
			tweenTargetScale = handlerSmallSize;
			tweenStartingScale = handler.dimensions;
			if (!internalTweenInProgress)
			{
				StartCoroutine(ScaleTween());
				internalTweenInProgress = true;
			}
		}
		// The front background stays shrunk while on and only grows back when released in the off
		// state.
		if (!isOn)
		{
			AnimateBgFrontToDownSize(false);
		}
	}

	public void InitWithOnState(bool enable = false)
	{
		// Setting the opposite value first makes the IsOn setter see a change and start the
		// animation; Complete then jumps the handler slide, the only tween with the "iOSSwitch"
		// id, to its end.
		isOn = !enable;
		IsOn = enable;
		AnimateBgFrontToDownSize(enable);
		HOTween.Complete("iOSSwitch");
	}

	public void Switch()
	{
		isOn = !isOn;
		AnimateSwitchHandler(isOn);
	}

	private void TrackingTouchForSwitch()
	{
		if (!isPressed)
		{
			return;
		}
		SWITCH_STATE switchState = GetSwitchState();
		// Acts only when the dragged side differs from the current state; NOTHING falls through
		// unchanged.
		if ((!IsOn || switchState != SWITCH_STATE.ON) && (IsOn || switchState != SWITCH_STATE.OFF))
		{
			switch (switchState)
			{
			case SWITCH_STATE.ON:
				IsOn = true;
				break;
			case SWITCH_STATE.OFF:
				IsOn = false;
				break;
			}
		}
	}

	private SWITCH_STATE GetSwitchState()
	{
		if (cam == null)
		{
			if (useOnOverlay)
			{
				Debugger.Assert(Scene.TopOverlayCamera != null, "You don't have Overlay Camera.");
				cam = Scene.TopOverlayCamera;
			}
			else if (Scene.CurrentPopup() != null)
			{
				cam = Scene.PopupCamera;
			}
			else if (Scene.CurrentScene() != null)
			{
				cam = Scene.SceneCamera;
			}
		}
		Vector3 touchPos = cam.ScreenToWorldPoint(Input.mousePosition);
		if (startTouchPos == OUTOFSCREEN_POS)
		{
			startTouchPos = touchPos;
		}
		// Example: a press starting at x 1.0 with the pointer now at 1.35 has moved 0.35, past
		// 0.3, so the side of transform.position.x decides ON or OFF.
		if (Mathf.Abs(touchPos.x - startTouchPos.x) > 0.3f)
		{
			if (touchPos.x - transform.position.x > 0f)
			{
				// The handler item's message target stays cleared for the rest of the press;
				// ButtonUp puts it back.
				handler.GetComponent<tk2dUIItem>().sendMessageTarget = null;
				return SWITCH_STATE.ON;
			}
			if (touchPos.x - transform.position.x < 0f)
			{
				handler.GetComponent<tk2dUIItem>().sendMessageTarget = null;
				return SWITCH_STATE.OFF;
			}
			return SWITCH_STATE.NOTHING;
		}
		return SWITCH_STATE.NOTHING;
	}

	private void AnimateBgFrontToDownSize(bool state)
	{
		if (showOffScaleTween)
		{
			Vector3 targetScale = state ? Vector3.zero : Vector3.one;
			TweenParms tweenParms = new TweenParms().Prop("localScale", targetScale).Ease(EaseType.EaseOutQuad);
			HOTween.To(bgFront.transform, 0.3f, tweenParms);
		}
	}

	private void AnimateSwitchHandler(bool _isOn)
	{
		// p copies handlerPos so y and z stay put; the completion callback reuses the same
		// captured p.
		Vector3 p = handlerPos;
		p.x = _isOn ? handlerWidePosX : -handlerWidePosX;
		TweenParms tweenParms = new TweenParms().Prop("localPosition", p).Id("iOSSwitch").Ease(EaseType.EaseInOutQuad)
			.OnStart(delegate
			{
				FixHandlerColliderBounds();
			})
			.OnComplete(delegate
			{
				// The anchor change shifts the sprite relative to its transform, so the position
				// is reset to the small offset matching the new anchor and the collider realigned.
				handler.anchor = _isOn ? anchorMR : anchorML;
				p.x = _isOn ? handlerSmallPosX : -handlerSmallPosX;
				handler.transform.localPosition = p;
				FixHandlerColliderBounds();
			});
		tweener = HOTween.To(handler.transform, handlerMovingTweenSec, tweenParms);
		tweenParms = new TweenParms().Prop("color", _isOn ? bgBackOnColor : bgBackOffColor).Ease(EaseType.EaseInOutQuad);
		HOTween.To(bgBack, ANIMATION_SEC, tweenParms);
	}

	private void FixHandlerColliderBounds()
	{
		// Offset of the rendered centre from the transform, used as the collider centre so the hit
		// box follows the sprite.
		Vector3 center = handler.gameObject.GetComponent<Renderer>().bounds.center;
		center -= handler.transform.position;
		handler.GetComponent<BoxCollider>().center = center;
	}

	private IEnumerator ScaleTween()
	{
		tweenTimeElapsed = 0f;
		// Fraction is elapsed over duration, e.g. 0.025 s into a 0.05 s widen is halfway; the size
		// is snapped after the loop because the last fraction stays below one.
		while (tweenTimeElapsed < _handlerScaleTweenSec)
		{
			handler.dimensions = Vector2.Lerp(tweenStartingScale, tweenTargetScale, tweenTimeElapsed / _handlerScaleTweenSec);
			yield return null;
			tweenTimeElapsed += tk2dUITime.deltaTime;
		}
		handler.dimensions = tweenTargetScale;
		internalTweenInProgress = false;
		// Without release events, a finished widen chains a tween back to the small size.
		if (!canButtonBeHeldDown)
		{
			if (_handlerScaleTweenSec <= 0f)
			{
				handler.dimensions = handlerSmallSize;
				yield break;
			}
			tweenTargetScale = handlerSmallSize;
			tweenStartingScale = handler.dimensions;
			StartCoroutine(ScaleTween());
			internalTweenInProgress = true;
		}
	}

	private void InitData()
	{
		float handlerWidth = Scene.GetRenderBound(handler.gameObject).size.x;
		float backWidth = Scene.GetRenderBound(bgBack.gameObject).size.x;
		handlerPos = handler.transform.localPosition;
		// Example: back 2.0, handler 0.8, offset 0.1 gives wide x = 2.0 − 1.6 − 0.2 = 0.2 and
		// small x = 2.0 − 0.8 − 0.1 = 1.1.
		handlerWidePosX = backWidth - handlerWidth * 2f - Mathf.Abs(handlerOffsetX) * 2f;
		handlerSmallPosX = backWidth - handlerWidth - handlerOffsetX;
		bgFront.gameObject.SetActive(showOffScaleTween);
		handlerSmallSize = handler.dimensions;
		// Pressed width is 20% wider than resting, e.g. 50 becomes 60.
		float wideWidth = handler.dimensions.x * 1.2f;
		handlerWideSize = new Vector2(wideWidth, handler.dimensions.y);
		tweenTargetScale = handler.dimensions;
		tweenStartingScale = handler.dimensions;
	}

	public void InternalSetUseOnReleaseInsteadOfOnUp(bool state)
	{
		useOnReleaseInsteadOfOnUp = state;
	}
}
