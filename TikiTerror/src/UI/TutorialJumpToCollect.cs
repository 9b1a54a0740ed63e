/*
 * Builds a tutorial dialog that shows one image, tutorial_jumpToCollect.png, with a fully
 * transparent background filter. The constructor runs InitializeWidget, which creates the
 * ImageBox, sets TiltDropEffect as HideEffect, loads the image with Stretch scaling and applies
 * the horizontal layout. SetWidgetLayout holds fixed pixel placements for each orientation and
 * stores the one it applied.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;

namespace TikiTerror.UI
{
	public class TutorialJumpToCollect : Base.TutorialDialog
	{
		#region Widget declarations
		
		
		private ImageBox tutImg;
		private LayoutOrientation _currentLayoutOrientation;
		
		#endregion
		
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		private void InitializeWidget(LayoutOrientation orientation)
		{
			#region Create UIControls and initialize defaults
			tutImg = new ImageBox();
			tutImg.Name = "tutImg";
			#endregion
			this.BackgroundFilterColor = new UIColor(1f, 1f, 1f, 0f);
			#region Setup node hierarchy
			this.AddChildLast(tutImg);
			#endregion

			HideEffect = new TiltDropEffect();
			#region Setup properties
			tutImg.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial_jumpToCollect.png");
			// Stretch makes the image fill whatever size the box is given, here 951 by 229 in
			// landscape.
			tutImg.ImageScaleType = ImageScaleType.Stretch;
			#endregion
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}
		
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch(orientation)
			{
				case LayoutOrientation.Vertical:
					this.SetPosition(0f, 0f);
					this.SetSize(544f, 960f);
					this.Anchors = Anchors.None;
					tutImg.SetPosition(296f, 138f);
					tutImg.SetSize(200f, 200f);
					tutImg.Anchors = Anchors.None;
					tutImg.Visible = true;
					break;
				// Every orientation other than Vertical falls through to this 960 by 544 landscape
				// layout, which is the one the constructor uses.
				default:
					this.SetPosition(0f, 0f);
					this.SetSize(960f, 544f);
					this.Anchors = Anchors.None;
					tutImg.SetPosition(4f, 61f);
					tutImg.SetSize(951f, 229f);
					tutImg.Anchors = Anchors.None;
					tutImg.Visible = true;
					break;
			}
			// Remembered so that the show handlers can switch on the layout in use.
			_currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage()
		{
		}
		
		private void onShowing(object sender, EventArgs e)
		{
			switch(_currentLayoutOrientation)
			{
				default:
					break;
			}
		}
		
		private void onShown(object sender, EventArgs e)
		{
			switch(_currentLayoutOrientation)
			{
				default:
					break;
			}
		}

		
		public TutorialJumpToCollect() : base(null, null)
		{
			InitializeWidget();
		}
	}
}
