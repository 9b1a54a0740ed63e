/*
 * Builds the game-over scene's widget tree. InitializeWidget creates every widget and gives it its
 * field name, then nests them under RootWidget, Panel_1 and contentPanel. It styles them with
 * colours, fonts, custom button images and stretched badge images, then calls SetWidgetLayout for
 * positions and UpdateLanguage for placeholder texts. The parameterless overload used by the
 * constructor always picks the horizontal layout. Nothing here reads game state; scores, distances
 * and powerup counts are written later by the scene's setters and powerup controllers.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;


namespace TikiTerror.UI
{
	public partial class GameOverUIScene : Sce.PlayStation.HighLevel.UI.Scene
	{
		// Declare Widgets
		private Sce.PlayStation.HighLevel.UI.Panel blackOverlayPanel;
		/// <summary>
		/// Container above the overlay that holds leafPanel and contentPanel and clips them to its
		/// bounds.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel Panel_1;
		/// <summary>
		/// Lies behind contentPanel inside Panel_1; in landscape it is larger than the screen.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel leafPanel;
		/// <summary>
		/// Parent of every control below.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel contentPanel;
		/// <summary>
		/// Background art and first child of contentPanel, so it lies under all the controls.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.ImageBox bg;
		/// <summary>
		/// Custom-styled buttons. The constructor wraps them in SimpleButtonController instances,
		/// and addBtnEvents subscribes their ButtonAction.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Button rewardsBtn;
		private Sce.PlayStation.HighLevel.UI.Button achievementsBtn;
		private Sce.PlayStation.HighLevel.UI.Button buyJewelsBtn;
		private Sce.PlayStation.HighLevel.UI.Button buyPowerupsBtn;
		private Sce.PlayStation.HighLevel.UI.Button tikiHutBtn;
		private Sce.PlayStation.HighLevel.UI.Button displayJewelsBtn;
		private Sce.PlayStation.HighLevel.UI.Button settingsBtn;
		/// <summary>
		/// These labels hold template text until the scene's setters replace it with parsed values.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Label bestDistanceTxt;
		private Sce.PlayStation.HighLevel.UI.Label jewelsTxt;
		private Sce.PlayStation.HighLevel.UI.Button playAgainBtn;
		private Sce.PlayStation.HighLevel.UI.Label totalJewelsTxt;
		private Sce.PlayStation.HighLevel.UI.Label distanceTxt;
		/// <summary>
		/// Passed in this order, with the three count labels, to PowerupUIBtnController by the
		/// constructor.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Button powerup1;
		private Sce.PlayStation.HighLevel.UI.Button powerup2;
		private Sce.PlayStation.HighLevel.UI.Button powerup3;
		/// <summary>
		/// Badge images stretched behind the count labels.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.ImageBox powerupNumberBg1;
		private Sce.PlayStation.HighLevel.UI.ImageBox powerupNumberBg2;
		private Sce.PlayStation.HighLevel.UI.ImageBox powerupNumberBg3;
		/// <summary>
		/// Each shows one powerup count and starts out as the text 99+.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Label powerupCountTxt1;
		private Sce.PlayStation.HighLevel.UI.Label powerupCountTxt2;
		private Sce.PlayStation.HighLevel.UI.Label powerupCountTxt3;

		/// <summary>
		/// Always builds the landscape layout.
		/// </summary>
		private void InitializeWidget()
		{
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		/// <summary>
		/// Works in three stages in order: create and name the widgets, link and style them, then
		/// lay them out and set text. SetWidgetLayout and UpdateLanguage dereference every field,
		/// so they have to come after the creation block.
		/// </summary>
		private void InitializeWidget(Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			// Initialize Widgets
			this.blackOverlayPanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.blackOverlayPanel.Name = "blackOverlayPanel";
			this.Panel_1 = new Sce.PlayStation.HighLevel.UI.Panel();
			this.Panel_1.Name = "Panel_1";
			this.leafPanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.leafPanel.Name = "leafPanel";
			this.contentPanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.contentPanel.Name = "contentPanel";
			this.bg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.bg.Name = "bg";
			this.rewardsBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.rewardsBtn.Name = "rewardsBtn";
			this.achievementsBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.achievementsBtn.Name = "achievementsBtn";
			this.buyJewelsBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.buyJewelsBtn.Name = "buyJewelsBtn";
			this.buyPowerupsBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.buyPowerupsBtn.Name = "buyPowerupsBtn";
			this.tikiHutBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.tikiHutBtn.Name = "tikiHutBtn";
			this.displayJewelsBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.displayJewelsBtn.Name = "displayJewelsBtn";
			this.settingsBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.settingsBtn.Name = "settingsBtn";
			this.bestDistanceTxt = new Sce.PlayStation.HighLevel.UI.Label();
			this.bestDistanceTxt.Name = "bestDistanceTxt";
			this.jewelsTxt = new Sce.PlayStation.HighLevel.UI.Label();
			this.jewelsTxt.Name = "jewelsTxt";
			this.playAgainBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.playAgainBtn.Name = "playAgainBtn";
			this.totalJewelsTxt = new Sce.PlayStation.HighLevel.UI.Label();
			this.totalJewelsTxt.Name = "totalJewelsTxt";
			this.distanceTxt = new Sce.PlayStation.HighLevel.UI.Label();
			this.distanceTxt.Name = "distanceTxt";
			this.powerup1 = new Sce.PlayStation.HighLevel.UI.Button();
			this.powerup1.Name = "powerup1";
			this.powerup2 = new Sce.PlayStation.HighLevel.UI.Button();
			this.powerup2.Name = "powerup2";
			this.powerup3 = new Sce.PlayStation.HighLevel.UI.Button();
			this.powerup3.Name = "powerup3";
			this.powerupNumberBg1 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.powerupNumberBg1.Name = "powerupNumberBg1";
			this.powerupNumberBg2 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.powerupNumberBg2.Name = "powerupNumberBg2";
			this.powerupNumberBg3 = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.powerupNumberBg3.Name = "powerupNumberBg3";
			this.powerupCountTxt1 = new Sce.PlayStation.HighLevel.UI.Label();
			this.powerupCountTxt1.Name = "powerupCountTxt1";
			this.powerupCountTxt2 = new Sce.PlayStation.HighLevel.UI.Label();
			this.powerupCountTxt2.Name = "powerupCountTxt2";
			this.powerupCountTxt3 = new Sce.PlayStation.HighLevel.UI.Label();
			this.powerupCountTxt3.Name = "powerupCountTxt3";
			// RootWidget gets only two children: the overlay first, then Panel_1. Everything in
			// Panel_1 therefore comes after the overlay in the child order and sits above it.
			this.RootWidget.AddChildLast(this.blackOverlayPanel);
			this.RootWidget.AddChildLast(this.Panel_1);
			// Opaque black here. The constructor then sets the panel's Alpha to 0, so it shows
			// nothing until that alpha is raised.
			this.blackOverlayPanel.BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.blackOverlayPanel.Clip = true;
			// Alpha 0 in this colour makes Panel_1's own background invisible, so only its
			// children show. Clip confines the children to Panel_1's rectangle, which crops
			// leafPanel's overhang in landscape.
			this.Panel_1.BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.6f, 0.6f, 0.6f, 0.0f);
			this.Panel_1.Clip = true;
			// leafPanel is added before contentPanel, so the content sits above it.
			this.Panel_1.AddChildLast(this.leafPanel);
			this.Panel_1.AddChildLast(this.contentPanel);
			this.leafPanel.BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.6f, 0.6f, 0.6f, 0.0f);
			this.leafPanel.Clip = true;
			// Also transparent and clipped, so any child reaching past contentPanel's bounds is
			// cut at its edge.
			this.contentPanel.BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.6f, 0.6f, 0.6f, 0.0f);
			this.contentPanel.Clip = true;
			// bg is added first, so every control comes after it. The badge images and count
			// labels are added after the powerup buttons, which puts them above the button corners
			// they overlap.
			this.contentPanel.AddChildLast(this.bg);
			this.contentPanel.AddChildLast(this.rewardsBtn);
			this.contentPanel.AddChildLast(this.achievementsBtn);
			this.contentPanel.AddChildLast(this.buyJewelsBtn);
			this.contentPanel.AddChildLast(this.buyPowerupsBtn);
			this.contentPanel.AddChildLast(this.tikiHutBtn);
			this.contentPanel.AddChildLast(this.displayJewelsBtn);
			this.contentPanel.AddChildLast(this.settingsBtn);
			this.contentPanel.AddChildLast(this.bestDistanceTxt);
			this.contentPanel.AddChildLast(this.jewelsTxt);
			this.contentPanel.AddChildLast(this.playAgainBtn);
			this.contentPanel.AddChildLast(this.totalJewelsTxt);
			this.contentPanel.AddChildLast(this.distanceTxt);
			this.contentPanel.AddChildLast(this.powerup1);
			this.contentPanel.AddChildLast(this.powerup2);
			this.contentPanel.AddChildLast(this.powerup3);
			this.contentPanel.AddChildLast(this.powerupNumberBg1);
			this.contentPanel.AddChildLast(this.powerupNumberBg2);
			this.contentPanel.AddChildLast(this.powerupNumberBg3);
			this.contentPanel.AddChildLast(this.powerupCountTxt1);
			this.contentPanel.AddChildLast(this.powerupCountTxt2);
			this.contentPanel.AddChildLast(this.powerupCountTxt3);
			this.bg.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_bg.png");
			// Every custom button here uses the same image file for normal and pressed and sets no
			// disabled image. Any visual feedback on press therefore has to come from elsewhere.
			this.rewardsBtn.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.rewardsBtn.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.rewardsBtn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			// rewardsBtn is the only button with a nonzero nine-patch margin: 42 px at left and
			// right and 27 px at top and bottom keep their size. At its landscape size of 257x109
			// that leaves 257 - 84 = 173 px of stretchable width and 109 - 54 = 55 px of height.
			this.rewardsBtn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_rewardsBtn.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_rewardsBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(42, 27, 42, 27)
			};
			this.achievementsBtn.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.achievementsBtn.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.achievementsBtn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			// Zero margins, here and on the buttons that follow, mean the whole image is stretched
			// to the button's size.
			this.achievementsBtn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_achievementsBtn.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_achievementsBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this.buyJewelsBtn.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.buyJewelsBtn.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.buyJewelsBtn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.buyJewelsBtn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Shared/buyjewelsBtn.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Shared/buyjewelsBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this.buyPowerupsBtn.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.buyPowerupsBtn.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.buyPowerupsBtn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.buyPowerupsBtn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_buypowerupsBtn.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_buypowerupsBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this.tikiHutBtn.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.tikiHutBtn.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.tikiHutBtn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.tikiHutBtn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_tikihutBtn.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_tikihutBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this.displayJewelsBtn.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.displayJewelsBtn.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.displayJewelsBtn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.displayJewelsBtn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_displayjewelsBtn.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_displayjewelsBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this.settingsBtn.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.settingsBtn.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.settingsBtn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.settingsBtn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_settingsBtn.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_settingsBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			// A 28-point system font that the constructor later points at a bundled TTF file.
			// TailTruncation cuts text that is too long at its end instead of wrapping it.
			this.bestDistanceTxt.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.8823529f, 0.4f, 0.0f, 1.0f);
			this.bestDistanceTxt.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 28, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.bestDistanceTxt.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.TailTruncation;
			this.bestDistanceTxt.VerticalAlignment = Sce.PlayStation.HighLevel.UI.VerticalAlignment.Top;
			// Wraps instead of truncating, and is centred horizontally and top-aligned in its box.
			this.jewelsTxt.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.7411765f, 1.0f, 0.0f, 1.0f);
			this.jewelsTxt.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 28, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.jewelsTxt.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.WordWrap;
			this.jewelsTxt.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.jewelsTxt.VerticalAlignment = Sce.PlayStation.HighLevel.UI.VerticalAlignment.Top;
			this.playAgainBtn.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.playAgainBtn.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.playAgainBtn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.playAgainBtn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_playagainBtn.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_playagainBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			// Uses the same colour and size as jewelsTxt, but right-aligned.
			this.totalJewelsTxt.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.7411765f, 1.0f, 0.0f, 1.0f);
			this.totalJewelsTxt.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 28, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.totalJewelsTxt.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.WordWrap;
			this.totalJewelsTxt.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Right;
			// At 44 points this is the largest font set on this screen. Its black shadow is
			// shifted 2 px down and not at all sideways.
			this.distanceTxt.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(1.0f, 0.8627451f, 0.0f, 1.0f);
			this.distanceTxt.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 44, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.distanceTxt.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.TailTruncation;
			this.distanceTxt.VerticalAlignment = Sce.PlayStation.HighLevel.UI.VerticalAlignment.Top;
			this.distanceTxt.TextShadow = new Sce.PlayStation.HighLevel.UI.TextShadowSettings {
				Color = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f),
				HorizontalOffset = 0.0f,
				VerticalOffset = 2.0f,
			};
			// All three powerup buttons start with the same image. The constructor pairs them with
			// the powerup types through PowerupUIBtnController.
			this.powerup1.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.powerup1.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.powerup1.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.powerup1.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this.powerup2.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.powerup2.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.powerup2.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.powerup2.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this.powerup3.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.powerup3.TextFont = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.powerup3.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.powerup3.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			// Stretch scales the badge image to whatever box SetWidgetLayout gives it, 36x32 in
			// landscape, without keeping its aspect ratio.
			this.powerupNumberBg1.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_powerup_numberBG.png");
			this.powerupNumberBg1.ImageScaleType = Sce.PlayStation.HighLevel.UI.ImageScaleType.Stretch;
			this.powerupNumberBg2.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_powerup_numberBG.png");
			this.powerupNumberBg2.ImageScaleType = Sce.PlayStation.HighLevel.UI.ImageScaleType.Stretch;
			this.powerupNumberBg3.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover_powerup_numberBG.png");
			this.powerupNumberBg3.ImageScaleType = Sce.PlayStation.HighLevel.UI.ImageScaleType.Stretch;
			// 20-point and centred, the smallest text on this screen, sized for the 48x34
			// landscape box.
			this.powerupCountTxt1.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.7411765f, 1.0f, 0.0f, 1.0f);
			this.powerupCountTxt1.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 20, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.powerupCountTxt1.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.WordWrap;
			this.powerupCountTxt1.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.powerupCountTxt2.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.7411765f, 1.0f, 0.0f, 1.0f);
			this.powerupCountTxt2.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 20, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.powerupCountTxt2.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.WordWrap;
			this.powerupCountTxt2.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.powerupCountTxt3.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.7411765f, 1.0f, 0.0f, 1.0f);
			this.powerupCountTxt3.Font = new Sce.PlayStation.HighLevel.UI.UIFont(Sce.PlayStation.Core.Imaging.FontAlias.System, 20, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.powerupCountTxt3.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.WordWrap;
			this.powerupCountTxt3.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			// Runs after all styling. The orientation passed in selects the layout branch, and
			// that orientation is stored for later.
			this.SetWidgetLayout(orientation);
			
			// Runs last and overwrites the label texts with the placeholders.
			this.UpdateLanguage();
		}
		
	}
}
