/*
 * Builds the achievements scene's widget tree in code, places it for landscape or portrait, and
 * sets the scene title. InitializeWidget creates and names each widget and nests them: the overlay
 * and dialog panel sit at the root, then the leaf and content panels, then an inner panel holding
 * the background, list, title and back button. It applies images and list settings and ends by
 * calling SetWidgetLayout and UpdateLanguage. SetWidgetLayout records the chosen orientation in
 * _currentLayoutOrientation, which the onShowing and onShown handlers switch on.
 */
namespace TikiTerror.UI
{
	using System;
	using Sce.PlayStation.HighLevel.UI;
    using TikiTerror.UI.Control;


	/// <summary>
	/// AchievementsUISceneクラスです。
	/// </summary>
	public partial class AchievementsUIScene : Scene
	{
		Panel blackOverlayPanel;

		Panel Panel_1;

		Panel leafPanel;

		Panel contentPanel;

		Panel panel;

		ImageBox bgImg;

		ListPanel achievementList;

		ImageBox titleImg;

		Button backBtn;

        /// <summary>
        /// Public so other code can reach the animation control that the constructor builds from
        /// Panel_1, leafPanel, blackOverlayPanel and backBtn.
        /// </summary>
        public DialogAnimationControl dialogAnim;

		LayoutOrientation _currentLayoutOrientation;

		void InitializeWidget()
		{
			// The parameterless form lays out for landscape.
			InitializeWidget(LayoutOrientation.Landscape);
		}

		void InitializeWidget(LayoutOrientation orientation)
		{
				blackOverlayPanel = new Panel();
		blackOverlayPanel.Name = "blackOverlayPanel";
		Panel_1 = new Panel();
		Panel_1.Name = "Panel_1";
		leafPanel = new Panel();
		leafPanel.Name = "leafPanel";
		contentPanel = new Panel();
		contentPanel.Name = "contentPanel";
		panel = new Panel();
		panel.Name = "panel";
		bgImg = new ImageBox();
		bgImg.Name = "bgImg";
		achievementList = new ListPanel();
		achievementList.Name = "achievementList";
		titleImg = new ImageBox();
		titleImg.Name = "titleImg";
		backBtn = new Button();
		backBtn.Name = "backBtn";

		// Children are added in drawing order, so later ones sit on top: the opaque black overlay
		// goes first and the dialog panel over it, and inside panel the background is drawn first
		// and the back button last.
		RootWidget.AddChildLast(blackOverlayPanel);
		RootWidget.AddChildLast(Panel_1);
		blackOverlayPanel.BackgroundColor = new UIColor( 0f, 0f, 0f, 1f );
		blackOverlayPanel.Clip = true;
		// An alpha of 0 makes the container panels transparent, so only the overlay and the images
		// show.
		Panel_1.BackgroundColor = new UIColor( 0f, 0f, 0f, 0f );
		Panel_1.Clip = true;
		Panel_1.AddChildLast(leafPanel);
		Panel_1.AddChildLast(contentPanel);
		leafPanel.BackgroundColor = new UIColor( 0f, 0f, 0f, 0f );
		leafPanel.Clip = true;
		contentPanel.BackgroundColor = new UIColor( 0f, 0f, 0f, 0f );
		contentPanel.Clip = true;
		contentPanel.AddChildLast(panel);
		panel.BackgroundColor = new UIColor( 0f, 0f, 0f, 0f );
		panel.Clip = true;
		panel.AddChildLast(bgImg);
		panel.AddChildLast(achievementList);
		panel.AddChildLast(titleImg);
		panel.AddChildLast(backBtn);
		bgImg.Image = new ImageAsset( "/Application/assets/UI/Achievement/achievement_bg.png" );
		bgImg.ImageScaleType = ImageScaleType.Stretch;
		achievementList.ScrollBarVisibility = Sce.PlayStation.HighLevel.UI.ScrollBarVisibility.Invisible;
		achievementList.ShowItemBorder = false;
		achievementList.ShowSection = false;
		achievementList.ShowEmptySection = false;
		achievementList.SetListItemCreator(AchievementsListPanelItem.Creator);
		titleImg.Image = new ImageAsset( "/Application/assets/UI/Achievement/achievements_title.png" );
		titleImg.ImageScaleType = ImageScaleType.Stretch;
		backBtn.TextColor = new UIColor( 0f, 0f, 0f, 1f );
		backBtn.TextFont = new UIFont( Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular );
		backBtn.Style = ButtonStyle.Custom;
		// The same image is used for the normal and pressed states, so the button looks the same
		// while pressed.
		backBtn.CustomImage = new CustomButtonImageSettings{
			BackgroundNormalImage = new ImageAsset( "/Application/assets/UI/Achievement/achievement_closeBtn.png" ),
			BackgroundPressedImage = new ImageAsset( "/Application/assets/UI/Achievement/achievement_closeBtn.png" ),
			BackgroundDisabledImage = null,
			BackgroundNinePatchMargin = new NinePatchMargin(0,0,0,0),
		};

			
			// Layout runs only after the tree is built, because it positions widgets that must
			// already exist.
			SetWidgetLayout(orientation);
			
			UpdateLanguage();

		}
		
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch(orientation)
			{
			case LayoutOrientation.Portrait:
				DesignWidth = 544f;
				DesignHeight = 960f;
				blackOverlayPanel.SetPosition(476f, 273f);
				blackOverlayPanel.SetSize(100f, 100f);
				blackOverlayPanel.Anchors = Anchors.None;
				blackOverlayPanel.Visible = true;
				Panel_1.SetPosition(476f, 273f);
				Panel_1.SetSize(100f, 100f);
				Panel_1.Anchors = Anchors.None;
				Panel_1.Visible = true;
				leafPanel.SetPosition(476f, 273f);
				leafPanel.SetSize(100f, 100f);
				leafPanel.Anchors = Anchors.None;
				leafPanel.Visible = true;
				contentPanel.SetPosition(373f, 134f);
				contentPanel.SetSize(100f, 100f);
				contentPanel.Anchors = Anchors.None;
				contentPanel.Visible = true;
				panel.SetPosition(516f, 206f);
				panel.SetSize(100f, 100f);
				panel.Anchors = Anchors.None;
				panel.Visible = true;
				bgImg.SetPosition(300f, 36f);
				bgImg.SetSize(200f, 200f);
				bgImg.Anchors = Anchors.None;
				bgImg.Visible = true;
				achievementList.SetPosition(63f, 98f);
				achievementList.SetSize(854f, 400f);
				achievementList.Anchors = Anchors.None;
				achievementList.Visible = true;
				titleImg.SetPosition(345f, 161f);
				titleImg.SetSize(200f, 200f);
				titleImg.Anchors = Anchors.None;
				titleImg.Visible = true;
				backBtn.SetPosition(17f, 12f);
				backBtn.SetSize(214f, 56f);
				backBtn.Anchors = Anchors.None;
				backBtn.Visible = true;
				break;
			case LayoutOrientation.Landscape:
			default:
				// The landscape design size is 960 by 544, and the overlay fills it from the
				// origin.
				DesignWidth = 960f;
				DesignHeight = 544f;
				blackOverlayPanel.SetPosition(0f, 0f);
				blackOverlayPanel.SetSize(960f, 544f);
				blackOverlayPanel.Anchors = Anchors.None;
				blackOverlayPanel.Visible = true;
				Panel_1.SetPosition(10f, 10f);
				Panel_1.SetSize(960f, 544f);
				Panel_1.Anchors = Anchors.None;
				Panel_1.Visible = true;
				// leafPanel is larger than Panel_1 (964 by 612, starting at y -18), and Panel_1
				// clips it to its own 960 by 544 bounds.
				leafPanel.SetPosition(8f, -18f);
				leafPanel.SetSize(964f, 612f);
				leafPanel.Anchors = Anchors.Height|Anchors.Width;
				leafPanel.Visible = true;
				// The -10 offset cancels Panel_1's +10 position, so the content area starts at the
				// screen origin: 10 + (-10) = 0 on both axes.
				contentPanel.SetPosition(-10f, -10f);
				contentPanel.SetSize(960f, 544f);
				contentPanel.Anchors = Anchors.Top|Anchors.Bottom|Anchors.Left|Anchors.Right;
				contentPanel.Visible = true;
				panel.SetPosition(101f, 33f);
				panel.SetSize(748f, 486f);
				panel.Anchors = Anchors.Height|Anchors.Width;
				panel.Visible = true;
				bgImg.SetPosition(45f, 42f);
				bgImg.SetSize(679f, 409f);
				bgImg.Anchors = Anchors.Top|Anchors.Height|Anchors.Width;
				bgImg.Visible = true;
				// The list spans x 76 to 693, which keeps it inside the background image at x 45
				// to 724 of panel.
				achievementList.SetPosition(76f, 49f);
				achievementList.SetSize(617f, 400f);
				achievementList.Anchors = Anchors.Top|Anchors.Height|Anchors.Width;
				achievementList.Visible = true;
				// The title image covers the whole 748 by 486 panel, which is why the constructor
				// turns off its touch response.
				titleImg.SetPosition(0f, 0f);
				titleImg.SetSize(748f, 486f);
				titleImg.Anchors = Anchors.Top|Anchors.Height|Anchors.Width;
				titleImg.Visible = true;
				// The right edge is 669 + 79 = 748, which equals panel's width, so the close
				// button sits flush with panel's top right corner.
				backBtn.SetPosition(669f, 0f);
				backBtn.SetSize(79f, 80f);
				backBtn.Anchors = Anchors.Top|Anchors.Height|Anchors.Right|Anchors.Width;
				backBtn.Visible = true;
				break;
			}
			// Stored so the show handlers below can branch on the last applied layout.
			_currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage()
		{
			// The title is a fixed English string whatever the language.
			Title = "Achievements";
		}
		
		#region Event Handlers

		private void onShowing( object sender, EventArgs e )
		{
			// Every branch here and in onShown takes no action.
			switch(_currentLayoutOrientation)
			{
			case LayoutOrientation.Portrait:
				break;
			case LayoutOrientation.Landscape:
				break;
			default:
				break;
			}
		}

		private void onShown( object sender, EventArgs e )
		{
			switch(_currentLayoutOrientation)
			{
			case LayoutOrientation.Portrait:
				break;
			case LayoutOrientation.Landscape:
				break;
			default:
				break;
			}
		}
		#endregion
	}
}
