// Stand-in for the PSM host's Sce.PlayStation.HighLevel.UI widgets (Panel, Label, Button, ImageBox, ScrollPanel...): state only, nothing is drawn.
using System;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.HighLevel.UI
{
	public class Panel : Widget
	{
		public UIColor BackgroundColor { get; set; }
		public bool Clip { get; set; }

		internal override bool ClipsChildren { get { return Clip; } }
	}

	public class Label : Widget
	{
		public Label()
		{
			Font = new UIFont(FontAlias.System, 25f, FontStyle.Regular);
			TextColor = new UIColor(1f, 1f, 1f, 1f);
		}

		public string Text { get; set; }
		public UIFont Font { get; set; }
		public UIColor TextColor { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
		public VerticalAlignment VerticalAlignment { get; set; }
		public LineBreak LineBreak { get; set; }
		public TextTrimming TextTrimming { get; set; }
		public TextShadowSettings TextShadow { get; set; }
	}

	/// <summary>
	/// ButtonAction is raised by UISystem.Update when a touch goes down and up inside the enabled button.
	/// </summary>
	public class Button : Widget
	{
		public event EventHandler<TouchEventArgs> ButtonAction;

		public Button()
		{
			TextFont = new UIFont(FontAlias.System, 25f, FontStyle.Regular);
			TextColor = new UIColor(1f, 1f, 1f, 1f);
			BackgroundFilterColor = new UIColor(1f, 1f, 1f, 1f);
		}

		public string Text { get; set; }
		public UIFont TextFont { get; set; }
		public UIColor TextColor { get; set; }
		public TextTrimming TextTrimming { get; set; }
		public ButtonStyle Style { get; set; }
		public CustomButtonImageSettings CustomImage { get; set; }
		public ImageAsset IconImage { get; set; }
		public UIColor BackgroundFilterColor { get; set; }

		internal void RaiseButtonAction(TouchEventArgs e)
		{
			if (ButtonAction != null)
				ButtonAction(this, e);
		}
	}

	public class ImageBox : Widget
	{
		public ImageBox()
		{
			Color = new UIColor(1f, 1f, 1f, 1f);
		}

		public ImageAsset Image { get; set; }
		public ImageScaleType ImageScaleType { get; set; }
		public NinePatchMargin NinePatchMargin { get; set; }
		public UIColor Color { get; set; }

		public UIColor GetColor()
		{
			return Color;
		}

		public void SetColor(UIColor color)
		{
			Color = color;
		}
	}

	/// <summary>
	/// A frame animation (the loader spinner); nothing is animated.
	/// </summary>
	public class AnimationImageBox : Widget
	{
		public ImageAsset Image { get; set; }
		public float FrameWidth { get; set; }
		public float FrameHeight { get; set; }
		public int FrameCount { get; set; }
		public float FrameInterval { get; set; }
		public bool Playing { get; private set; }

		public void Start()
		{
			Playing = true;
		}

		public void Stop()
		{
			Playing = false;
		}
	}

	/// <summary>
	/// Plays a UI animation file; the file is not opened and nothing moves.
	/// </summary>
	public class UIAnimationPlayer : Panel
	{
		public string FilePath { get; private set; }
		public bool Repeating { get; set; }
		public bool Playing { get; private set; }

		public UIAnimationPlayer(string filePath)
		{
			FilePath = filePath;
		}

		public void Play()
		{
			Playing = true;
		}

		public void Stop()
		{
			Playing = false;
		}
	}

	/// <summary>
	/// Children live on an inner panel at (PanelX, PanelY); a drag on the panel scrolls it (UISystem.Update).
	/// </summary>
	public class ScrollPanel : Widget
	{
		public float PanelX { get; set; }
		public float PanelY { get; set; }
		public float PanelWidth { get; set; }
		public float PanelHeight { get; set; }
		public UIColor PanelColor { get; set; }
		public bool HorizontalScroll { get; set; }
		public bool VerticalScroll { get; set; }
		public ScrollBarVisibility ScrollBarVisibility { get; set; }

		internal override float ChildOffsetX { get { return PanelX; } }
		internal override float ChildOffsetY { get { return PanelY; } }
		internal override bool ClipsChildren { get { return true; } }

		/// <summary>Scrolls by a drag of (dx, dy) pixels, kept within the inner panel.</summary>
		internal override bool ScrollBy(float dx, float dy)
		{
			if (HorizontalScroll)
				PanelX = Math.Min(0f, Math.Max(Math.Min(0f, Width - PanelWidth), PanelX + dx));
			if (VerticalScroll)
				PanelY = Math.Min(0f, Math.Max(Math.Min(0f, Height - PanelHeight), PanelY + dy));
			return HorizontalScroll || VerticalScroll;
		}
	}

	/// <summary>
	/// Pages side by side, one panel width apart; only the first is on screen (no paging gesture).
	/// </summary>
	public class PagePanel : Widget
	{
		private float width;

		public override float Width
		{
			get { return width; }
			set
			{
				width = value;
				layoutPages();
			}
		}

		internal override bool ClipsChildren { get { return true; } }

		public void AddPage(Widget page)
		{
			AddChildLast(page);
			layoutPages();
		}

		private void layoutPages()
		{
			int index = 0;
			foreach (Widget page in Children)
				page.X = index++ * width;
		}
	}
}
