/*
 * Builds a tutorial dialog that shows the single image tutorial_swipeDownToSlide.png over a
 * transparent background. The constructor calls InitializeWidget, which creates the ImageBox, sets
 * a TiltDropEffect as HideEffect, loads the image and then applies the horizontal layout through
 * SetWidgetLayout. SetWidgetLayout places the widgets at fixed pixel positions and sizes for each
 * orientation and records which orientation it applied.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;

namespace TikiTerror.UI
{
	public class TutoriaSwipeDownToSlide : Base.TutorialDialog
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
			// An alpha of 0 makes the background filter fully transparent, so the screen behind
			// the dialog is not tinted.
			this.BackgroundFilterColor = new UIColor(1f, 1f, 1f, 0f);
			#region Setup node hierarchy
			this.AddChildLast(tutImg);
			#endregion

			HideEffect = new TiltDropEffect();
			#region Setup properties
			tutImg.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial_swipeDownToSlide.png");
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
					tutImg.SetPosition(-82f, 31f);
					tutImg.SetSize(200f, 200f);
					tutImg.Anchors = Anchors.None;
					tutImg.Visible = true;
					break;
				// Every orientation other than Vertical gets this 960 by 544 landscape layout,
				// which is also the one the constructor uses.
				default:
					this.SetPosition(0f, 0f);
					this.SetSize(960f, 544f);
					this.Anchors = Anchors.None;
					tutImg.SetPosition(72f, 47f);
					tutImg.SetSize(815f, 330f);
					tutImg.Anchors = Anchors.None;
					tutImg.Visible = true;
					break;
			}
			// Kept so that the show handlers can branch on the layout currently in use.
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

		
		public TutoriaSwipeDownToSlide() : base(null, null)
		{
			InitializeWidget();
		}
	}
}
