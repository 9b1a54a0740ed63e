// Stand-in for the PSM host's Sce.PlayStation.HighLevel.UI enumerations (only the values the callers name).
using System;

namespace Sce.PlayStation.HighLevel.UI
{
	[Flags]
	public enum Anchors
	{
		None = 0,
		Top = 1,
		Bottom = 2,
		Height = 4,
		Left = 8,
		Right = 16,
		Width = 32,
	}

	public enum ButtonStyle
	{
		Default,
		Custom,
	}

	public enum DialogBackgroundStyle
	{
		Default,
		Custom,
	}

	/// <summary>
	/// The callers spell the OK result both Ok and OK: one value under two names.
	/// </summary>
	public enum DialogResult
	{
		None,
		Ok,
		OK = Ok,
		Cancel,
	}

	public enum EffectUpdateResponse
	{
		Continue,
		Finish,
	}

	public enum FourWayDirection
	{
		Up,
		Down,
		Left,
		Right,
	}

	public enum GridListScrollOrientation
	{
		Horizontal,
		Vertical,
	}

	public enum HorizontalAlignment
	{
		Left,
		Center,
		Right,
	}

	public enum VerticalAlignment
	{
		Top,
		Middle,
		Bottom,
	}

	public enum ImageScaleType
	{
		Stretch,
		Center,
		AspectInside,
		AspectOutside,
	}

	/// <summary>
	/// Landscape/Portrait are the callers' other names for Horizontal/Vertical.
	/// </summary>
	public enum LayoutOrientation
	{
		Horizontal,
		Vertical,
		Landscape = Horizontal,
		Portrait = Vertical,
	}

	/// <summary>
	/// WordWrap is the callers' other name for Word; TailTruncation is a caller's own value.
	/// </summary>
	public enum LineBreak
	{
		Character,
		Word,
		AtCode,
		WordWrap = Word,
		TailTruncation,
	}

	public enum PivotType
	{
		TopLeft,
		MiddleCenter,
	}

	public enum ScrollBarVisibility
	{
		Visible,
		ScrollableVisible,
		ScrollingVisible,
		Invisible,
	}

	public enum TextTrimming
	{
		None,
		Character,
		Word,
		EllipsisCharacter,
		EllipsisWord,
	}

	public enum TouchEventType
	{
		None,
		Down,
		Up,
		Move,
		Enter,
		Leave,
	}

	public enum FadeInEffectInterpolator
	{
		Linear,
		EaseOutQuad,
	}

	public enum FadeOutEffectInterpolator
	{
		Linear,
		EaseOutQuad,
	}

	public enum MoveEffectInterpolator
	{
		Linear,
		EaseOutQuad,
		Overshoot,
	}

	public enum SlideInEffectInterpolator
	{
		Linear,
		EaseOutQuad,
		Elastic,
	}

	public enum SlideOutEffectInterpolator
	{
		Linear,
		EaseOutQuad,
		Accelerate,
		Custom,
	}

	public enum ZoomEffectInterpolator
	{
		Linear,
		EaseOutQuad,
		Elastic,
		Accelerate,
		Decelerate,
		Custom,
	}
}
