/*
 * Builds a tutorial dialog from three layers added in this order: a transparent content panel, a
 * black overlay at 80% opacity, and the image tutorial_getMorePowerUps.png, which is added last.
 * The constructor runs InitializeWidget with the horizontal layout. It then replaces the
 * TiltDropEffect set there with a FadeOutEffect, so this dialog fades out when it is hidden.
 * SetWidgetLayout places all three widgets at fixed pixel values for each orientation and records
 * which orientation it applied.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using TikiTerror.UI.Base;

namespace TikiTerror.UI
{
	public class TutorialGetMorePowerUpsDialog : TutorialDialog
	{
		#region Widget declarations
		
		
		
		private Panel contentPanel;
		private Panel blackOverlay;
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
			contentPanel = new Panel();
			contentPanel.Name = "contentPanel";
			blackOverlay = new Panel();
			blackOverlay.Name = "blackOverlay";
			tutImg = new ImageBox();
			tutImg.Name = "tutImg";
			#endregion
			// Unlike the other tutorial dialogs, the filter color here is black, though with alpha
			// 0 it is still fully transparent.
			this.BackgroundFilterColor = new UIColor(0f, 0f, 0f, 0f);
			#region Setup node hierarchy
			this.AddChildLast(contentPanel);
			this.AddChildLast(blackOverlay);
			this.AddChildLast(tutImg);
			#endregion

			HideEffect = new TiltDropEffect();
			#region Setup properties
			contentPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
			contentPanel.Clip = true;
			// An alpha of 0.8 darkens the screen behind with black while still letting it show
			// through faintly.
			blackOverlay.BackgroundColor = new UIColor(0f, 0f, 0f, 0.8f);
			blackOverlay.Clip = true;
			tutImg.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial_getMorePowerUps.png");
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
					contentPanel.SetPosition(288f, 407f);
					contentPanel.SetSize(100f, 100f);
					contentPanel.Anchors = Anchors.None;
					contentPanel.Visible = true;
					blackOverlay.SetPosition(472f, 252f);
					blackOverlay.SetSize(100f, 100f);
					blackOverlay.Anchors = Anchors.None;
					blackOverlay.Visible = true;
					tutImg.SetPosition(53f, 43f);
					tutImg.SetSize(200f, 200f);
					tutImg.Anchors = Anchors.None;
					tutImg.Visible = true;
					break;
				default:
					this.SetPosition(0f, 0f);
					// This landscape layout spans 1280 by 800, larger than the 960 by 544 used by
					// the other tutorial dialogs. Both panels cover that full area.
					this.SetSize(1280f, 800f);
					this.Anchors = Anchors.None;
					contentPanel.SetPosition(0f, 0f);
					contentPanel.SetSize(1280f, 800f);
					// With anchors on all four sides, the content panel keeps its edges tied to
					// the dialog's edges if the dialog is resized.
					contentPanel.Anchors = Anchors.Left | Anchors.Right | Anchors.Top | Anchors.Bottom;
					contentPanel.Visible = true;
					blackOverlay.SetPosition(0f, 0f);
					blackOverlay.SetSize(1280f, 800f);
					blackOverlay.Anchors = Anchors.None;
					blackOverlay.Visible = true;
					tutImg.SetPosition(323f, 170f);
					tutImg.SetSize(633f, 322f);
					tutImg.Anchors = Anchors.None;
					tutImg.Visible = true;
					break;
			}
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

		public TutorialGetMorePowerUpsDialog() : base(null, null)
		{
			InitializeWidget();
			// This must come after InitializeWidget, which assigns a TiltDropEffect; swapping the
			// two lines would let that assignment overwrite the fade.
			this.HideEffect = new FadeOutEffect();
		}
	}
}
