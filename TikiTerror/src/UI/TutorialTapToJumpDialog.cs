/*
 * Builds a tutorial dialog that shows the single image tutorial_tapToJump.png with a transparent
 * background filter. The constructor runs InitializeWidget, which creates the ImageBox, sets
 * TiltDropEffect as HideEffect, loads the image with Stretch scaling and applies the horizontal
 * layout. SetWidgetLayout stores fixed pixel placements for each orientation and records which one
 * it applied.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;

namespace TikiTerror.UI
{
	public class TutorialTapToJumpDialog : Base.TutorialDialog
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
			tutImg.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial_tapToJump.png");
			// Stretch fills the box's set size with the image, here 529 by 229 in landscape.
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
					tutImg.SetPosition(180f, 149f);
					tutImg.SetSize(200f, 200f);
					tutImg.Anchors = Anchors.None;
					tutImg.Visible = true;
					break;
				// Any orientation other than Vertical lands in this 960 by 544 landscape layout,
				// which is the one used at construction.
				default:
					this.SetPosition(0f, 0f);
					this.SetSize(960f, 544f);
					this.Anchors = Anchors.None;
					tutImg.SetPosition(200f, 44f);
					tutImg.SetSize(529f, 229f);
					tutImg.Anchors = Anchors.None;
					tutImg.Visible = true;
					break;
			}
			// Kept so that the show handlers can switch on the layout currently applied.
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

		
		public TutorialTapToJumpDialog() : base(null, null)
		{
			InitializeWidget();
		}
	}
}
