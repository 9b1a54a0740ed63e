/*
 * Displays one image box, with no image assigned yet, inside a clipped panel that has a fully
 * transparent grey background, and sizes both by layout orientation. The constructor builds the
 * horizontal layout, and SetWidgetLayout can later switch it. Vertical makes the panel 544 by 960
 * and puts a 200 by 200 image at (51, -27). Any other orientation makes the panel 251 by 271 with
 * the image filling it. The chosen orientation is kept so the effect methods can branch on it.
 */
namespace TikiTerror.UI
{
	using Sce.PlayStation.Core;
	using Sce.PlayStation.Core.Graphics;
	using Sce.PlayStation.HighLevel.UI;
	
	public class BlankPanelTemplate : Panel
	{
        private ImageBox containerImg;
        /// <summary>
        /// Holds the orientation last applied by SetWidgetLayout, which InitializeDefaultEffect and
        /// StartDefaultEffect switch on.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation = LayoutOrientation.Horizontal;
		
		private void InitializeWidget()
		{
            this.InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		private void InitializeWidget(LayoutOrientation orientation)
		{		
			containerImg = new ImageBox();
			
			containerImg.Name = "containerImg";
			// The alpha of 0 makes this grey background fully transparent.
			this.BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.6f, 0.6f, 0.6f, 0.0f);
			// Clipping cuts off the part of the image that the vertical layout places above the
			// panel's top edge at y = -27.
			this.Clip = true;
			this.AddChildLast(containerImg);
			containerImg.Image = null;
			containerImg.ImageScaleType = ImageScaleType.Stretch;
			// This must come after containerImg is created, because SetWidgetLayout sets that
			// box's position and size.
			this.SetWidgetLayout(orientation);
			this.UpdateLanguage();
		}
		
		public void SetWidgetLayout(LayoutOrientation orientation)
		{		
			switch (orientation)
			{
            case LayoutOrientation.Vertical:
            {
                this.SetSize(544f, 960f);
                this.Anchors = Anchors.None;

                containerImg.SetPosition(51f,-27f);
                containerImg.SetSize(200f,200f);
                containerImg.Anchors = Anchors.None;
                containerImg.Visible = true;

				break;
			}
            // Horizontal and any other non-vertical value take this branch.
            default:
			{
                this.SetSize(251f, 271f);
                this.Anchors = Anchors.None;

                containerImg.SetPosition(0f,0f);
                containerImg.SetSize(251f,271f);
                containerImg.Anchors = Anchors.None;
                containerImg.Visible = true;

                break;
			}
			}
			this._currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage()
		{
		}
		
		public void InitializeDefaultEffect()
		{
			var currentOrientation = this._currentLayoutOrientation;
			switch (currentOrientation)
			{
            case LayoutOrientation.Vertical:
			{

                break;
			}
            default:
			{
				break;
			}
			}
		}
		
		public void StartDefaultEffect()
		{
			var currentOrientation = this._currentLayoutOrientation;
			switch (currentOrientation)
			{
            case LayoutOrientation.Vertical:
			{

                break;
			}
            default:
			{
                break;
			}
			}
		}
		
		public BlankPanelTemplate()
		{			
			this.InitializeWidget();
		}		
	}
}
