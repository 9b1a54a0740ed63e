/*
 * A list item that shows the credits image. Creator gives a list a factory that builds fresh
 * items. The constructor uses the horizontal layout, where the item and the image are both 299 by
 * 530 and the image sits at the origin. UpdateLanguage and the two effect methods do nothing in
 * either orientation.
 */
namespace TikiTerror.UI
{
	
	using Sce.PlayStation.Core;
	using Sce.PlayStation.HighLevel.UI;
	using TikiTerror.UI;
	using TikiTerror.UI.Control;
	
	public class CreditPanelItem : ListPanelItem
	{
		private ImageBox creditImg;
		private LayoutOrientation _currentLayoutOrientation;

		private void InitializeWidget()
		{
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}

		private void InitializeWidget(LayoutOrientation orientation)
		{
			// Instantiate all widgets
			this.creditImg = new ImageBox();
			this.creditImg.Name = "creditImg";
			
			// Construct the hierarchy
			this.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
			this.AddChildLast(this.creditImg);
			// Set property
			this.creditImg.Image = new ImageAsset("/Application/assets/UI/Credits/credits_txt.png");
			this.creditImg.ImageScaleType = ImageScaleType.Center;
			
			// Set layout orientation
			this.SetWidgetLayout(orientation);
			
			// Update language
			this.UpdateLanguage();
		}
		
		/// <summary>
		/// The vertical case gives a 544x960 item with a 200x200 image at 140,81. The stored
		/// orientation is read only by the effect methods, whose branches are empty.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation) {
				case LayoutOrientation.Vertical:
					this.SetSize(544f, 960f);
					this.Anchors = Anchors.None;
					this.creditImg.SetPosition(140f, 81f);
					this.creditImg.SetSize(200f, 200f);
					this.creditImg.Anchors = Anchors.None;
					this.creditImg.Visible = true;
					break;
				default:
					this.SetSize(299f, 530f);
					this.Anchors = Anchors.None;
					this.creditImg.SetPosition(0f, 0f);
					this.creditImg.SetSize(299f, 530f);
					this.creditImg.Anchors = Anchors.None;
					this.creditImg.Visible = true;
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

		/// <summary>
		/// Each call returns a new item, already laid out horizontally by its constructor.
		/// </summary>
		public static ListPanelItem Creator()
		{
			return new CreditPanelItem();
		}

		public CreditPanelItem()
		{
			// Widget Initialization
			this.InitializeWidget();
		}
	}
}
