/*
 * Drives the screen of a three-cup pick game. It builds the widget tree, turns a touch on a cup
 * into an OnCupTouched event carrying that cup's index, and plays the animations a caller asks
 * for, reporting back through completion callbacks. PickCup stores the reward in currentReward,
 * which ClaimReward and its two flying-icon builders read later. Home positions recorded on the
 * first OnUpdate in origPos are where every slide returns to, so no animation method may run
 * before that first update. WaitForUITap raises a full-screen touch catcher and queues callbacks
 * until the next touch on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using TikiTerror.UI.Control;
using TikiTerror.Config;

using TikiTerror.Powerup;
using elsavex.Util;
using TikiTerror.Audio;
using TikiTerror.Util;
using elsavex.Serialization.Collection;
using elsavex.HighLevel.UI.Control;

namespace TikiTerror.UI
{
	/// <summary>
	/// Scene for the cup game; its Dispose releases the sound registrations made in the
	/// constructor.
	/// </summary>
	public class TikiCupsGameUIScene:Scene, IDisposable
	{
		/// <summary>
		/// Raised from handleCupTouchEventReceived with the touched cup's position in cups: 0 for
		/// cup1, 1 for cup2, 2 for cup3.
		/// </summary>
		public event EventHandler<CupTouchedEventArgs> OnCupTouched;
        /// <summary>
        /// Shared no-op payload, so a DelayedExecutor can act as a plain wait step inside an
        /// EffectSequence or set the length of a ParallelEffect.
        /// </summary>
        private readonly static Action EMPTY_ACTION = () => {};
		
		/// <summary>
		/// Length of cups, which the constructor fills with the three cup images, so it is 3 on any
		/// constructed scene.
		/// </summary>
		public int CupCount { get { return cups.Length; } }

		// Widgets
		private Panel sceneBackgroundPanel;
		private ImageBox bg;
		private Panel resultsPanel;
		private Panel winPanel;
		private ImageBox burstImg;
		private ImageBox bigJewelImg;
		private ImageBox bigLifeImg;
		private ImageBox smallLifeImg;
		private ImageBox smallJewelImg;
		private ImageBox winTxtImg;
		private Label wonQuantityTxt;
		private ImageBox bigHandOfGodImg;
		private ImageBox smallHandOfGodImg;
		private ImageBox bigUfoImg;
		private ImageBox smallUfoImg;
		private Panel losePanel;
		private ImageBox loseTxtImg;
		private ImageBox cup1;
		private ImageBox cup2;
		private ImageBox cup3;
		private Panel Panel_1;
		private ImageBox tokenCountBg;
		private Label tokenTxt;
		private ImageBox titleImg;
		private ImageBox pickACupTxt;
		private ImageBox touchCatch;
		private Panel jewelPanel;
		private Button buyJewelsBtn;
		private Label jewelsTxt;
		private Panel powerupPanel;
		private ImageBox ImageBox_2;
		private Button powerup3;
		private Button powerup2;
		private Button powerup1;
		private ImageBox pwerupBadgeImg1;
		private ImageBox pwerupBadgeImg2;
		private ImageBox pwerupBadgeImg3;
		private Label powerupCountTxt1;
		private Label powerupCountTxt2;
		private Label powerupCountTxt3;
		/// <summary>
		/// Written by SetWidgetLayout with the orientation it last applied.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		// UI 
		private const float CUP_LIFT_HEIGHT = 150f;
		/// <summary>
		/// Home X and Y of each direct child of RootWidget, captured on the first OnUpdate. It is
		/// null before then, and OnUpdate uses that null as its flag. Only root children are keys,
		/// and lookups are made only for cups, pickACupTxt, jewelPanel and powerupPanel.
		/// </summary>
		private Dictionary<Widget, Vector2> origPos;
		/// <summary>
		/// Results panel transform taken after its pivot moves to the centre; resetResultsPanel
		/// scales from this, so repeated rounds do not compound the 0.55 shrink.
		/// </summary>
		private Matrix4 resultsPanelOrigTransform;
		/// <summary>
		/// Burst transform recorded by measureUI one frame after construction; the spin in PickCup
		/// rotates relative to it and resetResultsPanel restores it.
		/// </summary>
		private Matrix4 burstImgOrigTransform;
		/// <summary>
		/// The running hint shake, or null; HintCup starts a new one only while this is null, and
		/// cancelCupHint clears it.
		/// </summary>
		private Effect currentCupShakeEffect;
		/// <summary>
		/// Reward handed to the latest PickCup, read later by ClaimReward and by both cash-sequence
		/// builders.
		/// </summary>
		private TikiCupReward currentReward;
		/// <summary>
		/// Powerup types passed to the constructor and handed on with powerup1..powerup3 to build
		/// the button controllers.
		/// </summary>
		private PowerupType[] slottedPowerups;
		/// <summary>
		/// Controllers over powerup1..3 and their count labels; SetPowerupCounts and
		/// generateCashPowerupsSequence find buttons through each controller's PowerupType.
		/// </summary>
		private PowerupUIBtnController[] powerupButtons;
		/// <summary>
		/// cup1, cup2 and cup3 in that order; the array position is the index used by OnCupTouched,
		/// HintCup and PickCup.
		/// </summary>
		private ImageBox[] cups;
        /// <summary>
        /// Callbacks queued by WaitForUITap, run in order and then cleared on the next touch of
        /// touchCatch.
        /// </summary>
        private List<Action> waitForUITapActions;


		/// <summary>
		/// Builds the widgets in the landscape (Horizontal) layout, which is the one the
		/// constructor uses.
		/// </summary>
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Creates every widget, assembles the tree, applies images, fonts and colours, then places
		/// everything through SetWidgetLayout and fills in the starting texts through
		/// UpdateLanguage. Children are added in draw order, so later additions sit over earlier
		/// ones.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			sceneBackgroundPanel = new Panel();
			sceneBackgroundPanel.Name = "sceneBackgroundPanel";
			bg = new ImageBox();
			bg.Name = "bg";
			resultsPanel = new Panel();
			resultsPanel.Name = "resultsPanel";
			winPanel = new Panel();
			winPanel.Name = "winPanel";
			burstImg = new ImageBox();
			burstImg.Name = "burstImg";
			bigJewelImg = new ImageBox();
			bigJewelImg.Name = "bigJewelImg";
			bigLifeImg = new ImageBox();
			bigLifeImg.Name = "bigLifeImg";
			smallLifeImg = new ImageBox();
			smallLifeImg.Name = "smallLifeImg";
			smallJewelImg = new ImageBox();
			smallJewelImg.Name = "smallJewelImg";
			winTxtImg = new ImageBox();
			winTxtImg.Name = "winTxtImg";
			wonQuantityTxt = new Label();
			wonQuantityTxt.Name = "wonQuantityTxt";
			bigHandOfGodImg = new ImageBox();
			bigHandOfGodImg.Name = "bigHandOfGodImg";
			smallHandOfGodImg = new ImageBox();
			smallHandOfGodImg.Name = "smallHandOfGodImg";
			bigUfoImg = new ImageBox();
			bigUfoImg.Name = "bigUfoImg";
			smallUfoImg = new ImageBox();
			smallUfoImg.Name = "smallUfoImg";
			losePanel = new Panel();
			losePanel.Name = "losePanel";
			loseTxtImg = new ImageBox();
			loseTxtImg.Name = "loseTxtImg";
			cup1 = new ImageBox();
			cup1.Name = "cup1";
			cup2 = new ImageBox();
			cup2.Name = "cup2";
			cup3 = new ImageBox();
			cup3.Name = "cup3";
			Panel_1 = new Panel();
			Panel_1.Name = "Panel_1";
			tokenCountBg = new ImageBox();
			tokenCountBg.Name = "tokenCountBg";
			tokenTxt = new Label();
			tokenTxt.Name = "tokenTxt";
			titleImg = new ImageBox();
			titleImg.Name = "titleImg";
			pickACupTxt = new ImageBox();
			pickACupTxt.Name = "pickACupTxt";
			touchCatch = new ImageBox();
			touchCatch.Name = "touchCatch";
			jewelPanel = new Panel();
			jewelPanel.Name = "jewelPanel";
			buyJewelsBtn = new Button();
			buyJewelsBtn.Name = "buyJewelsBtn";
			jewelsTxt = new Label();
			jewelsTxt.Name = "jewelsTxt";
			powerupPanel = new Panel();
			powerupPanel.Name = "powerupPanel";
			ImageBox_2 = new ImageBox();
			ImageBox_2.Name = "ImageBox_2";
			powerup3 = new Button();
			powerup3.Name = "powerup3";
			powerup2 = new Button();
			powerup2.Name = "powerup2";
			powerup1 = new Button();
			powerup1.Name = "powerup1";
			pwerupBadgeImg1 = new ImageBox();
			pwerupBadgeImg1.Name = "pwerupBadgeImg1";
			pwerupBadgeImg2 = new ImageBox();
			pwerupBadgeImg2.Name = "pwerupBadgeImg2";
			pwerupBadgeImg3 = new ImageBox();
			pwerupBadgeImg3.Name = "pwerupBadgeImg3";
			powerupCountTxt1 = new Label();
			powerupCountTxt1.Name = "powerupCountTxt1";
			powerupCountTxt2 = new Label();
			powerupCountTxt2.Name = "powerupCountTxt2";
			powerupCountTxt3 = new Label();
			powerupCountTxt3.Name = "powerupCountTxt3";

			// sceneBackgroundPanel
			sceneBackgroundPanel.BackgroundColor = new UIColor(1f, 1f, 1f, 1f);

			// TikiCupsGameUIScene
			this.RootWidget.AddChildLast(sceneBackgroundPanel);
			// With sceneBackgroundPanel added just above, this order sets stacking. The results
			// panel lies beneath the cups, so it shows only where a cup has been lifted away.
			// touchCatch covers the cups and the prompt but sits below jewelPanel and
			// powerupPanel. initOriginalPositions later records these eleven root children.
			this.RootWidget.AddChildLast(bg);
			this.RootWidget.AddChildLast(resultsPanel);
			this.RootWidget.AddChildLast(cup1);
			this.RootWidget.AddChildLast(cup2);
			this.RootWidget.AddChildLast(cup3);
			this.RootWidget.AddChildLast(Panel_1);
			this.RootWidget.AddChildLast(pickACupTxt);
			this.RootWidget.AddChildLast(touchCatch);
			this.RootWidget.AddChildLast(jewelPanel);
			this.RootWidget.AddChildLast(powerupPanel);

			// bg
			bg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_bg.png");
			bg.ImageScaleType = ImageScaleType.AspectOutside;

			// resultsPanel
			resultsPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			resultsPanel.Clip = true;
			resultsPanel.AddChildLast(winPanel);
			resultsPanel.AddChildLast(losePanel);

			// winPanel
			winPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			winPanel.Clip = true;
			winPanel.AddChildLast(burstImg);
			winPanel.AddChildLast(bigJewelImg);
			winPanel.AddChildLast(bigLifeImg);
			winPanel.AddChildLast(smallLifeImg);
			winPanel.AddChildLast(smallJewelImg);
			winPanel.AddChildLast(winTxtImg);
			winPanel.AddChildLast(wonQuantityTxt);
			winPanel.AddChildLast(bigHandOfGodImg);
			winPanel.AddChildLast(smallHandOfGodImg);
			winPanel.AddChildLast(bigUfoImg);
			winPanel.AddChildLast(smallUfoImg);

			// burstImg
			burstImg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_burst.png");
			burstImg.ImageScaleType = ImageScaleType.AspectInside;

			// bigJewelImg
			bigJewelImg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_winJewel.png");
			bigJewelImg.ImageScaleType = ImageScaleType.AspectInside;

			// bigLifeImg
			bigLifeImg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_winLifeBig.png");
			bigLifeImg.ImageScaleType = ImageScaleType.AspectInside;

			// smallLifeImg
			smallLifeImg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_winLifeSmall.png");
			smallLifeImg.ImageScaleType = ImageScaleType.AspectInside;

			// smallJewelImg
			smallJewelImg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_winJewelTxtJewel.png");
			smallJewelImg.ImageScaleType = ImageScaleType.AspectInside;

			// winTxtImg
			winTxtImg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_winTxt.png");
			winTxtImg.ImageScaleType = ImageScaleType.AspectInside;

			// wonQuantityTxt
			wonQuantityTxt.TextColor = new UIColor(0.21960784f, 0.09411765f, 0.003921569f, 1f);
			wonQuantityTxt.Font = new UIFont(FontAlias.System, 52, FontStyle.Regular);
			wonQuantityTxt.TextTrimming = TextTrimming.None;
			wonQuantityTxt.LineBreak = LineBreak.Word;
			wonQuantityTxt.HorizontalAlignment = HorizontalAlignment.Right;
			wonQuantityTxt.VerticalAlignment = VerticalAlignment.Top;

			// bigHandOfGodImg
			bigHandOfGodImg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_winHandOfGodBig.png");
			bigHandOfGodImg.ImageScaleType = ImageScaleType.AspectInside;

			// smallHandOfGodImg
			smallHandOfGodImg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_winHandOfGodSmall.png");
			smallHandOfGodImg.ImageScaleType = ImageScaleType.AspectInside;

			// bigUfoImg
			bigUfoImg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_winUfoBig.png");
			bigUfoImg.ImageScaleType = ImageScaleType.AspectInside;

			// smallUfoImg
			smallUfoImg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_winUfoSmall.png");
			smallUfoImg.ImageScaleType = ImageScaleType.AspectInside;

			// losePanel
			losePanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			losePanel.Clip = true;
			losePanel.AddChildLast(loseTxtImg);

			// loseTxtImg
			loseTxtImg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_loseTxt.png");
			loseTxtImg.ImageScaleType = ImageScaleType.AspectInside;

			// cup1
			cup1.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_cup.png");
			cup1.ImageScaleType = ImageScaleType.AspectInside;

			// cup2
			cup2.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_cup.png");
			cup2.ImageScaleType = ImageScaleType.AspectInside;

			// cup3
			cup3.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_cup.png");
			cup3.ImageScaleType = ImageScaleType.AspectInside;

			// Panel_1
			Panel_1.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			Panel_1.Clip = true;
			Panel_1.AddChildLast(tokenCountBg);
			Panel_1.AddChildLast(tokenTxt);
			Panel_1.AddChildLast(titleImg);

			// tokenCountBg
			tokenCountBg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_tokenCountBg.png");
			tokenCountBg.ImageScaleType = ImageScaleType.AspectInside;

			// tokenTxt
			tokenTxt.TextColor = new UIColor(1f, 0.8627451f, 0f, 1f);
			tokenTxt.Font = new UIFont(FontAlias.System, 52, FontStyle.Regular);
			tokenTxt.TextTrimming = TextTrimming.None;
			tokenTxt.LineBreak = LineBreak.Word;
			tokenTxt.HorizontalAlignment = HorizontalAlignment.Center;
			tokenTxt.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(0.43137255f, 0.101960786f, 0f, 1f),
				HorizontalOffset = 0f,
				VerticalOffset = 3f,
			};

			// titleImg
			titleImg.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_title.png");
			titleImg.ImageScaleType = ImageScaleType.AspectInside;

			// pickACupTxt
			pickACupTxt.Image = new ImageAsset("/Application/assets/UI/TikiCups/tikiCups_pickACup.png");
			pickACupTxt.ImageScaleType = ImageScaleType.AspectInside;

			// touchCatch
			touchCatch.Image = new ImageAsset("/Application/assets/blocker.png");

			// jewelPanel
			jewelPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			jewelPanel.Clip = true;
			jewelPanel.AddChildLast(buyJewelsBtn);
			jewelPanel.AddChildLast(jewelsTxt);

			// buyJewelsBtn
			buyJewelsBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
			buyJewelsBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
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
			jewelsTxt.Font = new UIFont(FontAlias.System, 28, FontStyle.Regular);
			jewelsTxt.LineBreak = LineBreak.Character;
			jewelsTxt.HorizontalAlignment = HorizontalAlignment.Right;

			// powerupPanel
			powerupPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			powerupPanel.Clip = true;
			powerupPanel.AddChildLast(ImageBox_2);
			powerupPanel.AddChildLast(powerup3);
			powerupPanel.AddChildLast(powerup2);
			powerupPanel.AddChildLast(powerup1);
			powerupPanel.AddChildLast(pwerupBadgeImg1);
			powerupPanel.AddChildLast(pwerupBadgeImg2);
			powerupPanel.AddChildLast(pwerupBadgeImg3);
			powerupPanel.AddChildLast(powerupCountTxt1);
			powerupPanel.AddChildLast(powerupCountTxt2);
			powerupPanel.AddChildLast(powerupCountTxt3);

			// ImageBox_2
			ImageBox_2.Image = new ImageAsset("/Application/assets/gameUI_powerupBg.png");

			// powerup3
			powerup3.TextColor = new UIColor(0f, 0f, 0f, 1f);
			powerup3.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			powerup3.Style = ButtonStyle.Custom;
			powerup3.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};

			// powerup2
			powerup2.TextColor = new UIColor(0f, 0f, 0f, 1f);
			powerup2.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			powerup2.Style = ButtonStyle.Custom;
			powerup2.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};

			// powerup1
			powerup1.TextColor = new UIColor(0f, 0f, 0f, 1f);
			powerup1.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			powerup1.Style = ButtonStyle.Custom;
			powerup1.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/GameUI/powerup_ufo_btn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};

			// pwerupBadgeImg1
			pwerupBadgeImg1.Image = new ImageAsset("/Application/assets/UI/Shared/brownBadgeBg.png");
			pwerupBadgeImg1.ImageScaleType = ImageScaleType.Center;

			// pwerupBadgeImg2
			pwerupBadgeImg2.Image = new ImageAsset("/Application/assets/UI/Shared/brownBadgeBg.png");
			pwerupBadgeImg2.ImageScaleType = ImageScaleType.Center;

			// pwerupBadgeImg3
			pwerupBadgeImg3.Image = new ImageAsset("/Application/assets/UI/Shared/brownBadgeBg.png");
			pwerupBadgeImg3.ImageScaleType = ImageScaleType.Center;

			// powerupCountTxt1
			powerupCountTxt1.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
			powerupCountTxt1.Font = new UIFont(FontAlias.System, 20, FontStyle.Regular);
			powerupCountTxt1.LineBreak = LineBreak.Character;
			powerupCountTxt1.HorizontalAlignment = HorizontalAlignment.Center;

			// powerupCountTxt2
			powerupCountTxt2.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
			powerupCountTxt2.Font = new UIFont(FontAlias.System, 20, FontStyle.Regular);
			powerupCountTxt2.LineBreak = LineBreak.Character;
			powerupCountTxt2.HorizontalAlignment = HorizontalAlignment.Center;

			// powerupCountTxt3
			powerupCountTxt3.TextColor = new UIColor(0.7411765f, 1f, 0f, 1f);
			powerupCountTxt3.Font = new UIFont(FontAlias.System, 20, FontStyle.Regular);
			powerupCountTxt3.LineBreak = LineBreak.Character;
			powerupCountTxt3.HorizontalAlignment = HorizontalAlignment.Center;

			// Placement comes after creation so it can position widgets that already exist.
			// Calling SetWidgetLayout again later also sets Visible back to true on every widget,
			// including those the constructor hides.
			SetWidgetLayout(orientation);

			UpdateLanguage();
		}

		/// <summary>
		/// Sets the design size and each widget's position, size, anchors and visibility for one
		/// orientation. Vertical gives a 544x960 design, and any other value falls to the default
		/// branch, a 960x544 landscape design. Positions are in each widget's parent space, which
		/// is why children of the results, win and lose panels have small or negative offsets.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation)
			{
				case LayoutOrientation.Vertical:
					this.DesignWidth = 544;
					this.DesignHeight = 960;

					sceneBackgroundPanel.SetPosition(0, 0);
					sceneBackgroundPanel.SetSize(544, 960);
					sceneBackgroundPanel.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
					sceneBackgroundPanel.Visible = true;

					bg.SetPosition(368, 353);
					bg.SetSize(200, 200);
					bg.Anchors = Anchors.None;
					bg.Visible = true;

					resultsPanel.SetPosition(84, -109);
					resultsPanel.SetSize(100, 100);
					resultsPanel.Anchors = Anchors.None;
					resultsPanel.Visible = true;

					winPanel.SetPosition(-113, -87);
					winPanel.SetSize(100, 100);
					winPanel.Anchors = Anchors.None;
					winPanel.Visible = true;

					burstImg.SetPosition(240, -147);
					burstImg.SetSize(200, 200);
					burstImg.Anchors = Anchors.None;
					burstImg.Visible = true;

					bigJewelImg.SetPosition(-13, 13);
					bigJewelImg.SetSize(200, 200);
					bigJewelImg.Anchors = Anchors.None;
					bigJewelImg.Visible = true;

					bigLifeImg.SetPosition(55, -26);
					bigLifeImg.SetSize(200, 200);
					bigLifeImg.Anchors = Anchors.None;
					bigLifeImg.Visible = true;

					smallLifeImg.SetPosition(311, -36);
					smallLifeImg.SetSize(200, 200);
					smallLifeImg.Anchors = Anchors.None;
					smallLifeImg.Visible = true;

					smallJewelImg.SetPosition(298, 117);
					smallJewelImg.SetSize(200, 200);
					smallJewelImg.Anchors = Anchors.None;
					smallJewelImg.Visible = true;

					winTxtImg.SetPosition(0, 295);
					winTxtImg.SetSize(200, 200);
					winTxtImg.Anchors = Anchors.None;
					winTxtImg.Visible = true;

					wonQuantityTxt.SetPosition(-25, 412);
					wonQuantityTxt.SetSize(214, 36);
					wonQuantityTxt.Anchors = Anchors.None;
					wonQuantityTxt.Visible = true;

					bigHandOfGodImg.SetPosition(652, 457);
					bigHandOfGodImg.SetSize(200, 200);
					bigHandOfGodImg.Anchors = Anchors.None;
					bigHandOfGodImg.Visible = true;

					smallHandOfGodImg.SetPosition(533, 599);
					smallHandOfGodImg.SetSize(200, 200);
					smallHandOfGodImg.Anchors = Anchors.None;
					smallHandOfGodImg.Visible = true;

					bigUfoImg.SetPosition(230, 470);
					bigUfoImg.SetSize(200, 200);
					bigUfoImg.Anchors = Anchors.None;
					bigUfoImg.Visible = true;

					smallUfoImg.SetPosition(101, 585);
					smallUfoImg.SetSize(200, 200);
					smallUfoImg.Anchors = Anchors.None;
					smallUfoImg.Visible = true;

					losePanel.SetPosition(-179, -278);
					losePanel.SetSize(100, 100);
					losePanel.Anchors = Anchors.None;
					losePanel.Visible = true;

					loseTxtImg.SetPosition(238, -18);
					loseTxtImg.SetSize(200, 200);
					loseTxtImg.Anchors = Anchors.None;
					loseTxtImg.Visible = true;

					cup1.SetPosition(84, 189);
					cup1.SetSize(200, 200);
					cup1.Anchors = Anchors.None;
					cup1.Visible = true;

					cup2.SetPosition(84, 189);
					cup2.SetSize(200, 200);
					cup2.Anchors = Anchors.None;
					cup2.Visible = true;

					cup3.SetPosition(84, 189);
					cup3.SetSize(200, 200);
					cup3.Anchors = Anchors.None;
					cup3.Visible = true;

					Panel_1.SetPosition(76, 9);
					Panel_1.SetSize(100, 100);
					Panel_1.Anchors = Anchors.None;
					Panel_1.Visible = true;

					tokenCountBg.SetPosition(302, -145);
					tokenCountBg.SetSize(200, 200);
					tokenCountBg.Anchors = Anchors.None;
					tokenCountBg.Visible = true;

					tokenTxt.SetPosition(82, 94);
					tokenTxt.SetSize(214, 36);
					tokenTxt.Anchors = Anchors.None;
					tokenTxt.Visible = true;

					titleImg.SetPosition(83, 28);
					titleImg.SetSize(200, 200);
					titleImg.Anchors = Anchors.None;
					titleImg.Visible = true;

					pickACupTxt.SetPosition(-41, 406);
					pickACupTxt.SetSize(200, 200);
					pickACupTxt.Anchors = Anchors.None;
					pickACupTxt.Visible = true;

					touchCatch.SetPosition(0, 0);
					touchCatch.SetSize(200, 200);
					touchCatch.Anchors = Anchors.None;
					touchCatch.Visible = true;

					jewelPanel.SetPosition(860, 1);
					jewelPanel.SetSize(100, 100);
					jewelPanel.Anchors = Anchors.None;
					jewelPanel.Visible = true;

					buyJewelsBtn.SetPosition(677, 45);
					buyJewelsBtn.SetSize(214, 56);
					buyJewelsBtn.Anchors = Anchors.None;
					buyJewelsBtn.Visible = true;

					jewelsTxt.SetPosition(653, 9);
					jewelsTxt.SetSize(214, 36);
					jewelsTxt.Anchors = Anchors.None;
					jewelsTxt.Visible = true;

					powerupPanel.SetPosition(860, 450);
					powerupPanel.SetSize(100, 100);
					powerupPanel.Anchors = Anchors.None;
					powerupPanel.Visible = true;

					ImageBox_2.SetPosition(613, 430);
					ImageBox_2.SetSize(200, 200);
					ImageBox_2.Anchors = Anchors.None;
					ImageBox_2.Visible = true;

					powerup3.SetPosition(737, 476);
					powerup3.SetSize(214, 56);
					powerup3.Anchors = Anchors.None;
					powerup3.Visible = true;

					powerup2.SetPosition(737, 476);
					powerup2.SetSize(214, 56);
					powerup2.Anchors = Anchors.None;
					powerup2.Visible = true;

					powerup1.SetPosition(737, 476);
					powerup1.SetSize(214, 56);
					powerup1.Anchors = Anchors.None;
					powerup1.Visible = true;

					pwerupBadgeImg1.SetPosition(454, 303);
					pwerupBadgeImg1.SetSize(200, 200);
					pwerupBadgeImg1.Anchors = Anchors.None;
					pwerupBadgeImg1.Visible = true;

					pwerupBadgeImg2.SetPosition(454, 303);
					pwerupBadgeImg2.SetSize(200, 200);
					pwerupBadgeImg2.Anchors = Anchors.None;
					pwerupBadgeImg2.Visible = true;

					pwerupBadgeImg3.SetPosition(454, 303);
					pwerupBadgeImg3.SetSize(200, 200);
					pwerupBadgeImg3.Anchors = Anchors.None;
					pwerupBadgeImg3.Visible = true;

					powerupCountTxt1.SetPosition(617, 365);
					powerupCountTxt1.SetSize(214, 36);
					powerupCountTxt1.Anchors = Anchors.None;
					powerupCountTxt1.Visible = true;

					powerupCountTxt2.SetPosition(617, 365);
					powerupCountTxt2.SetSize(214, 36);
					powerupCountTxt2.Anchors = Anchors.None;
					powerupCountTxt2.Visible = true;

					powerupCountTxt3.SetPosition(617, 365);
					powerupCountTxt3.SetSize(214, 36);
					powerupCountTxt3.Anchors = Anchors.None;
					powerupCountTxt3.Visible = true;

					break;

				// Landscape layout, the one InitializeWidget() passes in. Cups sit at X 75, 384
				// and 694 on Y 192, each 207x289.
				default:
					this.DesignWidth = 960;
					this.DesignHeight = 544;

					sceneBackgroundPanel.SetPosition(0, 0);
					sceneBackgroundPanel.SetSize(960, 544);
					sceneBackgroundPanel.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
					sceneBackgroundPanel.Visible = true;

					bg.SetPosition(-23, -15);
					bg.SetSize(1024, 576);
					bg.Anchors = Anchors.None;
					bg.Visible = true;

					// Starts at cup1's spot; PickCup moves it to whichever cup is chosen.
					resultsPanel.SetPosition(75, 192);
					resultsPanel.SetSize(202, 289);
					resultsPanel.Anchors = Anchors.Bottom;
					resultsPanel.Visible = true;

					winPanel.SetPosition(0, 0);
					winPanel.SetSize(202, 289);
					winPanel.Anchors = Anchors.Bottom;
					winPanel.Visible = true;

					// The burst is 405x546 around a 202x289 panel, spanning X -95 to 310 and Y
					// -208 to 338, so it overhangs on every side. It shows only because the
					// constructor turns Clip off on the results and win panels.
					burstImg.SetPosition(-95, -208);
					burstImg.SetSize(405, 546);
					burstImg.Anchors = Anchors.None;
					burstImg.Visible = true;

					bigJewelImg.SetPosition(28, 2);
					bigJewelImg.SetSize(161, 153);
					bigJewelImg.Anchors = Anchors.None;
					bigJewelImg.Visible = true;

					bigLifeImg.SetPosition(7, -24);
					bigLifeImg.SetSize(200, 195);
					bigLifeImg.Anchors = Anchors.None;
					bigLifeImg.Visible = true;

					smallLifeImg.SetPosition(98, 185);
					smallLifeImg.SetSize(99, 96);
					smallLifeImg.Anchors = Anchors.None;
					smallLifeImg.Visible = true;

					smallJewelImg.SetPosition(94, 177);
					smallJewelImg.SetSize(109, 109);
					smallJewelImg.Anchors = Anchors.None;
					smallJewelImg.Visible = true;

					winTxtImg.SetPosition(-8, 160);
					winTxtImg.SetSize(210, 43);
					winTxtImg.Anchors = Anchors.None;
					winTxtImg.Visible = true;

					wonQuantityTxt.SetPosition(-66, 207);
					wonQuantityTxt.SetSize(187, 59);
					wonQuantityTxt.Anchors = Anchors.None;
					wonQuantityTxt.Visible = true;

					bigHandOfGodImg.SetPosition(18, -33);
					bigHandOfGodImg.SetSize(217, 265);
					bigHandOfGodImg.Anchors = Anchors.None;
					bigHandOfGodImg.Visible = true;

					smallHandOfGodImg.SetPosition(123, 206);
					smallHandOfGodImg.SetSize(50, 54);
					smallHandOfGodImg.Anchors = Anchors.None;
					smallHandOfGodImg.Visible = true;

					bigUfoImg.SetPosition(5, -64);
					bigUfoImg.SetSize(217, 217);
					bigUfoImg.Anchors = Anchors.None;
					bigUfoImg.Visible = true;

					smallUfoImg.SetPosition(122, 205);
					smallUfoImg.SetSize(55, 49);
					smallUfoImg.Anchors = Anchors.None;
					smallUfoImg.Visible = true;

					losePanel.SetPosition(0, 0);
					losePanel.SetSize(202, 289);
					losePanel.Anchors = Anchors.Bottom;
					losePanel.Visible = true;

					loseTxtImg.SetPosition(-113, -73);
					loseTxtImg.SetSize(434, 434);
					loseTxtImg.Anchors = Anchors.None;
					loseTxtImg.Visible = true;

					cup1.SetPosition(75, 192);
					cup1.SetSize(207, 289);
					cup1.Anchors = Anchors.Bottom;
					cup1.Visible = true;

					cup2.SetPosition(384, 192);
					cup2.SetSize(207, 289);
					cup2.Anchors = Anchors.Bottom;
					cup2.Visible = true;

					cup3.SetPosition(694, 192);
					cup3.SetSize(207, 289);
					cup3.Anchors = Anchors.Bottom;
					cup3.Visible = true;

					Panel_1.SetPosition(-1, 30);
					Panel_1.SetSize(962, 163);
					Panel_1.Anchors = Anchors.Top;
					Panel_1.Visible = true;

					tokenCountBg.SetPosition(111, 31);
					tokenCountBg.SetSize(107, 109);
					tokenCountBg.Anchors = Anchors.None;
					tokenCountBg.Visible = true;

					tokenTxt.SetPosition(110, 50);
					tokenTxt.SetSize(97, 61);
					tokenTxt.Anchors = Anchors.None;
					tokenTxt.Visible = true;

					titleImg.SetPosition(198, 53);
					titleImg.SetSize(687, 57);
					titleImg.Anchors = Anchors.None;
					titleImg.Visible = true;

					pickACupTxt.SetPosition(119, 429);
					pickACupTxt.SetSize(740, 115);
					pickACupTxt.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Width;
					pickACupTxt.Visible = true;

					touchCatch.SetPosition(0, 0);
					// touchCatch spans the full 960x544 design, so while visible it takes touches
					// meant for everything drawn beneath it.
					touchCatch.SetSize(960, 544);
					touchCatch.Anchors = Anchors.None;
					touchCatch.Visible = true;

					jewelPanel.SetPosition(712, 1);
					jewelPanel.SetSize(247, 84);
					jewelPanel.Anchors = Anchors.Top | Anchors.Right;
					jewelPanel.Visible = true;

					buyJewelsBtn.SetPosition(0, -19);
					buyJewelsBtn.SetSize(197, 105);
					buyJewelsBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
					buyJewelsBtn.Visible = true;

					jewelsTxt.SetPosition(15, 29);
					jewelsTxt.SetSize(127, 36);
					jewelsTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
					jewelsTxt.Visible = true;

					powerupPanel.SetPosition(700, 454);
					powerupPanel.SetSize(259, 90);
					powerupPanel.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Right | Anchors.Width;
					powerupPanel.Visible = true;

					ImageBox_2.SetPosition(0, 6);
					ImageBox_2.SetSize(260, 85);
					ImageBox_2.Anchors = Anchors.None;
					ImageBox_2.Visible = true;

					// powerup1 is leftmost at X 35, then powerup2 at 111 and powerup3 at 188; each
					// badge and count label sits over the top-right corner of its button.
					powerup3.SetPosition(188, 24);
					powerup3.SetSize(61, 61);
					powerup3.Anchors = Anchors.None;
					powerup3.Visible = true;

					powerup2.SetPosition(111, 24);
					powerup2.SetSize(61, 61);
					powerup2.Anchors = Anchors.None;
					powerup2.Visible = true;

					powerup1.SetPosition(35, 24);
					powerup1.SetSize(61, 61);
					powerup1.Anchors = Anchors.None;
					powerup1.Visible = true;

					pwerupBadgeImg1.SetPosition(70, 10);
					pwerupBadgeImg1.SetSize(36, 32);
					pwerupBadgeImg1.Anchors = Anchors.Height | Anchors.Width;
					pwerupBadgeImg1.Visible = true;

					pwerupBadgeImg2.SetPosition(144, 10);
					pwerupBadgeImg2.SetSize(36, 32);
					pwerupBadgeImg2.Anchors = Anchors.Height | Anchors.Width;
					pwerupBadgeImg2.Visible = true;

					pwerupBadgeImg3.SetPosition(223, 10);
					pwerupBadgeImg3.SetSize(36, 32);
					pwerupBadgeImg3.Anchors = Anchors.Height | Anchors.Width;
					pwerupBadgeImg3.Visible = true;

					powerupCountTxt1.SetPosition(65, 9);
					powerupCountTxt1.SetSize(48, 34);
					powerupCountTxt1.Anchors = Anchors.Height | Anchors.Width;
					powerupCountTxt1.Visible = true;

					powerupCountTxt2.SetPosition(139, 9);
					powerupCountTxt2.SetSize(48, 34);
					powerupCountTxt2.Anchors = Anchors.None;
					powerupCountTxt2.Visible = true;

					powerupCountTxt3.SetPosition(218, 9);
					powerupCountTxt3.SetSize(48, 34);
					powerupCountTxt3.Anchors = Anchors.Height | Anchors.Width;
					powerupCountTxt3.Visible = true;

					break;
			}
			_currentLayoutOrientation = orientation;
		}

		/// <summary>
		/// Sets fixed starting strings; SetJewelCount, SetTokensLeft and setResultsPanel overwrite
		/// the jewel, token and won-quantity labels at run time.
		/// </summary>
		public void UpdateLanguage()
		{
			this.Title = "scoreTxt";

			wonQuantityTxt.Text = "50";

			tokenTxt.Text = "x20";

			jewelsTxt.Text = "{jewels}";

			powerupCountTxt1.Text = "99+";

			powerupCountTxt2.Text = "99+";

			powerupCountTxt3.Text = "99+";
		}

		/// <summary>
		/// Builds the scene in landscape, then adjusts what the builder set: clipping off, centre
		/// pivots, the custom typeface, the tilted token label and hidden panels. Measuring the
		/// burst waits one frame, and home positions wait for the first OnUpdate, so animation
		/// methods should not be called right after construction.
		/// </summary>
		public TikiCupsGameUIScene (PowerupType[] slottedPowerups)
		{
			InitializeWidget ();

			this.slottedPowerups = slottedPowerups;
			
			// Allow content to animate outside of the panel bounds
			resultsPanel.Clip = false;
			winPanel.Clip = false;
			losePanel.Clip = false;
			powerupPanel.Clip = false;
			jewelPanel.Clip = false;
			
			// Pivot the results panel around its center so it can be scaled in place
			resultsPanel.PivotType = PivotType.MiddleCenter;
			// Captured right after the pivot change, so the saved transform already includes the
			// centre pivot.
			resultsPanelOrigTransform = resultsPanel.Transform3D;

			// Apply typefaces
			jewelsTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			wonQuantityTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			tokenTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			
			// Rotate token count widget to align with the brush stroke background
			tokenTxt.PivotType = PivotType.MiddleCenter;
			// Multiplying the current transform by a -11 degree Z rotation turns the label about
			// its centre because of the pivot set just above.
			tokenTxt.Transform3D = tokenTxt.Transform3D * Matrix4.RotationZ (-FMath.Radians (11));
			
			// This panel will be shown on winning a reward
			resultsPanel.Visible = false;

            // Initialize the powerup buttons
            powerupButtons = PowerupUIBtnController.InitPowerupButtons(
				new Button[] { powerup1, powerup2, powerup3 }, 
				new Label[] { powerupCountTxt1, powerupCountTxt2, powerupCountTxt3 }, 
				slottedPowerups);

			// Initialize cup UI options
			this.initCups ();

			// Initialize the touch catch panel to disable player input during animation
			this.initTouchCatch ();

			// Hide our UI by default
			pickACupTxt.Visible = false;
			jewelPanel.Visible = false;
			powerupPanel.Visible = false;

			this.addSound ();

			// Give the UI a chance to populate before measuring it
			// and generating position animations
			new DelayFramesExecutor (1, this.measureUI).Start ();
		}

		/// <summary>
		/// Runs one frame after construction. Setting the burst's pivot to its centre and storing
		/// its transform gives the baseline that PickCup spins around and resetResultsPanel returns
		/// to.
		/// </summary>
		private void measureUI()
		{
			// Measure our jewel burst effect
			burstImg.PivotType = PivotType.MiddleCenter;
			burstImgOrigTransform = burstImg.Transform3D;
		}

		/// <summary>
		/// On the first update only, records home positions and then pushes the two side panels off
		/// screen. Recording must come first, because postInitPos overwrites the Y values being
		/// saved.
		/// </summary>
		protected override void OnUpdate (float elapsedTime)
		{
			if (origPos == null) 
			{
				this.initOriginalPositions ();
				this.postInitPos ();
			}

			base.OnUpdate (elapsedTime);
		}

		/// <summary>
		/// In landscape, jewelPanel is 84 high, so its Y becomes -84, just above the top edge, and
		/// powerupPanel's Y becomes the root's height, just below the bottom. ClaimReward slides
		/// the chosen one to its recorded Y (1 or 454) and later back to this spot.
		/// </summary>
		private void postInitPos()
		{
			// Force the panels out of frame after measuring their original position so 
			// we can scoot them down later on
			jewelPanel.Y = -jewelPanel.Height;
			powerupPanel.Y = this.RootWidget.Height;
		}

		/// <summary>
		/// Registers the five clips this scene plays. The jewel-collect clip gets an extra argument
		/// of 7, and removeSound passes the same paths and the same 7.
		/// </summary>
		private void addSound()
		{
			TikiSoundChannel.SFX.Get ().AddSound ("/Application/assets/audio/TTCUP3.wav");
			TikiSoundChannel.SFX.Get ().AddSound ("/Application/assets/audio/TTCUP2.wav");
			TikiSoundChannel.SFX.Get ().AddSound ("/Application/assets/audio/TTCUP1.wav");
			TikiSoundChannel.SFX.Get ().AddSound (AssetPath.SFX_GAME_JEWEL_COLLECT[0], 7);
			TikiSoundChannel.SFX.Get ().AddSound ("/Application/assets/audio/TTPWRUP.wav");
		}

		private void removeSound()
		{
			TikiSoundChannel.SFX.Get ().RemoveSound ("/Application/assets/audio/TTCUP3.wav");
			TikiSoundChannel.SFX.Get ().RemoveSound ("/Application/assets/audio/TTCUP2.wav");
			TikiSoundChannel.SFX.Get ().RemoveSound ("/Application/assets/audio/TTCUP1.wav");
			TikiSoundChannel.SFX.Get ().RemoveSound (AssetPath.SFX_GAME_JEWEL_COLLECT[0], 7);
			TikiSoundChannel.SFX.Get ().RemoveSound ("/Application/assets/audio/TTPWRUP.wav");
		}

		/// <summary>
		/// Snapshots X and Y of each direct child of RootWidget. Dictionary.Add throws on a
		/// repeated key, so this runs once, behind OnUpdate's null check.
		/// </summary>
		private void initOriginalPositions()
		{
			origPos = new Dictionary<Widget, Vector2>();
			foreach(Widget widget in this.RootWidget.Children) 
			{
				origPos.Add(widget, new Vector2(widget.X, widget.Y));
			}
		}

		/// <summary>
		/// Sets up the gate used by WaitForUITap. The catcher starts hidden, and a touch event on
		/// it hides it again, runs each queued callback in queue order, then empties the queue, so
		/// each callback runs once.
		/// </summary>
		private void initTouchCatch()
		{
            waitForUITapActions = new List<Action>();

            // Hide all UI feedback mechanisms on waiting for tap function by default
            touchCatch.Visible = false;

            // Attach the touch listener, which will hide the touch catch panel
            //  as well as invoking all registered callbacks
			touchCatch.TouchEventReceived += (sender, e) => 
			{
				touchCatch.Visible = false;
                // The queue is being enumerated while callbacks run, so a callback must not call
                // WaitForUITap directly; adding to the list mid-loop makes foreach throw
                // InvalidOperationException.
                foreach (var action in waitForUITapActions)
                    action();
                waitForUITapActions.Clear();
			};
		}

		/// <summary>
		/// Keeps the cups in index order and sends touches on every cup to the same handler.
		/// </summary>
		private void initCups()
		{
			this.cups = new ImageBox[]{cup1,cup2,cup3};
			for (int i = 0; i < cups.Length; i++) {
				cups [i].TouchEventReceived += this.handleCupTouchEventReceived;
			}
		}

		/// <summary>
		/// Turns the sender back into its cup index with Array.IndexOf and forwards it through
		/// EventUtil.NotifyEvent; a touch on cup3 reports index 2. Every touch event delivered to a
		/// cup is forwarded, with no check of its kind here.
		/// </summary>
		private void handleCupTouchEventReceived (object sender, TouchEventArgs e)
		{
			EventUtil.NotifyEvent (OnCupTouched, this, 
			                       new CupTouchedEventArgs (
				Array.IndexOf (cups, (ImageBox)sender)));
		}

		/// <summary>
		/// Jewel counter text, formatted by StringUtil.CommaSeparate.
		/// </summary>
		public void SetJewelCount (int jewels)
		{
			jewelsTxt.Text = StringUtil.CommaSeparate(jewels);
		}

		/// <summary>
		/// Only plays the jewel-collect clip; nothing moves or scales here.
		/// </summary>
		public void PulseJewel()
		{
			TikiSoundChannel.SFX.Get ().PlaySound (AssetPath.SFX_GAME_JEWEL_COLLECT [0]);
		}

		/// <summary>
		/// The token label reads x followed by the count, so 7 gives x7.
		/// </summary>
		public void SetTokensLeft(int tokens)
		{
			tokenTxt.Text = "x" + tokens;
		}

		/// <summary>
		/// Reads the count for each button's PowerupType from the dictionary and hands it to that
		/// button's controller.
		/// </summary>
		public void SetPowerupCounts(SerializableDictionary<PowerupType, int> powerupCount)
		{
			foreach (PowerupUIBtnController p in this.powerupButtons) 
			{
				p.SetCount (powerupCount[p.PowerupType]);
			}
		}

		/// <summary>
		/// Only plays the powerup clip registered in addSound.
		/// </summary>
		public void PulsePowerup()
		{
			TikiSoundChannel.SFX.Get ().PlaySound ("/Application/assets/audio/TTPWRUP.wav");
		}

		/// <summary>
		/// Shows the full-screen catcher and queues onTap. Several calls before a touch queue
		/// several callbacks, and that one touch runs them all.
		/// </summary>
		public void WaitForUITap(Action onTap)
		{
			touchCatch.Visible = true;
            this.waitForUITapActions.Add(onTap);
		}

		/// <summary>
		/// Slides the pick prompt from wherever it is to its home Y, then calls onComplete after
		/// the same 750 the slide takes, so the cups become usable once the prompt has arrived. It
		/// reads origPos, so it must follow the first OnUpdate.
		/// </summary>
		public void PlayGameStartAnimation(Action onComplete)
		{
			// Make sure we don't have the results panel up
			resultsPanel.Visible = false;

			// Undim the UI
			float moveDuration = this.setPickACupTxtVisible (true);

			// Give the UI enough time to undim before we let players touch the cups
			new DelayedExecutor (moveDuration, onComplete).Start ();
		}

		/// <summary>
		/// Moves the prompt vertically over 750 and keeps its X. Showing makes it visible first and
		/// slides it to its recorded home Y. Hiding slides it to the root's height, just past the
		/// bottom edge, and hides it when the move stops. Returns the duration so callers can
		/// schedule work after it.
		/// </summary>
		private float setPickACupTxtVisible(bool visible)
		{
			const float DURATION = 750f;
			Effect effect;
			if (visible) {
				pickACupTxt.Visible = true;
				effect = new MoveEffect (pickACupTxt, DURATION, pickACupTxt.X, origPos 
					[pickACupTxt].Y, MoveEffectInterpolator.EaseOutQuad);
			} else {
				effect = new MoveEffect (pickACupTxt, DURATION, pickACupTxt.X, 
					RootWidget.Height, MoveEffectInterpolator.EaseOutQuad);	
				// Hidden only when the move ends, so it stays visible while it slides out.
				effect.EffectStopped += (sender, e) => 
					{
						pickACupTxt.Visible = false;
					};			
			}
			effect.Start ();
			return DURATION;
		}

		/// <summary>
		/// Shakes cups[index] for 1000 as a hint. The index is used only when no shake is running,
		/// and 0 to 2 are the valid values.
		/// </summary>
		public void HintCup(int index)
		{
            // If we're already hinting a cup, then don't bother hinting any more
			if (currentCupShakeEffect != null)
				return;

			currentCupShakeEffect = new ShakeEffect (cups [index], 1000f, 3f, Vector2.One);
			// When the shake ends by itself, cancelCupHint clears the field so a later HintCup can
			// start another.
			currentCupShakeEffect.EffectStopped += (sender, e) => 
			{
				cancelCupHint ();
			};
			currentCupShakeEffect.Start ();
		}

		/// <summary>
		/// Stops the running hint and clears it; a call with no hint running returns at the null
		/// check.
		/// </summary>
		private void cancelCupHint()
		{
            // Stop
			if (currentCupShakeEffect == null)
				return;
			currentCupShakeEffect.Stop ();
			currentCupShakeEffect = null;
		}

		/// <summary>
		/// Plays the reveal for cups[index]. Three animations start together. The results panel
		/// waits CUP_LIFT_HEIGHT, then zooms from 0.55 to full scale over 1500. The burst fades in
		/// and spins over 2000. The chosen cup rises 1.25 cup heights above home with an overshoot
		/// over 1500. onComplete follows the cup's rise after another 1500, so it runs about 3000
		/// after the call. A win means index == winIndex, and isMajorReward only picks the sound.
		/// </summary>
		public void PickCup(int index, int winIndex, TikiCupReward reward, bool isMajorReward, Action onComplete)
		{
			// The full cup clearing animation sequence plays out in this method
            // The completion callback is invoked when all faux 3D animations have finished

            // Stop hinting
			cancelCupHint ();

            // Reset the UI for a new animation
			resetResultsPanel ();
			// The prompt slides out at once; its returned duration is not needed here.
			setPickACupTxtVisible (false);

			// Identify the reward
			currentReward = reward;

			// On a loss only losePanel shows and no reward image is turned on, since
			// resetResultsPanel hid them all; currentReward is still replaced.
			bool isWin = index == winIndex;
			winPanel.Visible = isWin;
			losePanel.Visible = !isWin;
			string targetSound;
			if (isWin) {
				setResultsPanel (reward);
				// Sound choice: a major win plays TTCUP1, any other win TTCUP2, and a loss TTCUP3,
				// each 500 after the call.
				targetSound = isMajorReward ? "/Application/assets/audio/TTCUP1.wav" : "/Application/assets/audio/TTCUP2.wav";
			} else {
				targetSound = "/Application/assets/audio/TTCUP3.wav";
			}

            // Play a sound effect representative of the action that the player has started
			new DelayedExecutor (500, () => 
			{
				TikiSoundChannel.SFX.Get ().PlaySound (targetSound);
			}).Start ();

            // Center the results panel on the selected cup panel
			resultsPanel.X = cups[index].X + resultsPanel.Width / 2f;
			resultsPanel.Y = cups[index].Y + resultsPanel.Height / 2f;
			resultsPanel.Visible = true;

			// First sequence: the zoom begins CUP_LIFT_HEIGHT (150) after the cup starts rising,
			// growing the panel back from the 0.55 scale set by resetResultsPanel with an elastic
			// ease over 1500.
			EffectSequence seq = new EffectSequence ();

            // Pause for lift time
            seq.Add(new DelayedExecutor(CUP_LIFT_HEIGHT, EMPTY_ACTION));

            // Animate the results panel, popping to prominence
            seq.Add(new ZoomEffect(resultsPanel, 1500f, 1f, ZoomEffectInterpolator.Elastic));

            // Start, bitch
			seq.Start ();

			seq = new EffectSequence ();

			// Fade and spin run side by side. The spin's start value is read from the burst's
			// current rotation angle through a quaternion, which after resetResultsPanel is the
			// angle of the saved transform. Each step sets the transform to the saved one times a
			// Z rotation, heading to 540 degrees (one and a half turns) with an ease-out-circ over
			// 2000.
			seq.Add (new ParallelEffect (				
				new FadeInEffect (burstImg, 2000f, FadeInEffectInterpolator.Linear),
				new GenericFloatEffect(FMath.Radians(540), () => 
                {
                    Vector3 axis;
                    float angle;
                    Quaternion.FromMatrix4(burstImg.Transform3D).ToAxisAngle(out axis, out angle);
                    return angle;

                }, 
                	(float val) => burstImg.Transform3D = burstImgOrigTransform * Matrix4.RotationZ (val), 2000f, AnimationUtility.EaseOutCircInterpolator)
			));
			seq.Start ();
			
			seq = new EffectSequence ();
			ImageBox target = cups [index];
			// Landscape example: home Y 192 minus 289 * 1.25 = 361.25 gives -169.25, so the cup
			// rises above the top edge.
			seq.Add (new MoveEffect (target, 1500, target.X, 
				origPos [target].Y - target.Height * 1.25f, MoveEffectInterpolator.Overshoot));
			// onComplete runs after a further 1500, once the rise has finished.
			seq.Add (new DelayedExecutor (1500, onComplete));
			seq.Start ();
		}
		      

		/// <summary>
		/// Turns on the big and small image pair for the reward type. Any other type leaves all
		/// pairs hidden, as resetResultsPanel left them. The quantity is formatted with
		/// StringUtil.CommaSeparate.
		/// </summary>
		private void setResultsPanel (TikiCupReward reward)
		{
			switch (reward.Type) 
			{			
				case TikiCupRewardType.Jewels:
					bigJewelImg.Visible = true;
					smallJewelImg.Visible = true;
					break;
				case TikiCupRewardType.Powerup_ExtraLives:
					bigLifeImg.Visible = true;
					smallLifeImg.Visible = true;
					break;
				case TikiCupRewardType.Powerup_HandOfGod:
					bigHandOfGodImg.Visible = true;
					smallHandOfGodImg.Visible = true;
					break;
				case TikiCupRewardType.Powerup_UFO:
					bigUfoImg.Visible = true;
					smallUfoImg.Visible = true;
					break;
			}
			wonQuantityTxt.Text = StringUtil.CommaSeparate(reward.Quantity);
		}

		/// <summary>
		/// Centre in the widget's own coordinates (half width, half height), not its position in
		/// the parent; a 202x289 widget gives (101, 144.5).
		/// </summary>
		private Vector2 getCenter (Widget target)
		{
			return new Vector2 (target.Width / 2f, target.Height / 2f);
		}

		/// <summary>
		/// Cashes in the currentReward from the last PickCup. The counter panel (jewelPanel for
		/// jewels, powerupPanel otherwise) slides from its current spot to its recorded home Y over
		/// 500 and holds for 1000, then the flying-icon effect runs. When that effect stops, the
		/// panel waits 500, slides back to where it started, and onComplete runs. It reads origPos,
		/// so it must follow the first OnUpdate.
		/// </summary>
		public void ClaimReward(Action<TikiCupRewardType, int> onRewardCashed, Action onComplete)
		{
			// Slide the panel into frame
			EffectSequence seq = new EffectSequence ();
			Widget rewardCashTarget = currentReward.Type == TikiCupRewardType.Jewels ? jewelPanel : powerupPanel;
            Vector2 rewardCashTargetStartPos;
            // Captured before the slide, so the exit returns the panel to its off-screen
            // postInitPos spot.
            rewardCashTargetStartPos = new Vector2(rewardCashTarget.X, rewardCashTarget.Y);
			seq.Add (new ParallelEffect(				
				new MoveEffect (rewardCashTarget, 500, rewardCashTarget.X, 
				              origPos [rewardCashTarget].Y, MoveEffectInterpolator.EaseOutQuad)
			));
			seq.Add (new DelayedExecutor (1000, EMPTY_ACTION));
			seq.OnComplete += (sender, e) => 
			{
				// The effect is built only once the slide-in completes, so the icons' start and
				// end points are converted to root coordinates with the panel already at home.
				Effect effect = currentReward.Type == TikiCupRewardType.Jewels ?
							this.generateCashJewelsSequence (onRewardCashed) : 
							this.generateCashPowerupsSequence (onRewardCashed);

				// Slide the panel out of frame when we are finished 
				effect.EffectStopped += (sender2, e2) => 
				{
					EffectSequence seqA = new EffectSequence ();
					seqA.Add (new DelayedExecutor (500, EMPTY_ACTION));
					seqA.Add (new MoveEffect (rewardCashTarget, 500, rewardCashTargetStartPos.X, 
					                          rewardCashTargetStartPos.Y, MoveEffectInterpolator.EaseOutQuad));
					seqA.OnComplete += (sender3, e3) => 
					{
						onComplete();
					};
					seqA.Start ();
				};
				effect.Start ();		
			};
			seq.Start ();
		}

		/// <summary>
		/// Flies jewel icons from the results panel's small jewel to the centre of buyJewelsBtn. In
		/// root space, target is the small jewel's top-left and is where each copy starts; start is
		/// the button centre and is where each copy ends. Large rewards are batched into at most 25
		/// icons, and each icon calls onRewardCashed with its share on landing, so the shares
		/// always add up to the full quantity.
		/// </summary>
		private Effect generateCashJewelsSequence (Action<TikiCupRewardType, int> onRewardCashed)
		{
			Vector2 start = buyJewelsBtn.Parent.ConvertLocalToOtherWidget (
				buyJewelsBtn.X + buyJewelsBtn.Width / 2f,
				buyJewelsBtn.Y + buyJewelsBtn.Height / 2f,
				RootWidget
			);
			Vector2 target = smallJewelImg.Parent.ConvertLocalToOtherWidget (
				smallJewelImg.X,
				smallJewelImg.Y,
				RootWidget
			);

			float staggerDelay = 125f;
			float jewelDuration = 500f;
            int jewelCount;
            int batchSize;
            // With 60, batchSize is 60/25 = 2 and jewelCount 25; with 10, batchSize is 1 and
            // jewelCount 10; with 0 no icons are made.
            if (currentReward.Quantity > 25)
            {
                batchSize = currentReward.Quantity / 25;
                jewelCount = 25;
            }
            else
            {
                batchSize = 1;
                jewelCount = currentReward.Quantity;
            }
            // The remainder goes to the last icon. For 60 it gets 2 + 60 - 2*25 = 12, so 24 icons
            // carry 2 and the last carries 12, a total of 60. For 25 or fewer this is 1 + q - q =
            // 1.
            int initBatchSize = batchSize + currentReward.Quantity - batchSize * jewelCount;

			List<Effect> effects = new List<Effect> ();
            for (int i = 0; i < jewelCount; i++)
            {
                // Declared inside the loop, so each completion handler captures its own quantity
                // and jewel.
                int quantity = i == jewelCount - 1 ? initBatchSize : batchSize;
				ImageBox jewel = new ImageBox ();
				// Each copy loads its own ImageAsset from the same file, so disposing it on
				// landing leaves smallJewelImg's image untouched.
				jewel.Image = new ImageAsset (smallJewelImg.Image.FilePath);
				jewel.ImageScaleType = smallJewelImg.ImageScaleType;
				jewel.SetSize (smallJewelImg.Width, smallJewelImg.Height);
				jewel.Visible = false;
				jewel.X = target.X;
				jewel.Y = target.Y;
				RootWidget.AddChildLast (jewel);
				
				EffectSequence jewelSeq = new EffectSequence ();
				jewelSeq.Add (new MoveEffect (jewel, jewelDuration, start.X, start.Y, 
					MoveEffectInterpolator.EaseOutQuad));
				// On landing, credit this icon's share, then detach and dispose the copy and its
				// image.
				jewelSeq.OnComplete += (sender3, e3) => 
				{
	                onRewardCashed (currentReward.Type, quantity);
					RootWidget.RemoveChild (jewel);
					jewel.Image.Dispose ();
					jewel.Dispose ();
				};

				// Icon i starts i * 125 after the effect begins.
				effects.Add (new DelayedExecutor (i * staggerDelay, jewelSeq.Start));
			}
			// No-op delay covering the whole stagger, count * 125 + 500. With 25 icons that is
			// 3625, and the last icon lands at 24 * 125 + 500 = 3500.
			effects.Add (new DelayedExecutor ((jewelCount * staggerDelay) + jewelDuration , EMPTY_ACTION));
			
			return new ParallelEffect (
					effects.ToArray ()
				);
		}

		/// <summary>
		/// Flies one icon per unit of the reward from the results panel's small powerup image to
		/// the matching button's Display, and each landing credits 1. Here start is the icon and
		/// target the button, the reverse of the jewel method's naming. Jewels, and any type
		/// outside the three powerup cases, throw NotSupportedException.
		/// </summary>
		private Effect generateCashPowerupsSequence (Action<TikiCupRewardType, int> onRewardCashed)
		{
			ImageBox targetIcon;
            PowerupType targetPowerupType;
			switch (currentReward.Type) 
			{
				case TikiCupRewardType.Powerup_ExtraLives:
					targetIcon = smallLifeImg;
					targetPowerupType = PowerupType.ExtraLives;
					break;
				case TikiCupRewardType.Powerup_HandOfGod:
					targetIcon = smallHandOfGodImg;
					targetPowerupType = PowerupType.HandOfGod;
					break;
				case TikiCupRewardType.Powerup_UFO:
					targetIcon = smallUfoImg;
					targetPowerupType = PowerupType.UFO;
					break;
				default:
					throw new NotSupportedException ("Powerup Type not supported");
			}

			// Array.Find returns null when no slotted button has this type, and the Display access
			// below would then throw, so the rewarded powerup must be one of slottedPowerups.
			PowerupUIBtnController targetPowerup = Array.Find<PowerupUIBtnController> (
				powerupButtons, (btn) => btn.PowerupType == targetPowerupType);

            // Grab the respective widgets from the scene that we will animate a powerup between
			Vector2 target = targetPowerup.Display.Parent.ConvertLocalToOtherWidget (
				targetPowerup.Display.X,
				targetPowerup.Display.Y,
				RootWidget
			);
			Vector2 start = targetIcon.Parent.ConvertLocalToOtherWidget (
				targetIcon.X,
				targetIcon.Y,
				RootWidget
			);

			float staggerDelay = 125f;
			float powerupDuration = 500f;

			List<Effect> effects = new List<Effect> ();
			// No batching here: a quantity of 10 creates 10 icons, started 125 apart.
			for (int i = 0; i < currentReward.Quantity; i++)
			{
				ImageBox powerup = new ImageBox ();
				powerup.Image = new ImageAsset (targetIcon.Image.FilePath);
				powerup.ImageScaleType = targetIcon.ImageScaleType;
				powerup.SetSize (targetIcon.Width, targetIcon.Height);
				powerup.Visible = false;
				powerup.X = start.X;
				powerup.Y = start.Y;
				RootWidget.AddChildLast (powerup);				
				
				EffectSequence powerupSeq = new EffectSequence ();
				powerupSeq.Add (new MoveEffect (powerup, powerupDuration, target.X, target.Y, 
				                              MoveEffectInterpolator.EaseOutQuad));
				powerupSeq.OnComplete += (sender3, e3) => 
				{
	                onRewardCashed (currentReward.Type, 1); // just 1 powerup using this method
					RootWidget.RemoveChild (powerup);
					powerup.Image.Dispose ();
					powerup.Dispose ();
				};
				
				effects.Add (new DelayedExecutor (i * staggerDelay, powerupSeq.Start));
			}
			// Same trailing-delay rule as for jewels; for 3 units it is 3 * 125 + 500 = 875, while
			// the last icon lands at 2 * 125 + 500 = 750.
			effects.Add (new DelayedExecutor ((currentReward.Quantity * staggerDelay) + powerupDuration , EMPTY_ACTION));
			
			return new ParallelEffect (
				effects.ToArray ()
			);
		}

		/// <summary>
		/// Ends a round. After 1000, the results panel and every cup slide right by one root width
		/// over 1000. Each cup then jumps in 1 to one root width left of where it stood when this
		/// was called, at its home Y, and slides back to that X over 1000, so a cup lifted by
		/// PickCup comes back at home height. onCupsCleared runs once, from the first cup's
		/// sequence, and onComplete is hooked to the last cup's sequence.
		/// </summary>
		public void PlayGameOverAnimation (Action onComplete, Action onCupsCleared)
		{	
			EffectSequence seq;
			float resultsPanelDelay = 1000f;
			float duration = 1000f;
			float cupDuration = 1000f;
			
			// Animate out the results panel without a pause
			seq = new EffectSequence ();
			seq.Add (new DelayedExecutor (resultsPanelDelay, EMPTY_ACTION));
			// The target X is computed now, from the panel's current X.
			seq.Add (new MoveEffect (resultsPanel, duration, resultsPanel.X + 
			                         this.RootWidget.Width, resultsPanel.Y, MoveEffectInterpolator.EaseOutQuad));
			seq.Start ();
			
			// Animate each cup in the scene out at a stagger
			for (int i = 0; i < cups.Length; i++) 
			{
				seq = new EffectSequence ();
				seq.Add (new DelayedExecutor (resultsPanelDelay, EMPTY_ACTION));
				seq.Add (new MoveEffect (cups [i], duration, cups [i].X + 
				                         this.RootWidget.Width, cups [i].Y, MoveEffectInterpolator.EaseOutQuad));
				// Only cup index 0 fires onCupsCleared, 1 after its slide-out ends, about 2001
				// after the call.
				if (i == 0)
					seq.Add (new DelayedExecutor (1f, onCupsCleared));

				// Move the old cup off screen to the left so we can tween it on it again
				seq.Add (new MoveEffect (cups [i], 1f, cups [i].X - 
				                         this.RootWidget.Width, origPos [cups [i]].Y, MoveEffectInterpolator.Linear));
				
				// cups[i].X is read while the sequence is built, before any move runs, so this is
				// the cup's X at call time.
				seq.Add (new MoveEffect (cups [i], cupDuration, cups [i].X, 
				                         origPos [cups [i]].Y, MoveEffectInterpolator.EaseOutQuad));
				seq.Start ();
			}

			// seq now holds the last cup's sequence, already started; it completes about 1000 +
			// 1000 + 1 + 1000 = 3001 after the call. A null onComplete is simply not hooked.
			if (onComplete != null)
				seq.OnComplete += (sender, e) => 
				{
					onComplete ();
				};
		}
		
		/// <summary>
		/// Prepares the results panel for the next reveal. It shrinks the panel to 0.55 of its
		/// saved transform for PickCup's zoom, restores the burst's unrotated transform and makes
		/// it fully transparent for the fade, hides every reward image, and puts the win and lose
		/// panels back at their parent's origin.
		/// </summary>
		private void resetResultsPanel()
		{
			resultsPanel.Transform3D = resultsPanelOrigTransform * 
				Matrix4.Scale (new Vector3 (0.55f, 0.55f, 0.55f));
			burstImg.Transform3D = burstImgOrigTransform;
			burstImg.Alpha = 0.0f;
			bigUfoImg.Visible = false;
			smallUfoImg.Visible = false;
			bigHandOfGodImg.Visible = false;
			smallHandOfGodImg.Visible = false;
			bigLifeImg.Visible = false;
			smallLifeImg.Visible = false;
			bigJewelImg.Visible = false;
			smallJewelImg.Visible = false;
			winPanel.X = winPanel.Y = 0f;
			losePanel.X = losePanel.Y = 0f;
		}
		
		/// <summary>
		/// Releases the sound registrations made by addSound, through removeSound.
		/// </summary>
		public void Dispose()
		{
			this.removeSound ();
		}
	}
}
