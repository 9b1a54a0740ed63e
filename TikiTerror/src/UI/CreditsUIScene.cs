/*
 * Builds a credits dialog scene and reports when its close button is pressed. The constructor
 * first creates the widget tree: a black overlay and a transparent container holding a leaf panel
 * and a content panel, whose window stacks a background, a vertically scrolling credits panel, a
 * frame, the close button and a title image. It then lays the tree out for landscape and hands the
 * container, leaf panel, overlay and close button to a dialog animation control. Pressing the
 * close button raises OnClose; the scene only notifies and leaves the response to its subscribers.
 * The file also declares an event-args type carrying a selected index.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using elsavex.Util;

namespace TikiTerror.UI
{
	/// <summary>
	/// Event data carrying one integer index, which the handler reads from the public field.
	/// </summary>
	public class JewelPackSelectedEventArgs : EventArgs
	{
		public int SelectedIndex;
	}

	public class CreditsUIScene : Scene
	{
		private Panel blackOverlayPanel;
		private Panel Panel_1;
		private Panel leafPanel;
		private Panel contentPanel;
		private Panel window;
		private ImageBox bgImg;
		private ScrollPanel creditsScrollPanel;
		private ImageBox frameImg;
		private Button closeBtn;
		private ImageBox titleImg;
		/// <summary>
		/// Records the last orientation passed to SetWidgetLayout, so onShowing and onShown can
		/// branch on it later.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

        /// <summary>
        /// Public so owners of the scene can reach the animation control built in the constructor.
        /// </summary>
        public TikiTerror.UI.Control.DialogAnimationControl dialogAnim;	

        #region Widget Setup

        /// <summary>
        /// This is a generated method.
        /// Any modifications could possibly become lost.
        /// </summary>
        private void InitializeWidget(){
            // The parameterless form always builds the landscape layout.
            this.InitializeWidget(LayoutOrientation.Landscape);
        }

        /// <summary>
        /// This is a generated method.
        /// Any modifications could possibly become lost.
        /// </summary>
        private void InitializeWidget(LayoutOrientation orientation){
            // Every widget is created and named before any is added or styled, because later lines
            // link widgets that must already exist.
            this.blackOverlayPanel = new Panel();
            this.blackOverlayPanel.Name = "blackOverlayPanel";
            this.Panel_1 = new Panel();
            this.Panel_1.Name = "Panel_1";
            this.leafPanel = new Panel();
            this.leafPanel.Name = "leafPanel";
            this.contentPanel = new Panel();
            this.contentPanel.Name = "contentPanel";
            this.window = new Panel();
            this.window.Name = "window";
            this.bgImg = new ImageBox();
            this.bgImg.Name = "bgImg";
            this.creditsScrollPanel = new ScrollPanel();
            this.creditsScrollPanel.Name = "creditsScrollPanel";
            this.frameImg = new ImageBox();
            this.frameImg.Name = "frameImg";
            this.closeBtn = new Button();
            this.closeBtn.Name = "closeBtn";
            this.titleImg = new ImageBox();
            this.titleImg.Name = "titleImg";
            // Only the overlay and Panel_1 sit directly under the root. Panel_1 is added second,
            // so the dialog draws over the overlay.
            this.RootWidget.AddChildLast(this.blackOverlayPanel);
            this.RootWidget.AddChildLast(this.Panel_1);
            this.blackOverlayPanel.BackgroundColor = new UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            this.blackOverlayPanel.Clip = true;
            // An alpha of 0 makes this container transparent, so only its children are visible.
            this.Panel_1.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0.0f);
            this.Panel_1.Clip = true;
            this.Panel_1.AddChildLast(this.leafPanel);
            this.Panel_1.AddChildLast(this.contentPanel);
            this.leafPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0.0f);
            this.leafPanel.Clip = true;
            this.contentPanel.BackgroundColor = new UIColor(0.0f, 0.0f, 0.0f, 0.0f);
            this.contentPanel.Clip = true;
            this.contentPanel.AddChildLast(this.window);
            this.window.BackgroundColor = new UIColor(0.0f, 0.0f, 0.0f, 0.0f);
            this.window.Clip = true;
            // Children are drawn in the order they are added. The frame therefore covers the
            // credits area's edges, and the close button and title sit on top of the frame.
            this.window.AddChildLast(this.bgImg);
            this.window.AddChildLast(this.creditsScrollPanel);
            this.window.AddChildLast(this.frameImg);
            this.window.AddChildLast(this.closeBtn);
            this.window.AddChildLast(this.titleImg);
            this.bgImg.Image = new ImageAsset("/Application/assets/UI/Shared/canvas_bg.png");
            this.bgImg.ImageScaleType = ImageScaleType.Stretch;
            
            // Scrolling is vertical only and the scroll bar is hidden, so the list moves by
            // dragging.
            this.creditsScrollPanel.HorizontalScroll = false;
            this.creditsScrollPanel.VerticalScroll = true;
            this.creditsScrollPanel.ScrollBarVisibility = ScrollBarVisibility.Invisible;

            // The scrollable area takes the credits panel's own size, so the scroll range matches
            // its content. Offsets of 0 start the view at the top-left.
            CreditsPanel cp = new CreditsPanel();
            this.creditsScrollPanel.PanelWidth = cp.Width;
            this.creditsScrollPanel.PanelHeight = cp.Height;
            this.creditsScrollPanel.PanelX = 0;
            this.creditsScrollPanel.PanelY = 0;
            this.creditsScrollPanel.AddChildLast(cp);

            this.frameImg.Image = new ImageAsset("/Application/assets/UI/Shared/bamboo_frame.png");
            this.frameImg.ImageScaleType = ImageScaleType.Stretch;
            this.closeBtn.TextColor = new UIColor(0.0f, 0.0f, 0.0f, 1.0f);
            this.closeBtn.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
            this.closeBtn.Style = ButtonStyle.Custom;
            // The normal and pressed states use the same image. Zero nine-patch margins leave no
            // fixed border, so the image stretches as a whole to the button size.
            this.closeBtn.CustomImage = new CustomButtonImageSettings{
                BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/closeBtn.png"), 
                BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/closeBtn.png"), 
                BackgroundDisabledImage = null, 
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0), 
                };
            this.titleImg.Image = new ImageAsset("/Application/assets/UI/Credits/credits_title.png");
            this.titleImg.ImageScaleType = ImageScaleType.Stretch;
            // Layout runs after all properties are set; UpdateLanguage then sets the scene title.
            this.SetWidgetLayout(orientation);
            UpdateLanguage();
        }
        
        /// <summary>
        /// This is a generated method.
        /// Any modifications could possibly become lost.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation){
            // Only Portrait gets its own branch. Every other orientation, including Landscape,
            // uses the default branch and a 960x544 design size.
            switch (orientation) {
                case LayoutOrientation.Portrait:
                    this.DesignWidth = 544;
                    this.DesignHeight = 960;
                    this.blackOverlayPanel.SetPosition(422, 162);
                    this.blackOverlayPanel.SetSize(100f, 100f);
                    this.blackOverlayPanel.Anchors = Anchors.None;
                    this.blackOverlayPanel.Visible = true;
                    this.Panel_1.SetPosition(72, 189);
                    this.Panel_1.SetSize(100f, 100f);
                    this.Panel_1.Anchors = Anchors.None;
                    this.Panel_1.Visible = true;
                    this.leafPanel.SetPosition(396, 315);
                    this.leafPanel.SetSize(100f, 100f);
                    this.leafPanel.Anchors = Anchors.None;
                    this.leafPanel.Visible = true;
                    this.contentPanel.SetPosition(-7, 110);
                    this.contentPanel.SetSize(100f, 100f);
                    this.contentPanel.Anchors = Anchors.None;
                    this.contentPanel.Visible = true;
                    this.window.SetPosition(463, 203);
                    this.window.SetSize(100f, 100f);
                    this.window.Anchors = Anchors.None;
                    this.window.Visible = true;
                    this.bgImg.SetPosition(389, 87);
                    this.bgImg.SetSize(200f, 200f);
                    this.bgImg.Anchors = Anchors.None;
                    this.bgImg.Visible = true;
                    this.creditsScrollPanel.SetPosition(434, 292);
                    this.creditsScrollPanel.SetSize(100f, 50f);
                    this.creditsScrollPanel.Anchors = Anchors.None;
                    this.creditsScrollPanel.Visible = true;
                    this.frameImg.SetPosition(216, 155);
                    this.frameImg.SetSize(200f, 200f);
                    this.frameImg.Anchors = Anchors.None;
                    this.frameImg.Visible = true;
                    this.closeBtn.SetPosition(26, 12);
                    this.closeBtn.SetSize(214f, 56f);
                    this.closeBtn.Anchors = Anchors.None;
                    this.closeBtn.Visible = true;
                    this.titleImg.SetPosition(365, -47);
                    this.titleImg.SetSize(200f, 200f);
                    this.titleImg.Anchors = Anchors.None;
                    this.titleImg.Visible = true;
                    break;
                default:
                    this.DesignWidth = 960;
                    this.DesignHeight = 544;
                    this.blackOverlayPanel.SetPosition(0, 0);
                    this.blackOverlayPanel.SetSize(960f, 544f);
                    this.blackOverlayPanel.Anchors = Anchors.None;
                    this.blackOverlayPanel.Visible = true;
                    this.Panel_1.SetPosition(0, 0);
                    this.Panel_1.SetSize(960f, 544f);
                    this.Panel_1.Anchors = Anchors.None;
                    this.Panel_1.Visible = true;
                    // The leaf panel starts at (18,-8) and is 964x612. Its right edge reaches 982
                    // and its bottom reaches 604, past the 960x544 scene, so it overhangs the
                    // screen edges.
                    this.leafPanel.SetPosition(18, -8);
                    this.leafPanel.SetSize(964f, 612f);
                    this.leafPanel.Anchors = Anchors.Height | Anchors.Width;
                    this.leafPanel.Visible = true;
                    this.contentPanel.SetPosition(0, 0);
                    this.contentPanel.SetSize(960f, 544f);
                    this.contentPanel.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
                    this.contentPanel.Visible = true;
                    // The window starts at x=110 and is 748 wide, ending at 858. That leaves 110
                    // px on the left and 102 px on the right within the 960 px width.
                    this.window.SetPosition(110, 0);
                    this.window.SetSize(748f, 544f);
                    this.window.Anchors = Anchors.Height | Anchors.Width;
                    this.window.Visible = true;
                    this.bgImg.SetPosition(34, 71);
                    this.bgImg.SetSize(679f, 409f);
                    this.bgImg.Anchors = Anchors.None;
                    this.bgImg.Visible = true;
                    // Inside the window, the credits area spans x 79 to 670 and y 73 to 479. It
                    // lies within the background's x 34 to 713 and y 71 to 480.
                    this.creditsScrollPanel.SetPosition(79, 73);
                    this.creditsScrollPanel.SetSize(591f, 406f);
                    this.creditsScrollPanel.Anchors = Anchors.None;
                    this.creditsScrollPanel.Visible = true;
                    this.frameImg.SetPosition(0, 47);
                    this.frameImg.SetSize(748f, 469f);
                    this.frameImg.Anchors = Anchors.None;
                    this.frameImg.Visible = true;
                    // The close button starts at x=668 and is 80 wide, so its right edge is 748,
                    // the window's right edge. The Top|Right anchors keep it at that corner.
                    this.closeBtn.SetPosition(668, 31);
                    this.closeBtn.SetSize(80f, 80f);
                    this.closeBtn.Anchors = Anchors.Top | Anchors.Right;
                    this.closeBtn.Visible = true;
                    this.titleImg.SetPosition(207, 19);
                    this.titleImg.SetSize(335f, 79f);
                    this.titleImg.Anchors = Anchors.None;
                    this.titleImg.Visible = true;
                    break;
            }
            
            // Stored only after the widgets are placed, so the field always matches the layout
            // that was applied.
            this._currentLayoutOrientation = orientation;
            
        }
        
        /// <summary>
        /// This is a generated method.
        /// Any modifications could possibly become lost.
        /// </summary>
        public void UpdateLanguage() {
            // The title is a fixed string, so calling this again changes nothing.
            this.Title = "Credits";
        }
        
        #endregion
        
        /// <summary>
        /// This is a generated method.
        /// Any modifications could possibly become lost.
        /// </summary>
        private void onShowing(object sender, EventArgs e) {
            // Reads the orientation stored by SetWidgetLayout. Both branches are empty, so the
            // scene's state is unchanged whichever case matches.
            LayoutOrientation orientation = this._currentLayoutOrientation;
            switch (orientation) {
                case LayoutOrientation.Portrait:
                    break;
                case LayoutOrientation.Landscape:
                    break;
            }
            
        }
        
        /// <summary>
        /// This is a generated method.
        /// Any modifications could possibly become lost.
        /// </summary>
        private void onShown(object sender, EventArgs e) {
            LayoutOrientation orientation = this._currentLayoutOrientation;
            switch (orientation) {
                case LayoutOrientation.Portrait:
                    break;
                case LayoutOrientation.Landscape:
                    break;
            }
            
        }

        /// <summary>
        /// Raised from the close button's action with the scene as sender.
        /// </summary>
        public event EventHandler OnClose;

		public CreditsUIScene()
		{
			// Must run first: the lines below use closeBtn, frameImg and the panels, which are
			// null until InitializeWidget creates them.
			InitializeWidget();

			new TikiTerror.UI.Control.SimpleButtonController(this.closeBtn);
            // The frame lies over the credits area. Turning off its touch response keeps it from
            // responding to touches in that region.
            this.frameImg.TouchResponse = false;
			// Receives the dialog container, leaf panel, overlay and close button, so it is
			// created only after the tree exists.
			this.dialogAnim = new TikiTerror.UI.Control.DialogAnimationControl( this.Panel_1, 
			                                                         this.leafPanel, 
			                                                         this.blackOverlayPanel, 
			                                                         new Button[]{ this.closeBtn },
			                                                         true);
			// The close handler is attached last, after the button controller and animation
			// control are set up on the same button.
			this.addBtnListeners();
		}

		/// <summary>
		/// Each call adds another subscription, so calling this twice would raise OnClose twice per
		/// press.
		/// </summary>
		private void addBtnListeners(){
			this.closeBtn.ButtonAction += HandleCloseBtnButtonAction;
		}
		
		/// <summary>
		/// Detaches the same handler that addBtnListeners attached; calling it without a matching
		/// add leaves the button unchanged.
		/// </summary>
		private void removeBtnListeners(){
			this.closeBtn.ButtonAction -= HandleCloseBtnButtonAction;
		}
		
		void HandleCloseBtnButtonAction (object sender, TouchEventArgs e)
		{
			// Forwards the press as OnClose with this scene as sender; the touch arguments are not
			// passed on.
			EventUtil.NotifyEvent(this.OnClose, this);
		}

	}
}
