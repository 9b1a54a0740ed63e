/*
 * The in-game overlay scene: it builds the widget tree for the powerup tray, the jewel icons, the
 * pause button and the lava warning panel, and lays it out at 960x544 or 544x960. The constructor
 * wires helper controllers onto those widgets and reads the user's powerup inventory, so each
 * button is enabled only while its stock is above zero and the PowerupBtnsEnabled flag is on.
 * Using a powerup raises OnPowerupActivated and, unless it is ExtraLives, starts a cooldown on
 * every non-ExtraLives button. Jewel display follows TikiState.Instance.IsJewelMultiplierEnabled
 * through a PropertyChanged subscription, which Dispose removes, so each scene must be disposed to
 * stop the singleton from holding it.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Imaging;
using TikiTerror.Powerup;

using TikiTerror.User;
using TikiTerror.UI.Control;
using TikiTerror.Core;

namespace TikiTerror.UI
{
	/// <summary>
	/// Scene for the HUD layer; it owns its widgets, exposes two events for the game to listen to,
	/// and implements IDisposable only to drop its TikiState subscription.
	/// </summary>
	public class GameUIScene : Scene, IDisposable
	{
		#region Auto generated widgets
		
		/// <summary>
		/// Panel_1 groups the leaf background, the three powerup buttons, their badges and count
		/// labels; Panel_2 groups the lava warning images and warnMeterPanel, which in turn holds
		/// warnMeterImg.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel Panel_1;
		private Sce.PlayStation.HighLevel.UI.ImageBox leafImg;
		private Sce.PlayStation.HighLevel.UI.Button powerup1;
		private Sce.PlayStation.HighLevel.UI.Button powerup2;
		private Sce.PlayStation.HighLevel.UI.Button powerup3;
		private Sce.PlayStation.HighLevel.UI.ImageBox pwerupBadgeImg1;
		private Sce.PlayStation.HighLevel.UI.ImageBox pwerupBadgeImg2;
		private Sce.PlayStation.HighLevel.UI.ImageBox pwerupBadgeImg3;
		private Sce.PlayStation.HighLevel.UI.Label powerupCountTxt1;
		private Sce.PlayStation.HighLevel.UI.Label powerupCountTxt2;
		private Sce.PlayStation.HighLevel.UI.Label powerupCountTxt3;
		private Sce.PlayStation.HighLevel.UI.ImageBox jewelImg;
		private Sce.PlayStation.HighLevel.UI.Button pauseBtn;
		private Sce.PlayStation.HighLevel.UI.Panel Panel_2;
		private Sce.PlayStation.HighLevel.UI.ImageBox lavaWarnBgImg;
		private Sce.PlayStation.HighLevel.UI.ImageBox lavaWarnBg2Img;
		private Sce.PlayStation.HighLevel.UI.Panel warnMeterPanel;
		private Sce.PlayStation.HighLevel.UI.ImageBox warnMeterImg;
		private Sce.PlayStation.HighLevel.UI.ImageBox lavaWarnImg;
		private Sce.PlayStation.HighLevel.UI.ImageBox jewelMultiplierImg;
		/// <summary>
		/// Orientation last applied by SetWidgetLayout; onShowing and onShown switch on it.
		/// </summary>
		private LayoutOrientation currentLayoutOrientation;
		
		
		/// <summary>
		/// Defaults to Horizontal, which SetWidgetLayout handles in its default branch.
		/// </summary>
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		
		/// <summary>
		/// Creates every widget first, then builds the tree, then assigns assets and fonts, then
		/// applies layout and text; SetWidgetLayout and UpdateLanguage dereference every field, so
		/// they must run after all the constructions above.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			this.Panel_1 = new Sce.PlayStation.HighLevel.UI.Panel();
			this.Panel_1.Name = "Panel_1";
			this.leafImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.leafImg.Name = "leafImg";
			this.powerup1 = new Sce.PlayStation.HighLevel.UI.Button();
			this.powerup1.Name = "powerup1";
			this.powerup2 = new Sce.PlayStation.HighLevel.UI.Button();
			this.powerup2.Name = "powerup2";
			this.powerup3 = new Sce.PlayStation.HighLevel.UI.Button();
			this.powerup3.Name = "powerup3";
			this.pwerupBadgeImg1 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.pwerupBadgeImg1.Name = "pwerupBadgeImg1";
			this.pwerupBadgeImg2 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.pwerupBadgeImg2.Name = "pwerupBadgeImg2";
			this.pwerupBadgeImg3 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.pwerupBadgeImg3.Name = "pwerupBadgeImg3";
			this.powerupCountTxt1 = new Sce.PlayStation.HighLevel.UI.Label();
			this.powerupCountTxt1.Name = "powerupCountTxt1";
			this.powerupCountTxt2 = new Sce.PlayStation.HighLevel.UI.Label();
			this.powerupCountTxt2.Name = "powerupCountTxt2";
			this.powerupCountTxt3 = new Sce.PlayStation.HighLevel.UI.Label();
			this.powerupCountTxt3.Name = "powerupCountTxt3";
			this.jewelImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.jewelImg.Name = "jewelImg";
			this.pauseBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.pauseBtn.Name = "pauseBtn";
			this.Panel_2 = new Sce.PlayStation.HighLevel.UI.Panel();
			this.Panel_2.Name = "Panel_2";
			this.lavaWarnBgImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.lavaWarnBgImg.Name = "lavaWarnBgImg";
			this.lavaWarnBg2Img = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.lavaWarnBg2Img.Name = "lavaWarnBg2Img";
			this.warnMeterPanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.warnMeterPanel.Name = "warnMeterPanel";
			this.warnMeterImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.warnMeterImg.Name = "warnMeterImg";
			this.lavaWarnImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.lavaWarnImg.Name = "lavaWarnImg";
			this.jewelMultiplierImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.jewelMultiplierImg.Name = "jewelMultiplierImg";
			
			// Top-level widgets are appended in this order, so jewelMultiplierImg ends up last in
			// the root's child list and Panel_1 first.
			this.RootWidget.AddChildLast(this.Panel_1);
			this.RootWidget.AddChildLast(jewelImg);
			this.RootWidget.AddChildLast(pauseBtn);
			this.RootWidget.AddChildLast(Panel_2);
			this.RootWidget.AddChildLast(jewelMultiplierImg);
			
			// Alpha 0 makes the panel itself invisible; only its children show. Clip set here is
			// turned off again in the constructor.
			this.Panel_1.BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(0f, 0f, 0f, 0f);
			this.Panel_1.Clip = true;
			this.Panel_1.AddChildLast(this.leafImg);
			this.Panel_1.AddChildLast(this.powerup1);
			this.Panel_1.AddChildLast(this.powerup2);
			this.Panel_1.AddChildLast(this.powerup3);
			this.Panel_1.AddChildLast(this.pwerupBadgeImg1);
			this.Panel_1.AddChildLast(this.pwerupBadgeImg2);
			this.Panel_1.AddChildLast(this.pwerupBadgeImg3);
			this.Panel_1.AddChildLast(powerupCountTxt1);
			this.Panel_1.AddChildLast(powerupCountTxt2);
			this.Panel_1.AddChildLast(powerupCountTxt3);
			// leafImg is the first child of Panel_1, placed before the buttons, so it acts as the
			// tray background behind them.
			this.leafImg.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/gameUI_powerupBg.png");
			this.powerup1.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0f, 0f, 0f, 1f);
			this.powerup1.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			// Custom style draws CustomImage instead of the default skin; normal and pressed share
			// one image, so a press gives no visual change, and the disabled image is null.
			this.powerup1.Style = ButtonStyle.Custom;
			this.powerup1.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings() {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"), 
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this.powerup2.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0f, 0f, 0f, 1f);
			this.powerup2.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.powerup2.Style = ButtonStyle.Custom;
			this.powerup2.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings() {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"), 
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this.powerup3.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0f, 0f, 0f, 1f);
			this.powerup3.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.powerup3.Style = ButtonStyle.Custom;
			this.powerup3.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings() {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"), 
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			// Stretch makes the badge art fill whatever size the layout gives, 36x32 in the
			// horizontal layout.
			this.pwerupBadgeImg1.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Shared/brownBadgeBg.png");
			this.pwerupBadgeImg1.ImageScaleType = ImageScaleType.Stretch;
			this.pwerupBadgeImg2.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Shared/brownBadgeBg.png");
			this.pwerupBadgeImg2.ImageScaleType = ImageScaleType.Stretch;
			this.pwerupBadgeImg3.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Shared/brownBadgeBg.png");
			this.pwerupBadgeImg3.ImageScaleType = ImageScaleType.Stretch;
			// Count labels use the same colour and 20pt font; their text is first set by
			// UpdateLanguage and then by SetCount through the powerup button controllers.
			this.powerupCountTxt1.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.7411765f, 1f, 0f, 1f);
			this.powerupCountTxt1.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 20, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.powerupCountTxt1.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.powerupCountTxt1.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.powerupCountTxt2.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.7411765f, 1f, 0f, 1f);
			this.powerupCountTxt2.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 20, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.powerupCountTxt2.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.powerupCountTxt2.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.powerupCountTxt3.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.7411765f, 1f, 0f, 1f);
			this.powerupCountTxt3.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 20, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.powerupCountTxt3.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Character;
			this.powerupCountTxt3.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.jewelImg.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Shared/jewelLarge.png");
			// Pause button shows only its custom background art, with no icon.
			this.pauseBtn.IconImage = null;
			this.pauseBtn.Style = ButtonStyle.Custom;
			this.pauseBtn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings() {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/gameUI_pauseBtn.png"), 
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/gameUI_pauseBtn.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this.Panel_2.BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(0f, 0f, 0f, 0f);
			this.Panel_2.Clip = true;
			this.Panel_2.AddChildLast(this.lavaWarnBgImg);
			this.Panel_2.AddChildLast(this.lavaWarnBg2Img);
			this.Panel_2.AddChildLast(this.warnMeterPanel);
			this.Panel_2.AddChildLast(this.lavaWarnImg);
			this.lavaWarnBgImg.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/gameUI_lavaWarnBg1.png");
			this.lavaWarnBg2Img.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/gameUI_lavaWarnBg2.png");
			// Alpha 0 hides the meter panel's own fill; Clip stays true because the constructor
			// does not reset it, so warnMeterImg is cut off at the panel's bounds.
			this.warnMeterPanel.BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.6f, 0.6f, 0.6f, 0f);
			this.warnMeterPanel.Clip = true;
			this.warnMeterPanel.AddChildLast(this.warnMeterImg);
			this.warnMeterImg.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/gameUI_lavaWarnMeter.png");
			this.lavaWarnImg.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/gameUI_lavaWarnIcon.png");
			this.jewelMultiplierImg.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/gameUI_multipliedJewel.png");
			this.jewelMultiplierImg.ImageScaleType = ImageScaleType.Stretch;
			
			// Layout is applied only once the full tree exists, and UpdateLanguage runs after so
			// label text is set last.
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}
		
		/// <summary>
		/// Only Vertical gets its own values; every other orientation falls into the default branch
		/// and gets the 960x544 horizontal layout. Each branch sets design size, then position,
		/// size, anchors and visibility of every widget.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation)
			{
				case LayoutOrientation.Vertical:
					this.DesignWidth = 544.0f;
					this.DesignHeight = 960.0f;
					this.Panel_1.SetPosition(654.0f, 211.0f);
					this.Panel_1.SetSize(100.0f, 100.0f);
					this.Panel_1.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.Panel_1.Visible = true;
					this.leafImg.SetPosition(613.0f, 430.0f);
					this.leafImg.SetSize(200.0f, 200.0f);
					this.leafImg.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.leafImg.Visible = true;
					this.powerup1.SetPosition(737.0f, 476.0f);
					this.powerup1.SetSize(214.0f, 56.0f);
					this.powerup1.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.powerup1.Visible = true;
					this.powerup2.SetPosition(737.0f, 476.0f);
					this.powerup2.SetSize(214.0f, 56.0f);
					this.powerup2.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.powerup2.Visible = true;
					this.powerup3.SetPosition(737.0f, 476.0f);
					this.powerup3.SetSize(214.0f, 56.0f);
					this.powerup3.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.powerup3.Visible = true;
					this.pwerupBadgeImg1.SetPosition(454.0f, 303.0f);
					this.pwerupBadgeImg1.SetSize(200.0f, 200.0f);
					this.pwerupBadgeImg1.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.pwerupBadgeImg1.Visible = true;
					this.pwerupBadgeImg2.SetPosition(454.0f, 303.0f);
					this.pwerupBadgeImg2.SetSize(200.0f, 200.0f);
					this.pwerupBadgeImg2.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.pwerupBadgeImg2.Visible = true;
					this.pwerupBadgeImg3.SetPosition(454.0f, 303.0f);
					this.pwerupBadgeImg3.SetSize(200.0f, 200.0f);
					this.pwerupBadgeImg3.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.pwerupBadgeImg3.Visible = true;
					this.powerupCountTxt1.SetPosition(617.0f, 365.0f);
					this.powerupCountTxt1.SetSize(214.0f, 36.0f);
					this.powerupCountTxt1.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.powerupCountTxt1.Visible = true;
					this.powerupCountTxt2.SetPosition(617.0f, 365.0f);
					this.powerupCountTxt2.SetSize(214.0f, 36.0f);
					this.powerupCountTxt2.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.powerupCountTxt2.Visible = true;
					this.powerupCountTxt3.SetPosition(617.0f, 365.0f);
					this.powerupCountTxt3.SetSize(214.0f, 36.0f);
					this.powerupCountTxt3.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.powerupCountTxt3.Visible = true;
					this.jewelImg.SetPosition(814.0f, 59.0f);
					this.jewelImg.SetSize(200.0f, 200.0f);
					this.jewelImg.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.jewelImg.Visible = true;
					this.pauseBtn.SetPosition(471.0f, 173.0f);
					this.pauseBtn.SetSize(214.0f, 56.0f);
					this.pauseBtn.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.pauseBtn.Visible = true;
					this.Panel_2.SetPosition(342.0f, 302.0f);
					this.Panel_2.SetSize(100.0f, 100.0f);
					this.Panel_2.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.Panel_2.Visible = true;
					this.lavaWarnBgImg.SetPosition(171.0f, 128.0f);
					this.lavaWarnBgImg.SetSize(200.0f, 200.0f);
					this.lavaWarnBgImg.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.lavaWarnBgImg.Visible = true;
					this.lavaWarnBg2Img.SetPosition(493.0f, 58.0f);
					this.lavaWarnBg2Img.SetSize(200.0f, 200.0f);
					this.lavaWarnBg2Img.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.lavaWarnBg2Img.Visible = true;
					this.warnMeterPanel.SetPosition(75.0f, 438.0f);
					this.warnMeterPanel.SetSize(100.0f, 100.0f);
					this.warnMeterPanel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.warnMeterPanel.Visible = true;
					this.warnMeterImg.SetPosition(76.0f, 339.0f);
					this.warnMeterImg.SetSize(200.0f, 200.0f);
					this.warnMeterImg.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.warnMeterImg.Visible = true;
					this.lavaWarnImg.SetPosition(463.0f, 172.0f);
					this.lavaWarnImg.SetSize(200.0f, 200.0f);
					this.lavaWarnImg.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.lavaWarnImg.Visible = true;
					this.jewelMultiplierImg.SetPosition(0.0f, 0.0f);
					this.jewelMultiplierImg.SetSize(200.0f, 200.0f);
					this.jewelMultiplierImg.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					this.jewelMultiplierImg.Visible = true;
					break;
				default:
					this.DesignWidth = 960.0f;
					this.DesignHeight = 544.0f;
					// Panel_1 at 700,459 with size 260x85 reaches 960 and 544, exactly the
					// bottom-right corner of the 960x544 design area.
					this.Panel_1.SetPosition(700.0f, 459.0f);
					this.Panel_1.SetSize(260.0f, 85.0f);
					// Anchor flags tie the panel to the bottom and right edges and to its height
					// and width, matching its corner placement.
					this.Panel_1.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.Panel_1.Visible = true;
					// leafImg fills Panel_1 exactly, from 0,0 at the same 260x85 size.
					this.leafImg.SetPosition(0.0f, 0.0f);
					this.leafImg.SetSize(260.0f, 85.0f);
					this.leafImg.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Top | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.leafImg.Visible = true;
					// The three 61x61 buttons sit at x 35, 111 and 188 inside the 260-wide tray,
					// all 18 down from its top.
					this.powerup1.SetPosition(35.0f, 18.0f);
					this.powerup1.SetSize(61.0f, 61.0f);
					this.powerup1.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.powerup1.Visible = true;
					this.powerup2.SetPosition(111.0f, 18.0f);
					this.powerup2.SetSize(61.0f, 61.0f);
					this.powerup2.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.powerup2.Visible = true;
					this.powerup3.SetPosition(188.0f, 18.0f);
					this.powerup3.SetSize(61.0f, 61.0f);
					this.powerup3.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.powerup3.Visible = true;
					// Each badge overlaps the top-right of its button: button 1 spans x 35 to 96
					// and badge 1 spans x 70 to 106.
					this.pwerupBadgeImg1.SetPosition(70.0f, 10.0f);
					this.pwerupBadgeImg1.SetSize(36.0f, 32.0f);
					this.pwerupBadgeImg1.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.pwerupBadgeImg1.Visible = true;
					this.pwerupBadgeImg2.SetPosition(144.0f, 10.0f);
					this.pwerupBadgeImg2.SetSize(36.0f, 32.0f);
					this.pwerupBadgeImg2.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.pwerupBadgeImg2.Visible = true;
					this.pwerupBadgeImg3.SetPosition(223.0f, 10.0f);
					this.pwerupBadgeImg3.SetSize(36.0f, 32.0f);
					this.pwerupBadgeImg3.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.pwerupBadgeImg3.Visible = true;
					// Each 48-wide label is centred over its 36-wide badge: label 1 spans 65 to
					// 113 with centre 89, badge 1 spans 70 to 106 with centre 88.
					this.powerupCountTxt1.SetPosition(65.0f, 9.0f);
					this.powerupCountTxt1.SetSize(48.0f, 34.0f);
					this.powerupCountTxt1.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.powerupCountTxt1.Visible = true;
					this.powerupCountTxt2.SetPosition(139.0f, 9.0f);
					this.powerupCountTxt2.SetSize(48.0f, 34.0f);
					this.powerupCountTxt2.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.powerupCountTxt2.Visible = true;
					this.powerupCountTxt3.SetPosition(218.0f, 9.0f);
					this.powerupCountTxt3.SetSize(48.0f, 34.0f);
					this.powerupCountTxt3.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.powerupCountTxt3.Visible = true;
					// The 37x37 jewel at 807,58 and the 74x74 multiplier jewel at 792,40 have
					// nearly the same centre, about 826,77 and 829,77, so swapping between them
					// keeps the icon in place.
					this.jewelImg.SetPosition(807.0f, 58.0f);
					this.jewelImg.SetSize(37.0f, 37.0f);
					this.jewelImg.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Top | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.jewelImg.Visible = true;
					// Pause button spans x 851 to 949, leaving 11 units to the right edge of 960.
					this.pauseBtn.SetPosition(851.0f, 7.0f);
					this.pauseBtn.SetSize(98.0f, 94.0f);
					this.pauseBtn.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Top | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.pauseBtn.Visible = true;
					// Panel_2 starts at x -25 and its bottom is 381 + 209 = 590, 46 below the 544
					// design height; its children at x 25 line up with the screen's left edge.
					this.Panel_2.SetPosition(-25.0f, 381.0f);
					this.Panel_2.SetSize(274.0f, 209.0f);
					this.Panel_2.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Left | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.Panel_2.Visible = true;
					this.lavaWarnBgImg.SetPosition(25.0f, 21.0f);
					this.lavaWarnBgImg.SetSize(249.0f, 142.0f);
					this.lavaWarnBgImg.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Left | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.lavaWarnBgImg.Visible = true;
					// lavaWarnBg2Img at 0,0 is 206x209, nearly filling the 274x209 panel.
					this.lavaWarnBg2Img.SetPosition(0.0f, 0.0f);
					this.lavaWarnBg2Img.SetSize(206.0f, 209.0f);
					this.lavaWarnBg2Img.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Left | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.lavaWarnBg2Img.Visible = true;
					// warnMeterPanel is 219 wide from x 104, so it reaches x 323, past Panel_2's
					// 274 width; that only shows because Panel_2's clipping is turned off in the
					// constructor.
					this.warnMeterPanel.SetPosition(104.0f, 57.0f);
					this.warnMeterPanel.SetSize(219.0f, 100.0f);
					this.warnMeterPanel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Left | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.warnMeterPanel.Visible = true;
					// warnMeterImg is positioned inside warnMeterPanel, whose clipping bounds what
					// part of the 207x60 meter art is drawn.
					this.warnMeterImg.SetPosition(0.0f, 14.0f);
					this.warnMeterImg.SetSize(207.0f, 60.0f);
					this.warnMeterImg.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.warnMeterImg.Visible = true;
					this.lavaWarnImg.SetPosition(30.0f, 21.0f);
					this.lavaWarnImg.SetSize(145.0f, 137.0f);
					this.lavaWarnImg.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Bottom | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Left | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.lavaWarnImg.Visible = true;
					this.jewelMultiplierImg.SetPosition(792.0f, 40.0f);
					this.jewelMultiplierImg.SetSize(74.0f, 74.0f);
					this.jewelMultiplierImg.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.Top | Sce.PlayStation.HighLevel.UI.Anchors.Height | Sce.PlayStation.HighLevel.UI.Anchors.Right | Sce.PlayStation.HighLevel.UI.Anchors.Width;
					this.jewelMultiplierImg.Visible = true;
					break;
			}
			
			// Stored after the switch so it reflects the layout actually applied.
			currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Writes the fixed text "99+" into every count label; the inventory counts replace it once
		/// initPowerupButtons calls SetCount on each controller.
		/// </summary>
		public void UpdateLanguage()
		{
			
			this.powerupCountTxt1.Text = "99+";
			this.powerupCountTxt2.Text = "99+";
			this.powerupCountTxt3.Text = "99+";
			
		}
		#endregion
		
		/// <summary>
		/// Both branches are empty, so this handler does nothing for either orientation; the same
		/// holds for onShown.
		/// </summary>
		private void onShowing(object sender, EventArgs e)
		{
			switch (currentLayoutOrientation)
			{
				case LayoutOrientation.Vertical:
					break;
				default:
					break;
			}
		}
		
		private void onShown(object sender, EventArgs e)
		{
			switch (currentLayoutOrientation)
			{
				case LayoutOrientation.Vertical:
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// OnPowerupActivated carries the activated PowerupType; OnPauseGame is raised with this
		/// scene as sender when the pause button is pressed.
		/// </summary>
		public event EventHandler<PowerupEventArgs> OnPowerupActivated;
		public event EventHandler OnPauseGame;
		/// <summary>
		/// Created in the constructor from the four lava images and advanced every frame by
		/// OnUpdate.
		/// </summary>
		public LavaWarningController LavaWarningController{ get; private set; }
		
		private bool powerupBtnsEnabled;
		/// <summary>
		/// Setting the same value returns early; a change refreshes every button, but turning it on
		/// still leaves buttons with zero stock disabled.
		/// </summary>
		public bool PowerupBtnsEnabled{ 
			get { return powerupBtnsEnabled; } 
			set 
			{
				if (powerupBtnsEnabled == value) return;
				
				powerupBtnsEnabled = value;
				UpdatePowerupButtons();
			} 
		}
		
		/// <summary>
		/// Controllers built by PowerupUIBtnController.InitPowerupButtons from the three buttons,
		/// three labels and the slotted types.
		/// </summary>
		private PowerupUIBtnController[] powerupButtons;
		/// <summary>
		/// User data taken from AppManager.User at construction; its PowerupInventory drives the
		/// enabled state and counts.
		/// </summary>
		private UserVO userData;
		private TikiTerror.Powerup.PowerupType[] slottedPowerups;
		
		/// <summary>
		/// Order matters: widgets must exist before controllers wrap them, and userData,
		/// slottedPowerups and powerupBtnsEnabled must be set before initPowerupButtons reads them
		/// in updatePowerupBtnState.
		/// </summary>
		public GameUIScene(TikiTerror.Powerup.PowerupType[] slottedPowerups) : base()
		{
			InitializeWidget();
			
			// Assigned to the backing field so the setter's UpdatePowerupButtons does not run
			// before powerupButtons exists.
			powerupBtnsEnabled = true;
			userData = TikiTerror.Config.AppManager.User;
			this.slottedPowerups = slottedPowerups;
			
			// The controller receives both warning backgrounds, the icon and the meter image;
			// warnMeterPanel itself is not passed.
			LavaWarningController = new LavaWarningController(lavaWarnBgImg, lavaWarnBg2Img, lavaWarnImg, warnMeterImg);
			
			initPowerupButtons();
			
			// Clipping is switched off after layout so Panel_2's and Panel_1's children can draw
			// beyond their panels' bounds.
			Panel_2.Clip = false;
			Panel_1.Clip = false;
			
			// Badges come after the buttons in Panel_1 and overlap them, so they are made
			// touch-transparent to keep them from taking touches meant for the buttons beneath.
			pwerupBadgeImg1.TouchResponse = false;
			pwerupBadgeImg2.TouchResponse = false;
			pwerupBadgeImg3.TouchResponse = false;
			
			// One pulse controller per jewel image; PulseJewel picks between them.
			jewelController = new JewelPulseController(jewelImg);
			multipliedJewelController = new JewelPulseController(jewelMultiplierImg);
			
			var pauseBtnController = new SimpleButtonController(pauseBtn);
			// The pause button takes no focus, and its ButtonAction forwards to OnPauseGame
			// through EventUtil.NotifyEvent.
			pauseBtn.Focusable = false;
			var pauseBtnBlockController = new elsavex.HighLevel.UI.Control.BlockingUIController(pauseBtn);
			pauseBtn.ButtonAction += (sender, e) => { elsavex.Util.EventUtil.NotifyEvent (OnPauseGame, this); };
			
			// Subscribe to the shared state, then sync the jewel images once so the initial
			// visibility matches the current multiplier flag; Dispose removes this handler.
			TikiState.Instance.PropertyChanged += HandleTikiStateInstancePropertyChanged;
			updateJewelDisplayMode();
		}
		
		/// <summary>
		/// Builds the button controllers, then for each one subscribes to its activation, attaches
		/// a button controller and a blocking controller to its Btn, and sets its initial enabled
		/// state and count.
		/// </summary>
		private void initPowerupButtons()
		{
			powerupButtons = PowerupUIBtnController.InitPowerupButtons(
				new [] { powerup1, powerup2, powerup3 }, 
				new [] { powerupCountTxt1, powerupCountTxt2, powerupCountTxt3 },	
				slottedPowerups
			);
			
			for (int i = 0; i < powerupButtons.Length; i++)
			{
				var powerupButton = powerupButtons[i];
				powerupButton.OnPowerupBtnActivate += handleBtnOnPowerupBtnActivate;
				var buttonController = new SimpleButtonController(powerupButton.Btn);
				var buttonBlocker = new elsavex.HighLevel.UI.Control.BlockingUIController(powerupButton.Btn);
				updatePowerupBtnState(powerupButton);
			}
			
		}

		/// <summary>
		/// The sender is the PowerupUIBtnController that fired; the event goes out before the
		/// cooldown, so listeners see the activation while the buttons are not yet cooling down.
		/// </summary>
		private void handleBtnOnPowerupBtnActivate(object sender, EventArgs e)
		{
			var powerupButton = (PowerupUIBtnController)sender;
			elsavex.Util.EventUtil.NotifyEvent(OnPowerupActivated, this, new PowerupEventArgs(powerupButton.PowerupType) );

			// ExtraLives neither starts nor takes part in the shared cooldown.
			if (powerupButton.PowerupType != PowerupType.ExtraLives) cooldownPowerups();
		}
		
		/// <summary>
		/// Every non-ExtraLives button cools down, including the one just used.
		/// </summary>
		private void cooldownPowerups()
		{
			foreach (var powerupButton in powerupButtons)
			{
				if (powerupButton.PowerupType == PowerupType.ExtraLives) continue;
				powerupButton.StartCooldown();
			}
		}

		/// <summary>
		/// Call after the inventory changes so enabled state and counts follow the new stock.
		/// </summary>
		public void UpdatePowerupButtons() 
		{
			foreach (var powerupButton in powerupButtons)
			{
				updatePowerupBtnState(powerupButton);
			}
		}

		#region Jewel
		private JewelPulseController jewelController;
		private JewelPulseController multipliedJewelController;
		/// <summary>
		/// Pulses whichever image updateJewelDisplayMode has made visible, since both read the same
		/// IsJewelMultiplierEnabled flag.
		/// </summary>
		public void PulseJewel()
		{
			if (TikiState.Instance.IsJewelMultiplierEnabled)
			{
				multipliedJewelController.PulseJewel();
			}
			else
			{
				jewelController.PulseJewel();
			}
		}
		#endregion Jewel

		/// <summary>
		/// Enabled only when stock is above zero and the global flag is on: with 3 in stock and the
		/// flag off the button is disabled but still shows 3; with 0 in stock it is disabled either
		/// way.
		/// </summary>
		private void updatePowerupBtnState(PowerupUIBtnController btn)
		{
			btn.Enabled = userData.Inventory.PowerupInventory[btn.PowerupType] > 0 && powerupBtnsEnabled;
			btn.SetCount(userData.Inventory.PowerupInventory[btn.PowerupType]);
		}
		
		/// <summary>
		/// Base update runs first, then the lava warning advances by the same elapsed time each
		/// frame.
		/// </summary>
		protected override void OnUpdate(float elapsedTime)
		{
			base.OnUpdate (elapsedTime);
			LavaWarningController.Update(elapsedTime);
		}

		void HandleTikiStateInstancePropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Filters on the property name string, so a rename of that property on TikiState would
			// silently stop this update.
			if (e.PropertyName == "IsJewelMultiplierEnabled")
			{
				updateJewelDisplayMode();
			}
		}
		/// <summary>
		/// Exactly one jewel image is visible at a time: the multiplier image when the flag is on,
		/// the plain jewel otherwise.
		/// </summary>
		private void updateJewelDisplayMode()
		{
			bool isMultiplying = TikiState.Instance.IsJewelMultiplierEnabled;

			jewelMultiplierImg.Visible = isMultiplying;
			jewelImg.Visible = !jewelMultiplierImg.Visible;
		}

		/// <summary>
		/// Only detaches the TikiState handler; widgets and controllers are left to the scene's own
		/// lifetime.
		/// </summary>
		public void Dispose()
		{
			TikiState.Instance.PropertyChanged -= HandleTikiStateInstancePropertyChanged;
		}
	}
}
