/*
 * Shows a daily-return rewards dialog: it builds a fixed widget tree in code, lays it out for a
 * horizontal or vertical design size, and fills in the day's jewel reward, the weekly crate
 * result, the player's jewel total and checkmarks for consecutive days. The constructor builds the
 * widgets, then applies fonts, button controllers, the dialog animation, button listeners and two
 * sound registrations; Dispose undoes the sounds and listeners and frees the shared check image.
 * Callers push state in through SetReward, SetConsecutiveDays, SetTotalJewels and PlayRewardSound.
 * Taps leave the scene only as the OnClose and OnBuyJewels events.
 */
using System;
using Sce.PlayStation.HighLevel.UI;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;

using TikiTerror.UI.Control;
using TikiTerror.Audio;

using System.Json;
using elsavex.Util;
using System.Collections.Generic;
using TikiTerror.Reward;
using TikiTerror.Powerup;

namespace TikiTerror.UI
{
	public class DailyRewardsUIScene : Scene, System.IDisposable
	{
		/// <summary>
		/// Symbol stored in scoreParser's lookup table; SetTotalJewels overwrites its value and
		/// then parses the string-table template against it.
		/// </summary>
		private const string KEY_SCORE = "score";
		/// <summary>
		/// Assigned to labels in the constructor only after InitializeWidget, because setupLabel
		/// replaces each label's Font with a new UIFont and would discard an earlier file name.
		/// </summary>
		private const string FONT_FILE = "/Application/assets/font/walibi-holland.ttf";
		
		private Panel blackOverlayPanel;
		private Panel Panel_1;
		private Panel leafPanel;
		private Panel contentPanel;
		private Panel _window;
		private ImageBox bgImg;
		private Button closeBtn;
		private ImageBox welcomeBackBadgeImg;
		private ImageBox dailyRewardQuantityBadge;
		private Label quantityTxt;
		private ImageBox dailyRewardContainerImg;
		private ImageBox dayCheckImg_1;
		private ImageBox dayCheckImg_2;
		private ImageBox dayCheckImg_3;
		private ImageBox dayCheckImg_4;
		private ImageBox dayCheckImg_5;
		private ImageBox dayCheckImg_6;
		private ImageBox dayCheckImg_7;
		private ImageBox closedCrateImg;
		private Panel weeklyRewardPanel;
		private ImageBox openCrateImg;
		private Label handOfGodTxt;
		private Label ufoTxt;
		private Label livesTxt;
		private Label jewelTxt;
		private Button buyJewelsBtn;
		private Label jewelsTxt;
		private LayoutOrientation _currentLayoutOrientation;
		
		private StringParser scoreParser;
		/// <summary>
		/// One check image shared by every day box that has been marked; SetConsecutiveDays
		/// compares against this reference so it never disposes it, and Dispose frees it once.
		/// </summary>
		private ImageAsset checkImg;
		/// <summary>
		/// Ordered day one to seven, so index i is day i+1; its Count of 7 is the modulus used by
		/// SetConsecutiveDays.
		/// </summary>
		private List<ImageBox> dayCheckBoxes;
		public DialogAnimationControl dialogAnim;
		
		public DailyRewardsUIScene ()
		{
			// Must run first: every widget field is null until InitializeWidget creates it, and
			// all later steps in the constructor dereference them.
			InitializeWidget ();
			initScoreParser ();
			new SimpleButtonController(buyJewelsBtn);
			
			checkImg = new ImageAsset("/Application/assets/UI/Rewards/rewards_dayCheck.png", true);
			dayCheckBoxes = new List<ImageBox>{dayCheckImg_1, dayCheckImg_2, dayCheckImg_3, dayCheckImg_4, dayCheckImg_5, dayCheckImg_6, dayCheckImg_7};
			
			// JewelDisplay wraps the same jewelsTxt label that SetTotalJewels writes to directly.
			JewelDisplay = new JewelDisplayControl(jewelsTxt);
			new SimpleButtonController(closeBtn);
			
			new SimpleButtonController(buyJewelsBtn, new Widget[]{jewelsTxt});
			
			// Set fonts
			jewelsTxt.Font.FileName = FONT_FILE;
			quantityTxt.Font.FileName = FONT_FILE;
			ufoTxt.Font.FileName = FONT_FILE;
			livesTxt.Font.FileName = FONT_FILE;
			jewelTxt.Font.FileName = FONT_FILE;
			handOfGodTxt.Font.FileName = FONT_FILE;
			
			// Set font sizes
			quantityTxt.Font.Size = 38;
			
			// The animation is given the root content panel, leaf backdrop, black overlay and the
			// close button as its buttons.
			dialogAnim = new DialogAnimationControl(Panel_1, leafPanel, blackOverlayPanel, new Button[]{closeBtn}, false);
			// Hooked after the widgets exist; Dispose removes the same handlers through
			// removeBtnListeners.
			addBtnListeners();
			
			// Registers both reward sounds up front so PlayRewardSound can play either one;
			// removeSound in Dispose unregisters the same two paths with the same count.
			addSound();
		}
		
		#region Layout
		
		private void InitializeWidget() {
			// With no argument the scene starts in the horizontal 960x544 layout.
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		/// <summary>
		/// Builds the tree: the root holds the black overlay and then Panel_1; Panel_1 holds
		/// leafPanel and then contentPanel; contentPanel holds _window plus the jewel button and
		/// its label; _window holds the background, badges, seven day boxes, the closed crate and
		/// the weekly panel. AddChildLast fixes sibling order within each parent.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation) {
			blackOverlayPanel = new Panel();
			blackOverlayPanel.Name = "blackOverlayPanel";
			Panel_1 = new Panel();
			Panel_1.Name = "Panel_1";
			leafPanel = new Panel();
			leafPanel.Name = "leafPanel";
			contentPanel = new Panel();
			contentPanel.Name = "contentPanel";
			_window = new Panel();
			_window.Name = "_window";
			bgImg = new ImageBox();
			bgImg.Name = "bgImg";
			closeBtn = new Button();
			closeBtn.Name = "closeBtn";
			welcomeBackBadgeImg = new ImageBox();
			welcomeBackBadgeImg.Name = "welcomeBackBadgeImg";
			dailyRewardQuantityBadge = new ImageBox();
			dailyRewardQuantityBadge.Name = "dailyRewardQuantityBadge";
			quantityTxt = new Label();
			quantityTxt.Name = "quantityTxt";
			dailyRewardContainerImg = new ImageBox();
			dailyRewardContainerImg.Name = "dailyRewardContainerImg";
			dayCheckImg_1 = new ImageBox();
			dayCheckImg_1.Name = "dayCheckImg_1";
			dayCheckImg_2 = new ImageBox();
			dayCheckImg_2.Name = "dayCheckImg_2";
			dayCheckImg_3 = new ImageBox();
			dayCheckImg_3.Name = "dayCheckImg_3";
			dayCheckImg_4 = new ImageBox();
			dayCheckImg_4.Name = "dayCheckImg_4";
			dayCheckImg_5 = new ImageBox();
			dayCheckImg_5.Name = "dayCheckImg_5";
			dayCheckImg_6 = new ImageBox();
			dayCheckImg_6.Name = "dayCheckImg_6";
			dayCheckImg_7 = new ImageBox();
			dayCheckImg_7.Name = "dayCheckImg_7";
			closedCrateImg = new ImageBox();
			closedCrateImg.Name = "closedCrateImg";
			weeklyRewardPanel = new Panel();
			weeklyRewardPanel.Name = "weeklyRewardPanel";
			openCrateImg = new ImageBox();
			openCrateImg.Name = "openCrateImg";
			handOfGodTxt = new Label();
			handOfGodTxt.Name = "handOfGodTxt";
			ufoTxt = new Label();
			ufoTxt.Name = "ufoTxt";
			livesTxt = new Label();
			livesTxt.Name = "livesTxt";
			jewelTxt = new Label();
			jewelTxt.Name = "jewelTxt";
			buyJewelsBtn = new Button();
			buyJewelsBtn.Name = "buyJewelsBtn";
			jewelsTxt = new Label();
			jewelsTxt.Name = "jewelsTxt";
			
			// The overlay is added before Panel_1 so it sits behind the dialog content.
			RootWidget.AddChildLast(blackOverlayPanel);
			RootWidget.AddChildLast(Panel_1);
			
			blackOverlayPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 1f);
			blackOverlayPanel.Clip = true;
			
			Panel_1.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			Panel_1.Clip = true;
			Panel_1.AddChildLast(leafPanel);
			Panel_1.AddChildLast(contentPanel);
			
			leafPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			leafPanel.Clip = true;
			
			contentPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
			contentPanel.Clip = true;
			contentPanel.AddChildLast(_window);
			// The jewel button and its count label live in contentPanel, outside _window, so they
			// are positioned independently of the window's 28-pixel offset.
			contentPanel.AddChildLast(buyJewelsBtn);
			contentPanel.AddChildLast(jewelsTxt);
			
			_window.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
			_window.Clip = true;
			_window.AddChildLast(bgImg);
			_window.AddChildLast(closeBtn);
			_window.AddChildLast(welcomeBackBadgeImg);
			_window.AddChildLast(dailyRewardQuantityBadge);
			_window.AddChildLast(quantityTxt);
			_window.AddChildLast(dailyRewardContainerImg);
			_window.AddChildLast(dayCheckImg_1);
			_window.AddChildLast(dayCheckImg_2);
			_window.AddChildLast(dayCheckImg_3);
			_window.AddChildLast(dayCheckImg_4);
			_window.AddChildLast(dayCheckImg_5);
			_window.AddChildLast(dayCheckImg_6);
			_window.AddChildLast(dayCheckImg_7);
			_window.AddChildLast(closedCrateImg);
			// The closed crate and the weekly panel occupy the same spot; SetReward makes exactly
			// one of them visible.
			_window.AddChildLast(weeklyRewardPanel);
			
			setImage(bgImg, "/Application/assets/UI/Rewards/rewards_bg.png");
			
			setupCustomButton(closeBtn, "/Application/assets/UI/Shared/closeBtn.png");
			
			setImage(welcomeBackBadgeImg, "/Application/assets/UI/Rewards/rewards_welcomeBackBadge.png");
			setImage(dailyRewardQuantityBadge, "/Application/assets/UI/Rewards/rewards_quantityBadge.png");
			
			setupLabel(quantityTxt, 25, LineBreak.Word, HorizontalAlignment.Center);
			
			setImage(dailyRewardContainerImg, "/Application/assets/UI/Rewards/rewards_jewelReward.png");
			setImage(dayCheckImg_1, "/Application/assets/UI/Rewards/rewards_dayOne.png");
			setImage(dayCheckImg_2, "/Application/assets/UI/Rewards/rewards_dayTwo.png");
			setImage(dayCheckImg_3, "/Application/assets/UI/Rewards/rewards_dayThree.png");
			setImage(dayCheckImg_4, "/Application/assets/UI/Rewards/rewards_dayFour.png");
			setImage(dayCheckImg_5, "/Application/assets/UI/Rewards/rewards_dayFive.png");
			setImage(dayCheckImg_6, "/Application/assets/UI/Rewards/rewards_daySix.png");
			setImage(dayCheckImg_7, "/Application/assets/UI/Rewards/rewards_daySeven.png");
			setImage(closedCrateImg, "/Application/assets/UI/Rewards/rewards_crate.png");
			
			weeklyRewardPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			weeklyRewardPanel.Clip = true;
			weeklyRewardPanel.AddChildLast(openCrateImg);
			weeklyRewardPanel.AddChildLast(handOfGodTxt);
			weeklyRewardPanel.AddChildLast(ufoTxt);
			weeklyRewardPanel.AddChildLast(livesTxt);
			weeklyRewardPanel.AddChildLast(jewelTxt);
			
			setImage(openCrateImg, "/Application/assets/UI/Rewards/rewards_unlockedCrate.png");
			
			setupLabel(handOfGodTxt, 25, LineBreak.Character, HorizontalAlignment.Center);
			setupLabel(ufoTxt, 25, LineBreak.Character, HorizontalAlignment.Center);
			setupLabel(livesTxt, 25, LineBreak.Character, HorizontalAlignment.Center);
			setupLabel(jewelTxt, 32, LineBreak.Character, HorizontalAlignment.Center);
			
			setupCustomButton(buyJewelsBtn, "/Application/assets/UI/Shared/displayjewelsBtn.png");
			
			setupLabel(jewelsTxt, 28, LineBreak.Character, HorizontalAlignment.Right);
			
			// Layout runs before UpdateLanguage; the texts it sets are placeholders that SetReward
			// and SetTotalJewels overwrite.
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}
		
		/// <summary>
		/// Each call loads a new ImageAsset owned by that box; SetConsecutiveDays disposes these
		/// day images when it swaps in the check image.
		/// </summary>
		private void setImage(ImageBox box, string path) {
			box.Image = new ImageAsset(path);
			box.ImageScaleType = ImageScaleType.Stretch;
		}
		
		/// <summary>
		/// The same image is used for the normal and pressed states, and a zero nine-patch margin
		/// stretches the whole image over the button.
		/// </summary>
		private void setupCustomButton(Button button, string path) {
			button.TextColor = new UIColor(0f, 0f, 0f, 1f);
			button.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			button.Style = ButtonStyle.Custom;
			button.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset(path),
				BackgroundPressedImage = new ImageAsset(path),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
		}
		
		private void setupLabel(Label label, int fontSize, LineBreak lineBreak, HorizontalAlignment alignment) {
			label.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
			label.Font = new UIFont(FontAlias.System, fontSize, FontStyle.Regular);
			label.LineBreak = lineBreak;
			label.HorizontalAlignment = alignment;
		}
		
		/// <summary>
		/// Also forces Visible to true, so calling SetWidgetLayout after SetReward shows both the
		/// closed crate and the weekly panel again; SetReward has to be reapplied after any
		/// relayout.
		/// </summary>
		private void setBounds(Widget widget, float x, float y, float width, float height, Anchors anchors) {
			widget.SetPosition(x, y);
			widget.SetSize(width, height);
			widget.Anchors = anchors;
			widget.Visible = true;
		}
		
		/// <summary>
		/// The vertical branch sets a 544x960 design size, and the horizontal branch a 960x544 one;
		/// the last orientation applied is recorded at the end.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation) {
			if (orientation == LayoutOrientation.Vertical) {
				DesignWidth = 544f;
				DesignHeight = 960f;
				
				setBounds(blackOverlayPanel, 176f, 140f, 100f, 100f, Anchors.None);
				setBounds(Panel_1, 456f, 176f, 100f, 100f, Anchors.None);
				setBounds(leafPanel, 302f, 150f, 100f, 100f, Anchors.None);
				setBounds(contentPanel, 248f, 151f, 100f, 100f, Anchors.None);
				setBounds(_window, 302f, 156f, 100f, 100f, Anchors.None);
				setBounds(bgImg, 321f, 192f, 200f, 200f, Anchors.None);
				setBounds(closeBtn, 664f, 82f, 214f, 56f, Anchors.None);
				setBounds(welcomeBackBadgeImg, 192f, 185f, 200f, 200f, Anchors.None);
				setBounds(dailyRewardQuantityBadge, 264f, 152f, 200f, 200f, Anchors.None);
				setBounds(quantityTxt, 268f, 210f, 214f, 36f, Anchors.None);
				setBounds(dailyRewardContainerImg, 545f, 174f, 200f, 200f, Anchors.None);
				setBounds(dayCheckImg_1, 439f, 99f, 200f, 200f, Anchors.None);
				setBounds(dayCheckImg_2, 439f, 99f, 200f, 200f, Anchors.None);
				setBounds(dayCheckImg_3, 439f, 99f, 200f, 200f, Anchors.None);
				setBounds(dayCheckImg_4, 439f, 99f, 200f, 200f, Anchors.None);
				setBounds(dayCheckImg_5, 439f, 99f, 200f, 200f, Anchors.None);
				setBounds(dayCheckImg_6, 439f, 99f, 200f, 200f, Anchors.None);
				setBounds(dayCheckImg_7, 439f, 99f, 200f, 200f, Anchors.None);
				setBounds(closedCrateImg, 620f, 191f, 200f, 200f, Anchors.None);
				setBounds(weeklyRewardPanel, 484f, 186f, 100f, 100f, Anchors.None);
				setBounds(openCrateImg, 587f, 237f, 200f, 200f, Anchors.None);
				setBounds(handOfGodTxt, 472f, 367f, 214f, 36f, Anchors.None);
				setBounds(ufoTxt, 444f, 367f, 214f, 36f, Anchors.None);
				setBounds(livesTxt, 444f, 367f, 214f, 36f, Anchors.None);
				setBounds(jewelTxt, 444f, 367f, 214f, 36f, Anchors.None);
				setBounds(buyJewelsBtn, 673f, 12f, 214f, 56f, Anchors.None);
				setBounds(jewelsTxt, 675f, 30f, 214f, 36f, Anchors.None);
			} else {
				DesignWidth = 960f;
				DesignHeight = 544f;
				
				// fill lets a widget stretch in both directions, edges pins all four sides, and
				// fixedTop pins the top while allowing width and height to stretch.
				Anchors fill = Anchors.Width | Anchors.Height;
				Anchors edges = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
				Anchors fixedTop = Anchors.Top | Anchors.Height | Anchors.Width;
				
				setBounds(blackOverlayPanel, 0f, 0f, 960f, 544f, Anchors.None);
				setBounds(Panel_1, 0f, 0f, 960f, 544f, Anchors.None);
				// The leaf backdrop starts 60 pixels left of the screen and is 1104 wide, so it
				// also extends 84 pixels past the right edge (-60 + 1104 = 1044 against 960).
				setBounds(leafPanel, -60f, 0f, 1104f, 562f, fill);
				setBounds(contentPanel, 0f, 0f, 960f, 544f, edges);
				setBounds(_window, 28f, 0f, 920f, 544f, fill);
				setBounds(bgImg, 0f, 19f, 920f, 499f, fixedTop);
				setBounds(closeBtn, 845f, 19f, 80f, 80f, fixedTop);
				setBounds(welcomeBackBadgeImg, 126f, 193f, 248f, 247f, fixedTop);
				setBounds(dailyRewardQuantityBadge, 183f, 350f, 131f, 41f, fixedTop);
				setBounds(quantityTxt, 185f, 346f, 129f, 41f, fixedTop);
				setBounds(dailyRewardContainerImg, 190f, 222f, 113f, 114f, fixedTop);
				// The seven day boxes sit on one row at about 52-pixel steps (492, 544, 596, 647,
				// 698, 751, 803), matching their order in dayCheckBoxes.
				setBounds(dayCheckImg_1, 492f, 167f, 48f, 51f, fixedTop);
				setBounds(dayCheckImg_2, 544f, 167f, 48f, 51f, fixedTop);
				setBounds(dayCheckImg_3, 596f, 167f, 48f, 51f, fixedTop);
				setBounds(dayCheckImg_4, 647f, 167f, 48f, 51f, fixedTop);
				setBounds(dayCheckImg_5, 698f, 167f, 48f, 51f, fixedTop);
				setBounds(dayCheckImg_6, 751f, 167f, 48f, 51f, fixedTop);
				setBounds(dayCheckImg_7, 803f, 167f, 48f, 51f, fixedTop);
				setBounds(closedCrateImg, 461f, 226f, 414f, 248f, Anchors.None);
				// Children of this panel use coordinates relative to it, so openCrateImg at (-9,
				// 16) lands at about (462, 227) in the window, nearly on top of closedCrateImg at
				// (461, 226).
				setBounds(weeklyRewardPanel, 471f, 211f, 403f, 262f, Anchors.None);
				setBounds(openCrateImg, -9f, 16f, 414f, 247f, Anchors.None);
				setBounds(handOfGodTxt, 15f, 167f, 77f, 36f, Anchors.None);
				setBounds(ufoTxt, 143f, 167f, 77f, 36f, Anchors.None);
				setBounds(livesTxt, 270f, 167f, 77f, 36f, Anchors.None);
				setBounds(jewelTxt, 108f, 100f, 139f, 43f, Anchors.None);
				// A negative y lets the button extend 15 pixels above the top edge.
				setBounds(buyJewelsBtn, 685f, -15f, 197f, 105f, fixedTop);
				setBounds(jewelsTxt, 700f, 33f, 127f, 36f, fixedTop);
			}
			_currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Sets fixed English placeholder texts; "{jewels}" and the x-counts stay visible only
		/// until SetTotalJewels and SetReward run.
		/// </summary>
		public void UpdateLanguage() {
			Title = "Daily Rewards";
			quantityTxt.Text = "x500";
			handOfGodTxt.Text = "x100";
			ufoTxt.Text = "x100";
			livesTxt.Text = "x100";
			jewelTxt.Text = "x100";
			jewelsTxt.Text = "{jewels}";
		}
		
		#endregion
		
		#region Private Methods
		
		private void addSound() {
			TikiSoundChannel.SFX.Get().AddSound("/Application/assets/audio/TTDAILY.wav", 1);
			TikiSoundChannel.SFX.Get().AddSound("/Application/assets/audio/TTWEEK.wav", 1);
		}
		
		private void removeSound() {
			TikiSoundChannel.SFX.Get().RemoveSound("/Application/assets/audio/TTDAILY.wav", 1);
			TikiSoundChannel.SFX.Get().RemoveSound("/Application/assets/audio/TTWEEK.wav", 1);
		}
		
		
		private void addBtnListeners() {
			closeBtn.ButtonAction += HandleCloseBtnButtonAction;
			buyJewelsBtn.ButtonAction += HandleBuyJewelsBtnButtonAction;
		}
		
		private void removeBtnListeners() {
			closeBtn.ButtonAction -= HandleCloseBtnButtonAction;
			buyJewelsBtn.ButtonAction -= HandleBuyJewelsBtnButtonAction;
		}
		
		/// <summary>
		/// The handlers only forward the tap through EventUtil.NotifyEvent with the scene as
		/// sender; closing or opening the shop is left to the subscriber.
		/// </summary>
		private void HandleCloseBtnButtonAction (object sender, TouchEventArgs e)
		{
			EventUtil.NotifyEvent(OnClose, this);
		}
		
		private void HandleBuyJewelsBtnButtonAction (object sender, TouchEventArgs e)
		{
			EventUtil.NotifyEvent(OnBuyJewels, this);
		}
		
		/// <summary>
		/// Seeds the score symbol with "0" so the parser has an entry before the first
		/// SetTotalJewels call.
		/// </summary>
		private void initScoreParser() {
			Dictionary<string, string> symbol_to_value = new Dictionary<string, string>{
				{KEY_SCORE, "0"},
			};
			scoreParser = new StringParser(symbol_to_value);
		}
		
		#endregion
		
		#region Public Methods
		
		public event System.EventHandler OnClose;
		public event System.EventHandler OnBuyJewels;
		public TikiTerror.UI.Control.JewelDisplayControl JewelDisplay {get; private set;}
		
		/// <summary>
		/// Convenience overload that passes false for snapTo.
		/// </summary>
		public void SetTotalJewels(int jewels) {
			SetTotalJewels (jewels, false);
		}
		
		/// <summary>
		/// Stores the comma-separated total under the score symbol, fetches the shared score
		/// template from UIStringTable and writes the parsed result into jewelsTxt.
		/// </summary>
		public void SetTotalJewels(int jewels, bool snapTo) {
			scoreParser.Lookup[KEY_SCORE] = StringUtil.CommaSeparate(jewels);
			var orig = UIStringTable.Get(UIStringID.gamescene_scoreTxt);
			jewelsTxt.Text = scoreParser.Parse(orig);
		}
		
		/// <summary>
		/// The daily count is written on every call. Only a weekly win fills the crate labels, and
		/// it reads the HandOfGod, UFO and ExtraLives entries by key, so the reward must hold all
		/// three; a null reward throws at the first line.
		/// </summary>
		public void SetReward(DailyReturnReward reward) {
			quantityTxt.Text = "x" + reward.DailyJewels;
			if (reward.WonWeeklyReward) {
				weeklyRewardPanel.Visible = true;
				closedCrateImg.Visible = false;
				jewelTxt.Text = "x" + reward.WeeklyJewels;
				handOfGodTxt.Text = "x" + reward.WeeklyPowerups[PowerupType.HandOfGod];
				ufoTxt.Text = "x" + reward.WeeklyPowerups[PowerupType.UFO];
				livesTxt.Text = "x" + reward.WeeklyPowerups[PowerupType.ExtraLives];
			}else {
				weeklyRewardPanel.Visible = false;
				closedCrateImg.Visible = true;
			}
		}
		
		/// <summary>
		/// A weekly win plays the weekly sound instead of the daily one, never both; both paths
		/// must be registered by addSound beforehand.
		/// </summary>
		public void PlayRewardSound(DailyReturnReward reward) {
			var sound = reward.WonWeeklyReward? "/Application/assets/audio/TTWEEK.wav" : "/Application/assets/audio/TTDAILY.wav";
			TikiSoundChannel.SFX.Get().PlaySound(sound);
		}
		
		/// <summary>
		/// Marks boxes 0 through days inclusive, that is days+1 boxes after wrapping by seven. For
		/// example, 3 checks days one to four, 7 wraps to 0 and checks only day one, and 9 wraps to
		/// 2 and checks three days. Boxes beyond that range keep whatever image they already had.
		/// </summary>
		public void SetConsecutiveDays(uint days) {
			// The unsigned modulo keeps days between 0 and 6, so the inclusive loop never indexes
			// past the seventh box.
			days = days % (uint)dayCheckBoxes.Count;
			for(int i=0; i<=days; i++) {
				// Frees a box's own day image before replacing it; the reference check stops a
				// repeat call from disposing the shared check image.
				if (dayCheckBoxes[i].Image != checkImg)
					dayCheckBoxes[i].Image.Dispose();
				dayCheckBoxes[i].Image = checkImg;
			}
		}
		
		/// <summary>
		/// Releases the sound registrations, the button handlers and the shared check image; day
		/// boxes may still reference checkImg, so the scene should not be drawn after this call.
		/// </summary>
		public void Dispose ()
		{
			removeSound();
			removeBtnListeners();
			checkImg.Dispose();
		}
		
		#endregion
	}
}
