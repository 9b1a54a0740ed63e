/*
 * Builds a tutorial dialog that shows one image, tutorial_swipeRight.png, over a transparent
 * background. The constructor calls InitializeWidget, which creates the ImageBox, sets
 * TiltDropEffect as HideEffect, assigns the image and lays out for horizontal orientation.
 * SetWidgetLayout holds fixed pixel positions and sizes for each orientation and records which
 * orientation it applied.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;

namespace TikiTerror.UI
{
	public class TutorialSwipeRight : Base.TutorialDialog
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
			// With alpha 0 the background filter adds no tint to the screen behind the dialog.
			this.BackgroundFilterColor = new UIColor(1f, 1f, 1f, 0f);
			#region Setup node hierarchy
			this.AddChildLast(tutImg);
			#endregion

			HideEffect = new TiltDropEffect();
			#region Setup properties
			tutImg.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial_swipeRight.png");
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
					tutImg.SetPosition(316f, 144f);
					tutImg.SetSize(200f, 200f);
					tutImg.Anchors = Anchors.None;
					tutImg.Visible = true;
					break;
				// Every orientation other than Vertical uses this 960 by 544 landscape layout, the
				// default applied at construction.
				default:
					this.SetPosition(0f, 0f);
					this.SetSize(960f, 544f);
					this.Anchors = Anchors.None;
					tutImg.SetPosition(48f, 71f);
					tutImg.SetSize(863f, 229f);
					tutImg.Anchors = Anchors.None;
					tutImg.Visible = true;
					break;
			}
			// Stored so that the show handlers can branch on the current layout.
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

		
		public TutorialSwipeRight() : base(null, null)
		{
			InitializeWidget();
		}
	}
}
