/*
 * A transparent, clipped panel holding one credits image, laid out horizontally by its
 * constructor. UpdateLanguage and both effect methods have no effect in either orientation.
 * Because Clip is set, any part of the image outside the panel's bounds is not drawn.
 */
namespace TikiTerror.UI
{
	using Sce.PlayStation.Core;
	using Sce.PlayStation.HighLevel.UI;
	using TikiTerror.Achievement;
	using TikiTerror.UI;
	using TikiTerror.UI.Control;
	
	public class CreditsPanel : Panel
	{
		private ImageBox creditsImg;
		private LayoutOrientation _currentLayoutOrientation;
		private void InitializeWidget()
		{
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}

		

		private void InitializeWidget(LayoutOrientation orientation)
		{
			// Instantiate all widgets
			this.creditsImg = new ImageBox();
			this.creditsImg.Name = "creditsImg";
			
			// Construct the hierarchy
			this.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
			this.Clip = true;
			this.AddChildLast(this.creditsImg);
			// Set property
			this.creditsImg.Image = new ImageAsset("/Application/assets/UI/Credits/credits_txt.png");
			this.creditsImg.ImageScaleType = ImageScaleType.Center;
			
			// Set layout orientation
			this.SetWidgetLayout(orientation);
			
			// Update language
			this.UpdateLanguage();
		}
		
		/// <summary>
		/// The vertical case uses a 544x960 panel with a 200x200 image at 257,124. The orientation
		/// stored at the end is read only by the empty effect switches.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation) {
				case LayoutOrientation.Vertical:
					this.SetSize(544f, 960f);
					this.Anchors = Anchors.None;
					this.creditsImg.SetPosition(257f, 124f);
					this.creditsImg.SetSize(200f, 200f);
					this.creditsImg.Anchors = Anchors.None;
					this.creditsImg.Visible = true;
					break;
				default:
					// The image is placed 50 down and is 1379 tall, so it ends at 1429. That
					// leaves 1480 − 1429 = 51 of empty panel below it, while the image spans the
					// full 585 width.
					this.SetSize(585f, 1480f);
					this.Anchors = Anchors.None;
					this.creditsImg.SetPosition(0f, 50f);
					this.creditsImg.SetSize(585f, 1379f);
					this.creditsImg.Anchors = Anchors.None;
					this.creditsImg.Visible = true;
					break;
			}
			this._currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage()
		{
		}
		
		public void InitializeDefaultEffect()
		{
			switch (_currentLayoutOrientation) {
				case LayoutOrientation.Vertical:
					break;
				default:
					break;
			}
		}
		public void StartDefaultEffect()
		{
			switch (_currentLayoutOrientation) {
				case LayoutOrientation.Vertical:
					break;
				default:
					break;
			}
		}

		public CreditsPanel()
		{
			// Widget Initialization
			this.InitializeWidget();
		}

	}
}
