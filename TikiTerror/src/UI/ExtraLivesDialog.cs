/*
 * Shows a modal prompt asking the player whether to spend an extra life, with the remaining count
 * capped at "99+". The constructor builds the widget tree, turns off the built-in show and hide
 * effects, and gives the overlay and inner panel to SmallDialogAnimationControl, which plays the
 * in and out animations. Yes and No set Result and call Hide. The Hiding handler cancels that
 * first hide, saves Result in InitialHideResult and plays the out animation; when it finishes,
 * readyToHide is set and Hide is called again, which then completes. The "yes" sound is registered
 * at construction and removed on disposal.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using TikiTerror.UI.Control;
using elsavex.Util;
using TikiTerror.Audio;

namespace TikiTerror.UI {
	public class ExtraLivesDialog:Dialog {

		#region Constants
		/// <summary>
		/// Key for the single entry in the lives parser template, whose default value is "0".
		/// </summary>
		private const string KEY_LIVES = "lives";

		#endregion

		#region Private Fields
		private Panel contentPanel;

		private Panel blackOverlayPanel;

		private Panel Panel_1;

		private ImageBox panelBg;

		private ImageBox liveImg;

		private ImageBox badgeBgImg;

		private Label livesRemainingTxt;

		private Label msgTxt;

		private Button yesBtn;

		private Button noBtn;

		/// <summary>
		/// Set at the end of SetWidgetLayout so later code can branch on the layout that is
		/// actually applied.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		private StringParser livesParser;

		private SmallDialogAnimationControl animControl;

		/// <summary>
		/// Controls whether a hide may finish; it stays false until the out animation reports
		/// completion.
		/// </summary>
		private bool readyToHide = false;

		/// <summary>
		/// True while the out animation runs, so a repeated Hide does not start a second animation
		/// or add another completion handler.
		/// </summary>
		private bool isPlayingOut;

		#endregion

		#region Public Fields

		#endregion

		#region UI

		/// <summary>
		/// Uses the horizontal layout, which is the full-screen 1280x800 arrangement.
		/// </summary>
		private void InitializeWidget ()
		{
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}

		private void InitializeWidget (LayoutOrientation orientation)
		{
			this.contentPanel = new Panel ();
			this.blackOverlayPanel = new Panel ();
			this.Panel_1 = new Panel ();
			this.panelBg = new ImageBox ();
			this.liveImg = new ImageBox ();
			this.badgeBgImg = new ImageBox ();
			this.livesRemainingTxt = new Label ();
			this.msgTxt = new Label ();
			this.yesBtn = new Button ();
			this.noBtn = new Button ();
			this.contentPanel.Name = "contentPanel";
			this.blackOverlayPanel.Name = "blackOverlayPanel";
			this.Panel_1.Name = "Panel_1";
			this.panelBg.Name = "panelBg";
			this.liveImg.Name = "liveImg";
			this.badgeBgImg.Name = "badgeBgImg";
			this.livesRemainingTxt.Name = "livesRemainingTxt";
			this.msgTxt.Name = "msgTxt";
			this.yesBtn.Name = "yesBtn";
			this.noBtn.Name = "noBtn";
			// Alpha 0 means the dialog itself adds no tint; the dark backdrop comes from the
			// opaque blackOverlayPanel instead.
			this.BackgroundFilterColor = new UIColor (1f, 1f, 1f, 0f);
			this.AddChildLast (this.contentPanel);
			// These effects are set to null in the constructor, so they never run.
			this.ShowEffect = new SlideInEffect () {MoveDirection = FourWayDirection.Down};
			this.HideEffect = new TiltDropEffect ();
			this.contentPanel.BackgroundColor = new UIColor (0f, 0f, 0f, 0f);
			this.contentPanel.Clip = true;
			this.contentPanel.AddChildLast (this.blackOverlayPanel);
			this.contentPanel.AddChildLast (this.Panel_1);
			this.blackOverlayPanel.BackgroundColor = new UIColor (0f, 0f, 0f, 1f);
			this.blackOverlayPanel.Clip = true;
			this.Panel_1.BackgroundColor = new UIColor (0f, 0f, 0f, 0f);
			this.Panel_1.Clip = true;
			this.Panel_1.AddChildLast (this.panelBg);
			this.Panel_1.AddChildLast (this.liveImg);
			this.Panel_1.AddChildLast (this.badgeBgImg);
			this.Panel_1.AddChildLast (this.livesRemainingTxt);
			this.Panel_1.AddChildLast (this.msgTxt);
			this.Panel_1.AddChildLast (this.yesBtn);
			this.Panel_1.AddChildLast (this.noBtn);
			this.panelBg.Image = new ImageAsset ("/Application/assets/UI/Shared/popup_bg_large.png");
			this.panelBg.ImageScaleType = ImageScaleType.Stretch;
			this.liveImg.Image = new ImageAsset ("/Application/assets/UI/GameUI/gameui_extraLife.png");
			this.liveImg.ImageScaleType = ImageScaleType.Stretch;
			this.badgeBgImg.Image = new ImageAsset ("/Application/assets/UI/Shared/brownBadgeBg.png");
			this.badgeBgImg.ImageScaleType = ImageScaleType.Stretch;
			this.livesRemainingTxt.TextColor = new UIColor (0.7411765f, 1f, 0f, 1f);
			this.livesRemainingTxt.Font = new UIFont (Sce.PlayStation.Core.Imaging.FontAlias.System, 20, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.livesRemainingTxt.LineBreak = LineBreak.Character;
			this.livesRemainingTxt.HorizontalAlignment = HorizontalAlignment.Center;
			this.msgTxt.TextColor = new UIColor (0.21568628f, 0.09411765f, 0f, 1f);
			this.msgTxt.Font = new UIFont (Sce.PlayStation.Core.Imaging.FontAlias.System, 30, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.msgTxt.LineBreak = LineBreak.Word;
			this.msgTxt.HorizontalAlignment = HorizontalAlignment.Center;
			this.yesBtn.TextColor = new UIColor (0f, 0f, 0f, 1f);
			this.yesBtn.TextFont = new UIFont (Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.yesBtn.Style = ButtonStyle.Custom;
			// Normal and pressed states use the same image, so the button's look does not change
			// when it is pressed.
			this.yesBtn.CustomImage = new CustomButtonImageSettings () {BackgroundNormalImage = new ImageAsset ("/Application/assets/UI/Shared/yesBtn.png"), BackgroundPressedImage = new ImageAsset ("/Application/assets/UI/Shared/yesBtn.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0)};
			this.noBtn.TextColor = new UIColor (0f, 0f, 0f, 1f);
			this.noBtn.TextFont = new UIFont (Sce.PlayStation.Core.Imaging.FontAlias.System, 25, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			this.noBtn.Style = ButtonStyle.Custom;
			this.noBtn.CustomImage = new CustomButtonImageSettings () {BackgroundNormalImage = new ImageAsset ("/Application/assets/UI/Shared/noBtn.png"), BackgroundPressedImage = new ImageAsset ("/Application/assets/UI/Shared/noBtn.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0)};
			// The layout is applied before the text is set; the "99+" written by UpdateLanguage is
			// later replaced by setLivesRemaining in the constructor.
			this.SetWidgetLayout (orientation);
			this.UpdateLanguage ();
		}

		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			// Only Vertical has its own branch; Horizontal and any other value use the default
			// 1280x800 layout.
			switch (orientation) {
			case LayoutOrientation.Vertical:
				this.SetPosition(0f, 0f);
				this.SetSize(544f, 960f);
				this.Anchors = Anchors.None;
				this.contentPanel.SetPosition(217f, 85f);
				this.contentPanel.SetSize(100f, 100f);
				this.contentPanel.Anchors = Anchors.None;
				this.contentPanel.Visible = true;
				this.blackOverlayPanel.SetPosition(725f, 292f);
				this.blackOverlayPanel.SetSize(100f, 100f);
				this.blackOverlayPanel.Anchors = Anchors.None;
				this.blackOverlayPanel.Visible = true;
				this.Panel_1.SetPosition(331f, 144f);
				this.Panel_1.SetSize(100f, 100f);
				this.Panel_1.Anchors = Anchors.None;
				this.Panel_1.Visible = true;
				this.panelBg.SetPosition(172f, 112f);
				this.panelBg.SetSize(200f, 200f);
				this.panelBg.Anchors = Anchors.None;
				this.panelBg.Visible = true;
				this.liveImg.SetPosition(383f, 156f);
				this.liveImg.SetSize(200f, 200f);
				this.liveImg.Anchors = Anchors.None;
				this.liveImg.Visible = true;
				this.badgeBgImg.SetPosition(450f, 73f);
				this.badgeBgImg.SetSize(200f, 200f);
				this.badgeBgImg.Anchors = Anchors.None;
				this.badgeBgImg.Visible = true;
				this.livesRemainingTxt.SetPosition(102f, 104f);
				this.livesRemainingTxt.SetSize(214f, 36f);
				this.livesRemainingTxt.Anchors = Anchors.None;
				this.livesRemainingTxt.Visible = true;
				this.msgTxt.SetPosition(80f, 50f);
				this.msgTxt.SetSize(214f, 36f);
				this.msgTxt.Anchors = Anchors.None;
				this.msgTxt.Visible = true;
				this.yesBtn.SetPosition(47f, 189f);
				this.yesBtn.SetSize(214f, 56f);
				this.yesBtn.Anchors = Anchors.None;
				this.yesBtn.Visible = true;
				this.noBtn.SetPosition(47f, 189f);
				this.noBtn.SetSize(214f, 56f);
				this.noBtn.Anchors = Anchors.None;
				this.noBtn.Visible = true;
				break;
			default:
				this.SetPosition(0f, 0f);
				this.SetSize(1280f, 800f);
				this.Anchors = Anchors.None;
				this.contentPanel.SetPosition(0f, 0f);
				this.contentPanel.SetSize(1280f, 800f);
				this.contentPanel.Anchors = Anchors.Left | Anchors.Right | Anchors.Top | Anchors.Bottom;
				this.contentPanel.Visible = true;
				this.blackOverlayPanel.SetPosition(0f, 0f);
				this.blackOverlayPanel.SetSize(1280f, 800f);
				this.blackOverlayPanel.Anchors = Anchors.None;
				this.blackOverlayPanel.Visible = true;
				// x = 361 centres the 558-wide panel, since (1280 - 558) / 2 = 361. At y = -150
				// the panel extends above the screen edge, and contentPanel's Clip trims that
				// part.
				this.Panel_1.SetPosition(361f, -150f);
				this.Panel_1.SetSize(558f, 751f);
				this.Panel_1.Anchors = Anchors.Height | Anchors.Width;
				this.Panel_1.Visible = true;
				this.panelBg.SetPosition(0f, 0f);
				this.panelBg.SetSize(558f, 698f);
				this.panelBg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.panelBg.Visible = true;
				this.liveImg.SetPosition(230f, 400f);
				this.liveImg.SetSize(97f, 104f);
				this.liveImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.liveImg.Visible = true;
				// The badge (x 312 to 348) overlaps the right edge of the life image (x 230 to
				// 327). The count label at 307 to 355 sits on top of the badge.
				this.badgeBgImg.SetPosition(312f, 395f);
				this.badgeBgImg.SetSize(36f, 34f);
				this.badgeBgImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.badgeBgImg.Visible = true;
				this.livesRemainingTxt.SetPosition(307f, 396f);
				this.livesRemainingTxt.SetSize(48f, 34f);
				this.livesRemainingTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.livesRemainingTxt.Visible = true;
				this.msgTxt.SetPosition(85f, 506f);
				this.msgTxt.SetSize(399f, 79f);
				this.msgTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.msgTxt.Visible = true;
				this.yesBtn.SetPosition(310f, 625f);
				this.yesBtn.SetSize(198f, 94f);
				this.yesBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.yesBtn.Visible = true;
				// No spans x 72 to 270 and Yes spans x 310 to 508, which leaves a 40-pixel gap
				// inside the 558-wide panel.
				this.noBtn.SetPosition(72f, 625f);
				this.noBtn.SetSize(198f, 94f);
				this.noBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.noBtn.Visible = true;
				break;
			}
			this._currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage ()
		{
			// These are fixed English strings; the constructor overwrites the count right away.
			livesRemainingTxt.Text = "99+";
			msgTxt.Text = "WOULD YOU LIKE TO USE AN EXTRA LIFE?";
		}

		#endregion

		private void onShowing (object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation) {
				case LayoutOrientation.Horizontal:
					break;
				case LayoutOrientation.Vertical:
					break;
			}
		}

		private void onShown (object sender, EventArgs e)
		{
			switch (this._currentLayoutOrientation) {
			case LayoutOrientation.Horizontal:
				break;
			case LayoutOrientation.Vertical:
				break;
			}
		}

		#region Public Properties
		/// <summary>
		/// Holds Result as it was when the hide animation began, so the chosen answer is kept after
		/// the delayed, second Hide call.
		/// </summary>
		public DialogResult InitialHideResult { get; private set; }
		#endregion
		#region Inherited Members
		/// <summary>
		/// Both base arguments are null; everything shown is built in InitializeWidget.
		/// </summary>
		public ExtraLivesDialog (int livesRemaining):base (null, null)
		{
			this.InitializeWidget ();
			// Touching outside the dialog does not close it, so it can only be closed through the
			// Yes or No button.
			this.HideOnTouchOutside = false;

			this.initLivesParser();
			setLivesRemaining(livesRemaining);

			// The controllers are created and not kept in a field; each one receives its button at
			// construction.
			new SimpleButtonController(yesBtn);
			new SimpleButtonController(noBtn);
			yesBtn.ButtonAction += (object sender, TouchEventArgs e) => {
				Result = DialogResult.Ok;
				// This plays the clip registered in addSound. Only Yes plays a sound.
				TikiSoundChannel.SFX.Get().PlaySound("/Application/assets/audio/TTLIFE.wav");
				this.Hide();
			};
			noBtn.ButtonAction += (object sender, TouchEventArgs e) => {
				Result = DialogResult.Cancel;
				this.Hide();
			};
			// The fonts created in InitializeWidget get their font file here, after they already
			// exist.
			livesRemainingTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			msgTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";

			// The built-in effects are turned off so that animControl alone animates showing and
			// hiding. Panel_1 starts hidden and is passed to animControl.
			this.ShowEffect = null;
			this.HideEffect = null;
			this.Panel_1.Visible = false;

			animControl = new SmallDialogAnimationControl(this.blackOverlayPanel, this.Panel_1);

			addSound();

			// The Showing handler starts the in animation; the Hiding handler delays closing until
			// the out animation finishes.
			this.Showing+=HandleHandleShowing;
			this.Hiding += HandleHandleHiding;
		}



		/// <summary>
		/// Registers the clip with count 1. It is paired with removeSound in DisposeSelf, so each
		/// dialog adds and removes exactly one registration.
		/// </summary>
		private void addSound()
		{
			TikiSoundChannel.SFX.Get().AddSound("/Application/assets/audio/TTLIFE.wav", 1);
		}

		private void removeSound()
		{
			TikiSoundChannel.SFX.Get().RemoveSound("/Application/assets/audio/TTLIFE.wav", 1);
		}

		/// <summary>
		/// The parser starts from a template that maps KEY_LIVES to "0".
		/// </summary>
		private void initLivesParser()
		{
			var parserTemplate = new System.Collections.Generic.Dictionary<string,string>
			{
				{KEY_LIVES,"0"},
			};
			livesParser = new StringParser(parserTemplate);
		}

		private void setLivesRemaining(int lives)
		{
			// Counts below 100 are shown as they are, e.g. 7 gives "7" and -1 gives "-1"; any
			// count of 100 or more gives "99+".
			livesRemainingTxt.Text = lives < 100? lives.ToString() : "99+";
		}

		/// <summary>
		/// The first Hide call arrives with readyToHide false, so it is cancelled, Result is saved
		/// and the out animation starts. On completion, readyToHide is true and the second Hide is
		/// not cancelled. isPlayingOut is still true at that point, so the method returns before
		/// starting another animation.
		/// </summary>
		void HandleHandleHiding (object sender, DialogEventArgs e)
		{
			if (!this.readyToHide)
			{
				e.CancelHide = true;
			}
			if (this.isPlayingOut)
			{
				return;
			}
			this.isPlayingOut = true;

			InitialHideResult = Result;

			// A new completion handler is added for each out animation that starts here.
			animControl.OnPlayOutComplete += (object sender2, EventArgs e2) => 
			{
				readyToHide = true;
				// isPlayingOut is cleared only after this Hide call, so the re-entrant Hiding
				// event returns early and does not subscribe again.
				this.Hide();
				this.isPlayingOut = false;
			};
			animControl.PlayOut();
		}
		
		/// <summary>
		/// Clears readyToHide so the next hide plays the out animation. The handler then
		/// unsubscribes itself, so it runs only on the first Showing event.
		/// </summary>
		void HandleHandleShowing (object sender, EventArgs e)
		{
			readyToHide = false;
			this.Showing -= HandleHandleShowing;
			animControl.PlayIn();
		}
		/// <summary>
		/// Removes the sound registration before the base class disposes the widgets.
		/// </summary>
		protected override void DisposeSelf ()
		{
			removeSound();
			base.DisposeSelf ();
		}
		#endregion
	}
}
