/*
 * Builds a tutorial dialog that shows one image, tutorial_userPowerUpsHelpRun.png, over a fully
 * transparent background filter. The constructor calls InitializeWidget, which creates the
 * ImageBox, sets TiltDropEffect as HideEffect, assigns the image and applies the horizontal layout
 * through SetWidgetLayout. That method holds fixed pixel positions and sizes for each orientation
 * and records which orientation it applied.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;

namespace TikiTerror.UI
{
	public class TutorialUserPowerUpsHelpRunDialog : Base.TutorialDialog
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
			// An alpha of 0 leaves the screen behind the dialog untinted.
			this.BackgroundFilterColor = new UIColor(1f, 1f, 1f, 0f);
			#region Setup node hierarchy
			this.AddChildLast(tutImg);
			#endregion

			HideEffect = new TiltDropEffect();
			#region Setup properties
			tutImg.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial_userPowerUpsHelpRun.png");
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
					tutImg.SetPosition(485f, 66f);
					tutImg.SetSize(200f, 200f);
					tutImg.Anchors = Anchors.None;
					tutImg.Visible = true;
					break;
				// Every orientation other than Vertical takes this 960 by 544 landscape layout,
				// which is the one the constructor applies.
				default:
					this.SetPosition(0f, 0f);
					this.SetSize(960f, 544f);
					this.Anchors = Anchors.None;
					tutImg.SetPosition(157f, 106f);
					tutImg.SetSize(646f, 383f);
					tutImg.Anchors = Anchors.None;
					tutImg.Visible = true;
					break;
			}
			// Stored so that the show handlers can branch on the layout in use.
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

		
		public TutorialUserPowerUpsHelpRunDialog() : base(null, null)
		{
			InitializeWidget();
		}
	}
}
