/*
 * Builds the main menu scene: the constructor creates and lays out every widget, wraps the jewel
 * label in a JewelDisplayControl, attaches a SimpleButtonController to each button and then
 * subscribes the press handlers. Each press handler forwards to elsavex.Util.EventUtil.NotifyEvent
 * with a private event and this scene as sender, and outside code subscribes to those private
 * events only through the matching public On... events. The widget fields stay null until
 * InitializeWidget runs, so it must come before anything that reads them. SetWidgetLayout is
 * public and can be called again later to reposition everything for the other orientation.
 */
using System;
using Sce.PlayStation.HighLevel.UI;

namespace TikiTerror.UI{
	public class MainMenuUIScene : Sce.PlayStation.HighLevel.UI.Scene
	{
		/// <summary>
		/// Every widget field below is assigned only in InitializeWidget(LayoutOrientation), so
		/// each is null until the constructor has called it.
		/// </summary>
		private ImageBox titleImg;
		private ImageBox bottomLeftLeavesImg;
		private ImageBox bottomRightLeavesImg;
		private ImageBox topRightLeavesImg;
		private Panel centerContentPanel;
		private Button tikiHutBtn;
		private Button playBtn;
		private Button achievementsBtn;
		private Button buyJewelsBtn;
		private Label jewelsTxt;
		private Button rewardsBtn;
		private Button settingsBtn;
		
		/// <summary>
		/// Holds the orientation last passed to SetWidgetLayout; it is written only after every
		/// widget in the chosen branch has been placed.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		
		public MainMenuUIScene ()
		{
			// Layout widgets
			this.InitializeWidget ();
			
			// jewelsTxt exists only after InitializeWidget, so this line must stay below that call
			// or the control would receive null. Its text at this point is whatever UpdateLanguage
			// set.
			JewelDisplay = new Control.JewelDisplayControl(jewelsTxt);
			
			// The controllers are not kept in fields. settingsBtn is the only one given no
			// TouchSound here, and buyJewelsBtn's controller also receives jewelsTxt.
			new Control.SimpleButtonController (settingsBtn);
			new Control.SimpleButtonController (buyJewelsBtn, jewelsTxt){TouchSound = "/Application/assets/audio/TTBTN2.wav"};
			new Control.SimpleButtonController (playBtn){TouchSound = "/Application/assets/audio/TTBTN2.wav"};
			new Control.SimpleButtonController (tikiHutBtn){TouchSound = "/Application/assets/audio/TTBTN2.wav"};
			new Control.SimpleButtonController (achievementsBtn){TouchSound = "/Application/assets/audio/TTBTN2.wav"};
			new Control.SimpleButtonController (rewardsBtn){TouchSound = "/Application/assets/audio/TTBTN2.wav"};
			// Press handlers are attached once, after the widgets and their controllers exist.
			addBtnListeners();
		}
		
		#region Widget Layout
		
		/// <summary>
		/// Passes Horizontal, which SetWidgetLayout handles in its default branch, so the scene
		/// starts at a 960x544 design size.
		/// </summary>
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		/// <summary>
		/// The steps run in a fixed order: create and name the widgets, attach them to a parent,
		/// assign images and styles, place them with SetWidgetLayout, then set text with
		/// UpdateLanguage.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			titleImg = new ImageBox();
			titleImg.Name = "titleImg";
			bottomLeftLeavesImg = new ImageBox();
			bottomLeftLeavesImg.Name = "bottomLeftLeavesImg";
			bottomRightLeavesImg = new ImageBox();
			bottomRightLeavesImg.Name = "bottomRightLeavesImg";
			topRightLeavesImg = new ImageBox();
			topRightLeavesImg.Name = "topRightLeavesImg";
			centerContentPanel = new Panel();
			centerContentPanel.Name = "centerContentPanel";
			tikiHutBtn = new Button();
			tikiHutBtn.Name = "tikiHutBtn";
			playBtn = new Button();
			playBtn.Name = "playBtn";
			achievementsBtn = new Button();
			achievementsBtn.Name = "achievementsBtn";
			buyJewelsBtn = new Button();
			buyJewelsBtn.Name = "buyJewelsBtn";
			jewelsTxt = new Label();
			jewelsTxt.Name = "jewelsTxt";
			rewardsBtn = new Button();
			rewardsBtn.Name = "rewardsBtn";
			settingsBtn = new Button();
			settingsBtn.Name = "settingsBtn";
			
			// MainMenuUIScene
			this.RootWidget.AddChildLast(titleImg);
			this.RootWidget.AddChildLast(bottomLeftLeavesImg);
			this.RootWidget.AddChildLast(bottomRightLeavesImg);
			this.RootWidget.AddChildLast(topRightLeavesImg);
			this.RootWidget.AddChildLast(centerContentPanel);
			this.RootWidget.AddChildLast(achievementsBtn);
			// jewelsTxt is appended after buyJewelsBtn, so it follows the button whose area
			// contains it. In the horizontal layout the label spans x 689–816 and y 29–65, which
			// lies inside the button's x 675–872 and y -19–86.
			this.RootWidget.AddChildLast(buyJewelsBtn);
			this.RootWidget.AddChildLast(jewelsTxt);
			this.RootWidget.AddChildLast(rewardsBtn);
			this.RootWidget.AddChildLast(settingsBtn);
			
			// titleImg
			titleImg.Image = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_title.png");
			
			// bottomLeftLeavesImg
			bottomLeftLeavesImg.Image = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_leftBottomLeaves.png");
			
			// bottomRightLeavesImg
			bottomRightLeavesImg.Image = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_rightBottomLeaves.png");
			
			// topRightLeavesImg
			topRightLeavesImg.Image = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_rightTopLeaves.png");
			
			// centerContentPanel
			centerContentPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			// The panel background has alpha 0, so only its children show, and Clip limits their
			// drawing to the panel bounds. tikiHutBtn and playBtn are children of this panel
			// rather than of RootWidget, so their positions are relative to it.
			centerContentPanel.Clip = true;
			centerContentPanel.AddChildLast(tikiHutBtn);
			centerContentPanel.AddChildLast(playBtn);
			
			// tikiHutBtn
			tikiHutBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
			// Each custom button uses the same image for the normal and pressed states, so a press
			// does not change its look. Its disabled image is null, and zero nine-patch margins
			// mean no border region is kept fixed.
			tikiHutBtn.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			tikiHutBtn.TextTrimming = TextTrimming.None;
			tikiHutBtn.Style = ButtonStyle.Custom;
			tikiHutBtn.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_tikiHutBtn.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_tikiHutBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			
			// playBtn
			playBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
			playBtn.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			playBtn.TextTrimming = TextTrimming.None;
			playBtn.Style = ButtonStyle.Custom;
			playBtn.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_playBtn.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_playBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			
			// achievementsBtn
			achievementsBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
			achievementsBtn.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			achievementsBtn.TextTrimming = TextTrimming.None;
			achievementsBtn.Style = ButtonStyle.Custom;
			achievementsBtn.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_achievementBtn.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_achievementBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			
			// buyJewelsBtn
			buyJewelsBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
			// Unlike the other buttons, buyJewelsBtn and settingsBtn never set TextTrimming, so
			// they keep the widget's default.
			buyJewelsBtn.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			buyJewelsBtn.Style = ButtonStyle.Custom;
			buyJewelsBtn.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/displayjewelsBtn.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/displayjewelsBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			
			// jewelsTxt
			jewelsTxt.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
			// The label uses a 28-point font, larger than the buttons' 25. With right alignment, a
			// longer value grows leftward inside its box, which is 127 wide in the horizontal
			// layout.
			jewelsTxt.Font = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 28, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			jewelsTxt.LineBreak = LineBreak.Character;
			jewelsTxt.HorizontalAlignment = HorizontalAlignment.Right;
			
			// rewardsBtn
			rewardsBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
			rewardsBtn.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			rewardsBtn.TextTrimming = TextTrimming.None;
			rewardsBtn.Style = ButtonStyle.Custom;
			rewardsBtn.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_rewardsBtn.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_rewardsBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			
			// settingsBtn
			settingsBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
			settingsBtn.TextFont = new UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			settingsBtn.Style = ButtonStyle.Custom;
			settingsBtn.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_settingsBtn.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/MainMenu/mainmenu_settingsBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			
			// Layout runs after every image and style is assigned. UpdateLanguage comes last so
			// its text is what the widgets show once construction finishes.
			SetWidgetLayout(orientation);
			
			UpdateLanguage();
		}
		
		/// <summary>
		/// Each branch sets the design size and the position, size, anchors and visibility of every
		/// widget. Calling this again therefore fully replaces the previous layout. Any orientation
		/// other than Vertical takes the default branch.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation)
			{
			// The vertical branch swaps the design size to 544x960 and sets Anchors.None on every
			// widget.
			case LayoutOrientation.Vertical:
				this.DesignWidth = 544;
				this.DesignHeight = 960;
				
				titleImg.SetPosition(109, 22);
				titleImg.SetSize(200, 200);
				titleImg.Anchors = Anchors.None;
				titleImg.Visible = true;
				
				bottomLeftLeavesImg.SetPosition(888, 499);
				bottomLeftLeavesImg.SetSize(200, 200);
				bottomLeftLeavesImg.Anchors = Anchors.None;
				bottomLeftLeavesImg.Visible = true;
				
				bottomRightLeavesImg.SetPosition(945, 214);
				bottomRightLeavesImg.SetSize(200, 200);
				bottomRightLeavesImg.Anchors = Anchors.None;
				bottomRightLeavesImg.Visible = true;
				
				topRightLeavesImg.SetPosition(635, 544);
				topRightLeavesImg.SetSize(200, 200);
				topRightLeavesImg.Anchors = Anchors.None;
				topRightLeavesImg.Visible = true;
				
				centerContentPanel.SetPosition(587, 536);
				centerContentPanel.SetSize(100, 100);
				centerContentPanel.Anchors = Anchors.None;
				centerContentPanel.Visible = true;
				
				tikiHutBtn.SetPosition(320, 304);
				tikiHutBtn.SetSize(214, 56);
				tikiHutBtn.Anchors = Anchors.None;
				tikiHutBtn.Visible = true;
				
				playBtn.SetPosition(320, 304);
				playBtn.SetSize(214, 56);
				playBtn.Anchors = Anchors.None;
				playBtn.Visible = true;
				
				achievementsBtn.SetPosition(320, 304);
				achievementsBtn.SetSize(214, 56);
				achievementsBtn.Anchors = Anchors.None;
				achievementsBtn.Visible = true;
				
				buyJewelsBtn.SetPosition(677, 45);
				buyJewelsBtn.SetSize(214, 56);
				buyJewelsBtn.Anchors = Anchors.None;
				buyJewelsBtn.Visible = true;
				
				jewelsTxt.SetPosition(653, 9);
				jewelsTxt.SetSize(214, 36);
				jewelsTxt.Anchors = Anchors.None;
				jewelsTxt.Visible = true;
				
				rewardsBtn.SetPosition(320, 304);
				rewardsBtn.SetSize(214, 56);
				rewardsBtn.Anchors = Anchors.None;
				rewardsBtn.Visible = true;
				
				settingsBtn.SetPosition(689, 220);
				settingsBtn.SetSize(214, 56);
				settingsBtn.Anchors = Anchors.None;
				settingsBtn.Visible = true;
				
				break;
				
			default:
				// In this branch, edge anchors combined with Width and Height pin each decoration
				// or button to its corner. For example, bottomLeftLeavesImg ends at y 337 + 207 =
				// 544, and bottomRightLeavesImg ends at x 738 + 222 = 960 and y 366 + 178 = 544,
				// so both sit flush with the design edges.
				this.DesignWidth = 960;
				this.DesignHeight = 544;
				
				// The negative offsets let the title image start slightly past the top-left
				// corner.
				titleImg.SetPosition(-18, -1);
				titleImg.SetSize(392, 413);
				titleImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Left | Anchors.Width;
				titleImg.Visible = true;
				
				bottomLeftLeavesImg.SetPosition(0, 337);
				bottomLeftLeavesImg.SetSize(203, 207);
				bottomLeftLeavesImg.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Left | Anchors.Width;
				bottomLeftLeavesImg.Visible = true;
				
				bottomRightLeavesImg.SetPosition(738, 366);
				bottomRightLeavesImg.SetSize(222, 178);
				bottomRightLeavesImg.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Right | Anchors.Width;
				bottomRightLeavesImg.Visible = true;
				
				topRightLeavesImg.SetPosition(676, 0);
				topRightLeavesImg.SetSize(284, 139);
				topRightLeavesImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
				topRightLeavesImg.Visible = true;
				
				centerContentPanel.SetPosition(0, 0);
				centerContentPanel.SetSize(960, 544);
				// The panel fills the whole 960x544 design area, so the two child buttons below
				// are placed in scene coordinates. tikiHutBtn ends at x 342 + 275 = 617 and y 267
				// + 144 = 411, well inside the clip.
				centerContentPanel.Anchors = Anchors.Height | Anchors.Width;
				centerContentPanel.Visible = true;
				
				tikiHutBtn.SetPosition(342, 267);
				tikiHutBtn.SetSize(275, 144);
				tikiHutBtn.Anchors = Anchors.None;
				tikiHutBtn.Visible = true;
				
				playBtn.SetPosition(362, 157);
				playBtn.SetSize(236, 150);
				playBtn.Anchors = Anchors.None;
				playBtn.Visible = true;
				
				// achievementsBtn and rewardsBtn mirror each other. The first sits 13 from the
				// left edge, and the second sits 960 - 945 = 15 from the right edge; both end at y
				// 393 + 140 = 533, 11 above the bottom.
				achievementsBtn.SetPosition(13, 393);
				achievementsBtn.SetSize(143, 140);
				achievementsBtn.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Left | Anchors.Width;
				achievementsBtn.Visible = true;
				
				buyJewelsBtn.SetPosition(675, -19);
				buyJewelsBtn.SetSize(197, 105);
				buyJewelsBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
				buyJewelsBtn.Visible = true;
				
				jewelsTxt.SetPosition(689, 29);
				jewelsTxt.SetSize(127, 36);
				jewelsTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
				jewelsTxt.Visible = true;
				
				rewardsBtn.SetPosition(802, 393);
				rewardsBtn.SetSize(143, 140);
				rewardsBtn.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Right | Anchors.Width;
				rewardsBtn.Visible = true;
				
				settingsBtn.SetPosition(874, 14);
				settingsBtn.SetSize(72, 73);
				settingsBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
				settingsBtn.Visible = true;
				
				break;
			}
			// The orientation is stored only after the switch has placed every widget.
			_currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Calling this again resets the title and replaces jewelsTxt.Text with the literal below,
		/// overwriting whatever other code has written to the label since.
		/// </summary>
		public void UpdateLanguage()
		{
			this.Title = "Main Menu";
			
			jewelsTxt.Text = "{jewels}";
		}
		
		#endregion
		
		/// <summary>
		/// Calling this a second time would add each handler again, and one press would then raise
		/// its event twice.
		/// </summary>
		private void addBtnListeners()
		{
			this.playBtn.ButtonAction += HandlePlayBtnButtonAction;
			this.tikiHutBtn.ButtonAction += HandleTikiHutBtnButtonAction;
			this.achievementsBtn.ButtonAction += HandleAchievementsBtnButtonAction;
			this.rewardsBtn.ButtonAction += HandleRewardsBtnButtonAction;
			this.buyJewelsBtn.ButtonAction += HandleBuyJewelsBtnButtonAction;
			this.settingsBtn.ButtonAction += HandleSettingsBtnButtonAction;
		}
		
		/// <summary>
		/// Removal matches handlers by method, so the same method groups used in addBtnListeners
		/// detach them without any stored delegates.
		/// </summary>
		private void removeBtnListeners()
		{
			this.playBtn.ButtonAction -= HandlePlayBtnButtonAction;
			this.tikiHutBtn.ButtonAction -= HandleTikiHutBtnButtonAction;
			this.achievementsBtn.ButtonAction -= HandleAchievementsBtnButtonAction;
			this.rewardsBtn.ButtonAction -= HandleRewardsBtnButtonAction;
			this.settingsBtn.ButtonAction -= HandleSettingsBtnButtonAction;
		}
		
		#region Event Handling
		
		/// <summary>
		/// The handler ignores sender and args and passes this scene as the sender. The private
		/// event is read at the moment of the press, so subscribers added through OnBuyJewels take
		/// effect on the next press.
		/// </summary>
		private void HandleBuyJewelsBtnButtonAction(object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e)
		{
			elsavex.Util.EventUtil.NotifyEvent(NotifyBuyJewelsButtonPressed, this);
		}
		
		/// <summary>
		/// Each of these handlers follows the same pattern as the one above, differing only in
		/// which private event it passes.
		/// </summary>
		private void HandlePlayBtnButtonAction (object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e)
		{
			elsavex.Util.EventUtil.NotifyEvent(NotifyPlayButtonPressed, this);
		}
		
		private void HandleTikiHutBtnButtonAction (object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e)
		{
			elsavex.Util.EventUtil.NotifyEvent(NotifyTikiHutButtonPressed, this);
		}
		
		private void HandleRewardsBtnButtonAction (object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e)
		{
			elsavex.Util.EventUtil.NotifyEvent(NotifyRewardsButtonPressed, this);
		}
		
		private void HandleAchievementsBtnButtonAction (object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e)
		{
			elsavex.Util.EventUtil.NotifyEvent(NotifyAchievementsButtonPressed, this);
		}
		
		private void HandleSettingsBtnButtonAction (object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e)
		{
			elsavex.Util.EventUtil.NotifyEvent(NotifySettingsButtonPressed, this);
		}
		
		/// <summary>
		/// The explicit add and remove let outside code subscribe and unsubscribe but never raise
		/// the event or read its subscribers. Inside the class, the private event can be passed to
		/// NotifyEvent as a delegate value.
		/// </summary>
		public event EventHandler OnPlay{
			add{
				NotifyPlayButtonPressed += value;
			}
			remove{
				NotifyPlayButtonPressed -= value;
			}
		}
		
		public event EventHandler OnTikiHut{
			add{
				NotifyTikiHutButtonPressed += value;
			}
			remove{
				NotifyTikiHutButtonPressed -= value;
			}
		}
		
		public event EventHandler OnAchievements{
			add{
				NotifyAchievementsButtonPressed += value;
			}
			remove{
				NotifyAchievementsButtonPressed -= value;
			}
		}
		
		public event EventHandler OnRewards{
			add{
				NotifyRewardsButtonPressed += value;
			}
			remove{
				NotifyRewardsButtonPressed -= value;
			}
		}
		
		public event EventHandler OnSettings{
			add{
				NotifySettingsButtonPressed += value;
			}
			remove{
				NotifySettingsButtonPressed -= value;
			}
		}
		
		public event EventHandler OnBuyJewels{
			add{
				NotifyBuyJewelsButtonPressed += value;
			}
			remove{
				NotifyBuyJewelsButtonPressed -= value;
			}
		}
		
		/// <summary>
		/// These backing events are private, so subscribers reach them only through the public
		/// events above.
		/// </summary>
		private event EventHandler NotifyPlayButtonPressed;
		
		private event EventHandler NotifyTikiHutButtonPressed;
		
		private event EventHandler NotifyAchievementsButtonPressed;
		
		private event EventHandler NotifyRewardsButtonPressed;
		
		private event EventHandler NotifySettingsButtonPressed;
		
		private event EventHandler NotifyBuyJewelsButtonPressed;
		#endregion
		
		/// <summary>
		/// Assigned once in the constructor. The private setter keeps outside code from replacing
		/// the control that wraps jewelsTxt.
		/// </summary>
		public Control.JewelDisplayControl JewelDisplay{get;private set;}
	}
}
