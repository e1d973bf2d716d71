/*
 * Defines enums for animation and tween playback: which input event triggers it, its direction,
 * and whether the target is enabled or disabled around playback.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }
	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, }
}
