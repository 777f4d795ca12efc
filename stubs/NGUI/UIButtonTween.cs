// Stand-in for NGUI's UIButtonTween: on its trigger plays the tweens of tweenTarget, enabling it first or disabling it after as set.
using AnimationOrTween;
using UnityEngine;

public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren = false;

	UITweener[] mTweens;
	GameObject mTarget;

	public void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Play(true);
	}

	protected void OnHover(bool isOver)
	{
		if (enabled && (trigger == Trigger.OnHover || (trigger == Trigger.OnHoverTrue && isOver) || (trigger == Trigger.OnHoverFalse && !isOver)))
			Play(isOver);
	}

	protected void OnPress(bool isPressed)
	{
		if (enabled && (trigger == Trigger.OnPress || (trigger == Trigger.OnPressTrue && isPressed) || (trigger == Trigger.OnPressFalse && !isPressed)))
			Play(isPressed);
	}

	/// <summary>With no tweens on the target, its end state (enabled or disabled) is applied at once.</summary>
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			go.SetActive(true);
		}
		mTarget = go;
		mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		int dir = forward ? (int)playDirection : -(int)playDirection;
		bool any = false;
		foreach (UITweener tw in mTweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			any = true;
			if (dir == 0) tw.Toggle();
			else tw.Play(dir > 0);
			if (resetOnPlay) tw.Reset();
		}
		if (!any)
		{
			mTweens = null;
			if (dir != 0 && dir == (int)disableWhenFinished) go.SetActive(false);
		}
	}

	protected void Update()
	{
		if (mTweens == null || disableWhenFinished == DisableCondition.DoNotDisable) return;
		UITweener last = null;
		foreach (UITweener tw in mTweens)
		{
			if (tw == null || tw.tweenGroup != tweenGroup) continue;
			if (tw.enabled) return;
			last = tw;
		}
		mTweens = null;
		if (last != null && mTarget != null && (int)last.direction == (int)disableWhenFinished)
			mTarget.SetActive(false);
	}
}
