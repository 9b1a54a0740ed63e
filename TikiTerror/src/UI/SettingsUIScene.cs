/*
 * Builds an in-game settings dialog with three on/off switches (music, sound effects, tutorial)
 * plus credits and close buttons. It reports each user action to its owner through public events
 * and does not change any setting itself. The constructor builds and lays out the whole widget
 * tree in InitializeWidget, wraps each switch's pair of thumb buttons and track image in a
 * ToggleController, registers the shared button sound with the SFX channel and subscribes its
 * handlers. Turning the tutorial switch on also slides in a notice popup over a dimming overlay,
 * and the popup's OK button slides it back out. Owners read or preset the switch states through
 * the three bool properties, and Dispose undoes the handler subscriptions and the sound
 * registration made by the constructor.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using elsavex.Util;
using Sce.PlayStation.Core.Imaging;
using TikiTerror.UI.Control;
using TikiTerror.Audio;


namespace TikiTerror.UI
{
	public class SettingsUIScene : Sce.PlayStation.HighLevel.UI.Scene, IDisposable
    {
		private const float TUTORIAL_NOTICE_FADE_TIME = 500f;

		/// <summary>
		/// Full-screen opaque black backdrop, added to the root before Panel_1 so it is drawn
		/// underneath everything else; it is also handed to dialogAnim.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel blackOverlayPanel;

		/// <summary>
		/// Transparent full-screen container for the leaf decoration and the content; it is the
		/// first widget handed to dialogAnim.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel Panel_1;

		/// <summary>
		/// Decoration layer that in the landscape layout is larger than the screen and offset past
		/// its edges; Panel_1 has Clip set, so the overhang is cut off.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel leafPanel;

		/// <summary>
		/// Holds, in drawing order, the settings card, the tutorial dimming overlay and the
		/// tutorial notice, so the notice always covers the overlay and the overlay covers the
		/// card.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel contentPanel;

		/// <summary>
		/// The framed settings card: background, bamboo frame, the three row labels, the title, the
		/// three switches and the credits and close buttons.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel window;

		private Sce.PlayStation.HighLevel.UI.ImageBox bgImg;

		private Sce.PlayStation.HighLevel.UI.ImageBox frameImg;

		private Sce.PlayStation.HighLevel.UI.Button creditsBtn;

		private Sce.PlayStation.HighLevel.UI.Button closeBtn;

		private Sce.PlayStation.HighLevel.UI.ImageBox musicImg;

		private Sce.PlayStation.HighLevel.UI.ImageBox sfxImg;

		private Sce.PlayStation.HighLevel.UI.ImageBox tutModeImg;

		private Sce.PlayStation.HighLevel.UI.ImageBox titleImg;

		/// <summary>
		/// Container for the music switch; its track image sits behind Panel_2, which holds the two
		/// thumb buttons.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel musicTogglePanel;

		private Sce.PlayStation.HighLevel.UI.ImageBox music_trackImg;

		/// <summary>
		/// Holds the music switch's on and off thumbs; sfxThumbPanel and tutorialThumbPanel play
		/// the same role for the other two switches.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel Panel_2;

		/// <summary>
		/// The on and off thumbs share one rectangle; which one the player sees is left to the
		/// ToggleController built from them.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Button music_thumb_on;

		private Sce.PlayStation.HighLevel.UI.Button music_thumb_off;

		private Sce.PlayStation.HighLevel.UI.Panel sfxTogglePanel;

		private Sce.PlayStation.HighLevel.UI.ImageBox sfx_trackImg;

		private Sce.PlayStation.HighLevel.UI.Panel sfxThumbPanel;

		private Sce.PlayStation.HighLevel.UI.Button sfx_thumb_on;

		private Sce.PlayStation.HighLevel.UI.Button sfx_thumb_off;

		private Sce.PlayStation.HighLevel.UI.Panel tutorialTogglePanel;

		private Sce.PlayStation.HighLevel.UI.ImageBox tutorial_trackImg;

		private Sce.PlayStation.HighLevel.UI.Panel tutorialThumbPanel;

		private Sce.PlayStation.HighLevel.UI.Button tutorial_thumb_on;

		private Sce.PlayStation.HighLevel.UI.Button tutorial_thumb_off;

		/// <summary>
		/// Dimming layer placed between the settings card and the tutorial notice; motionFadeIn and
		/// motionFadeOut animate it, and it is kept invisible while the notice is not shown.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel tutorialBlacklOverlayPanel;

		/// <summary>
		/// Popup saying when the tutorial will start; it stays invisible until the tutorial switch
		/// is turned on.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Panel tutorialNoticePanel;

		private Sce.PlayStation.HighLevel.UI.ImageBox popupBg;

		private Sce.PlayStation.HighLevel.UI.Button tutorialNoticeCloseBtn;

		private Sce.PlayStation.HighLevel.UI.Label popupTxt;

		/// <summary>
		/// Orientation last applied by SetWidgetLayout; onShowing and onShown branch on it.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		/// <summary>
		/// Wraps the music thumbs and track; its IsOn backs MusicEnabledChecked and its
		/// OnStateChanged drives OnMusicToggled.
		/// </summary>
		private ToggleController musicToggleControl;

		private ToggleController sfxToggleControl;

		private ToggleController tutorialToggleControl;

		/// <summary>
		/// Fade motions loaded from .uim files and bound to the tutorial overlay; they are created
		/// once in the constructor and restarted on each show or hide.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.UIMotion motionFadeIn;

		private Sce.PlayStation.HighLevel.UI.UIMotion motionFadeOut;

		/// <summary>
		/// Built from Panel_1, leafPanel, blackOverlayPanel and the close and credits buttons; it
		/// is public so the owner can drive the dialog's open and close animation.
		/// </summary>
		public DialogAnimationControl dialogAnim;

		/// <summary>
		/// The slide effect currently moving the tutorial notice, or null when none is running; a
		/// new slide stops this one first so two slides never move the panel at once.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.Effect currentTutorialPanelEffect;

		/// <summary>
		/// Raised through EventUtil.NotifyEvent with this scene as the source each time the music
		/// ToggleController reports a state change; handlers read MusicEnabledChecked for the new
		/// value.
		/// </summary>
		public event EventHandler OnMusicToggled;

		public event EventHandler OnSFXToggled;

		/// <summary>
		/// Raised on every tutorial switch change, before the notice popup is shown for a switch to
		/// on.
		/// </summary>
		public event EventHandler OnTutorialToggled;

		/// <summary>
		/// Raised when the credits button fires its ButtonAction; the scene itself does nothing
		/// else in response.
		/// </summary>
		public event EventHandler OnCredits;

		/// <summary>
		/// Raised when the close button fires its ButtonAction; closing the dialog is left to the
		/// handler, for example through dialogAnim.
		/// </summary>
		public event EventHandler OnClose;

		/// <summary>
		/// Forwards straight to the tutorial ToggleController, so it is only usable after the
		/// constructor has created that controller.
		/// </summary>
		public bool TutorialChecked
		{
			get { return tutorialToggleControl.IsOn; }
			set { tutorialToggleControl.IsOn = value; }
		}

		/// <summary>
		/// Forwards to the sfx ToggleController's IsOn; like the other two properties it keeps no
		/// copy of the state here.
		/// </summary>
		public bool SFXEnabledChecked
		{
			get { return sfxToggleControl.IsOn; }
			set { sfxToggleControl.IsOn = value; }
		}

		public bool MusicEnabledChecked
		{
			get { return musicToggleControl.IsOn; }
			set { musicToggleControl.IsOn = value; }
		}

		/// <summary>
		/// The order matters: InitializeWidget must run first because every widget used below is
		/// created there, and the toggle controllers must exist before addBtnListeners subscribes
		/// to them.
		/// </summary>
		public SettingsUIScene ()
		{
			this.InitializeWidget();

			// Both motions act on the same overlay panel; the panel then starts fully transparent
			// and hidden, matching the state hideTutorialNoticePanel leaves behind.
			motionFadeIn = new UIMotion(tutorialBlacklOverlayPanel, "/Application/assets/transitions/overlay_fadeIn.uim");
			motionFadeOut = new UIMotion(tutorialBlacklOverlayPanel, "/Application/assets/transitions/overlay_fadeOut.uim");
			tutorialBlacklOverlayPanel.Alpha = 0f;
			tutorialBlacklOverlayPanel.Visible = false;
			// SetWidgetLayout marks every widget visible, so the notice has to be hidden again
			// here after the layout.
			tutorialNoticePanel.Visible = false;

			// Each switch gets its own thumb pair and track image but the same button sound path
			// that addSound registers below.
			musicToggleControl = new ToggleController(music_thumb_on, music_thumb_off, music_trackImg, "/Application/assets/audio/TTBTN3.wav");
			sfxToggleControl = new ToggleController(sfx_thumb_on, sfx_thumb_off, sfx_trackImg, "/Application/assets/audio/TTBTN3.wav");
			tutorialToggleControl = new ToggleController(tutorial_thumb_on, tutorial_thumb_off, tutorial_trackImg, "/Application/assets/audio/TTBTN3.wav");

			// The returned SimpleButtonController objects are not stored in fields; each is only
			// constructed around its button.
			new SimpleButtonController(closeBtn);
			new SimpleButtonController(creditsBtn);
			new SimpleButtonController(tutorialNoticeCloseBtn);

			// Must follow InitializeWidget, which assigns popupTxt.Font; this points that font at
			// the bundled TrueType file.
			popupTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";

			// The credits and close buttons are passed in along with the three panels; the meaning
			// of the trailing true is defined by DialogAnimationControl.
			dialogAnim = new DialogAnimationControl(Panel_1, leafPanel, blackOverlayPanel, new Button[]{closeBtn, creditsBtn}, true);

			this.addSound();
			this.addBtnListeners();
		}

		/// <summary>
		/// Registers the button sound on the shared SFX channel with argument 2; removeSound must
		/// use the same path and argument to undo it.
		/// </summary>
		private void addSound()
		{
			elsavex.Audio.SoundChannel sound = TikiSoundChannel.SFX.Get();
			sound.AddSound("/Application/assets/audio/TTBTN3.wav", 2);
		}

		/// <summary>
		/// Mirror of addSound, called from Dispose with the identical path and argument.
		/// </summary>
		private void removeSound()
		{
			elsavex.Audio.SoundChannel sound = TikiSoundChannel.SFX.Get();
			sound.RemoveSound("/Application/assets/audio/TTBTN3.wav", 2);
		}

		/// <summary>
		/// Every subscription here has an exact counterpart in removeBtnListeners; adding a handler
		/// in one place without the other leaves this scene attached to its widgets after Dispose.
		/// </summary>
		private void addBtnListeners()
		{
			musicToggleControl.OnStateChanged += this.HandleMusicTogOnStateChanged;
			sfxToggleControl.OnStateChanged += this.HandleSfxToggleControlOnStateChanged;
			tutorialToggleControl.OnStateChanged += this.HandleTutorialToggleControlOnStateChanged;
			creditsBtn.ButtonAction += this.HandleCreditsBtnButtonAction;
			closeBtn.ButtonAction += this.HandleCloseBtnButtonAction;
			tutorialNoticeCloseBtn.ButtonAction += this.HandleTutorialNoticeCloseBtnButtonAction;
		}

		/// <summary>
		/// Uses the same method groups as addBtnListeners, so each unsubscription matches its
		/// earlier subscription.
		/// </summary>
		private void removeBtnListeners()
		{
			musicToggleControl.OnStateChanged -= this.HandleMusicTogOnStateChanged;
			sfxToggleControl.OnStateChanged -= this.HandleSfxToggleControlOnStateChanged;
			tutorialToggleControl.OnStateChanged -= this.HandleTutorialToggleControlOnStateChanged;
			creditsBtn.ButtonAction -= this.HandleCreditsBtnButtonAction;
			closeBtn.ButtonAction -= this.HandleCloseBtnButtonAction;
			tutorialNoticeCloseBtn.ButtonAction -= this.HandleTutorialNoticeCloseBtnButtonAction;
		}

		private void HandleCloseBtnButtonAction (object sender, TouchEventArgs e)
		{
			EventUtil.NotifyEvent(OnClose, this);
		}

		private void HandleCreditsBtnButtonAction (object sender, TouchEventArgs e)
		{
			EventUtil.NotifyEvent(OnCredits, this);
		}

		/// <summary>
		/// The owner is notified first, then the notice appears only when the switch has just
		/// turned on; turning it off raises the event without any popup.
		/// </summary>
		private void HandleTutorialToggleControlOnStateChanged (object sender, EventArgs e)
		{
			EventUtil.NotifyEvent(OnTutorialToggled, this);

			if (tutorialToggleControl.IsOn)
			{
				this.showTutorialNoticePanel();
			}
		}

		private void HandleSfxToggleControlOnStateChanged (object sender, EventArgs e)
		{
			EventUtil.NotifyEvent(OnSFXToggled, this);
		}

		private void HandleMusicTogOnStateChanged (object sender, EventArgs e)
		{
			EventUtil.NotifyEvent(OnMusicToggled, this);
		}

		/// <summary>
		/// The OK button only hides the notice; the tutorial switch keeps its state.
		/// </summary>
		private void HandleTutorialNoticeCloseBtnButtonAction(object sender, TouchEventArgs e)
		{
			this.hideTutorialNoticePanel();
		}

		/// <summary>
		/// Stops any running slide, makes the notice and overlay visible with the overlay reset to
		/// alpha 0, then starts the elastic slide-in (direction Down, duration 800) together with
		/// the overlay fade-in.
		/// </summary>
		private void showTutorialNoticePanel()
		{
			stopTutorialPanelEffect();
			tutorialNoticePanel.Visible = true;
			// Resetting alpha before making the overlay visible keeps it from flashing at its
			// previous opacity before motionFadeIn starts.
			tutorialBlacklOverlayPanel.Alpha = 0f;
			tutorialBlacklOverlayPanel.Visible = true;

			currentTutorialPanelEffect = new SlideInEffect(tutorialNoticePanel, 800f, FourWayDirection.Down, SlideInEffectInterpolator.Elastic);
			currentTutorialPanelEffect.Start();

			motionFadeIn.Start();
		}

		/// <summary>
		/// Slides the notice out upward with an ease-out curve over 800 while motionFadeOut fades
		/// the overlay; each widget is hidden only once its own animation reports EffectStopped.
		/// </summary>
		private void hideTutorialNoticePanel()
		{
			stopTutorialPanelEffect();

			currentTutorialPanelEffect = new SlideOutEffect(tutorialNoticePanel, 800f, FourWayDirection.Up, SlideOutEffectInterpolator.EaseOutQuad);
			// Hiding in the stop callback instead of right away lets the slide-out stay visible
			// while it plays.
			currentTutorialPanelEffect.EffectStopped += delegate(object sender, EventArgs e) {
				tutorialNoticePanel.Visible = false;
			};
			
			currentTutorialPanelEffect.Start();
			
			// This anonymous handler is attached to the long-lived motionFadeOut each time the
			// notice is hidden.
			motionFadeOut.EffectStopped += delegate(object sender, EventArgs e) {
				tutorialBlacklOverlayPanel.Visible = false;
			};
			
			motionFadeOut.Start();
		}

		/// <summary>
		/// Stops and forgets the current slide effect; when none is running (null) it does nothing,
		/// so it is fine to call before the first show.
		/// </summary>
		private void stopTutorialPanelEffect()
		{
			if (currentTutorialPanelEffect != null)
			{
				currentTutorialPanelEffect.Stop();
				currentTutorialPanelEffect = null;
			}
		}

		/// <summary>
		/// The parameterless form always builds the landscape (Horizontal) layout.
		/// </summary>
		private void InitializeWidget ()
		{
			InitializeWidget(LayoutOrientation.Horizontal);     
		}

		/// <summary>
		/// Creates every widget and names it, links them into the tree with AddChildLast (later
		/// children draw on top), sets colours, images, fonts and button skins, then applies the
		/// layout for the given orientation and the text.
		/// </summary>
		private void InitializeWidget (LayoutOrientation orientation)
		{
			this.blackOverlayPanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.blackOverlayPanel.Name = "blackOverlayPanel";
			this.Panel_1 = new Sce.PlayStation.HighLevel.UI.Panel();
			this.Panel_1.Name = "Panel_1";
			this.leafPanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.leafPanel.Name = "leafPanel";
			this.contentPanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.contentPanel.Name = "contentPanel";
			this.window = new Sce.PlayStation.HighLevel.UI.Panel();
			this.window.Name = "window";
			this.bgImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.bgImg.Name = "bgImg";
			this.frameImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.frameImg.Name = "frameImg";
			this.creditsBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.creditsBtn.Name = "creditsBtn";
			this.closeBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.closeBtn.Name = "closeBtn";
			this.musicImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.musicImg.Name = "musicImg";
			this.sfxImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.sfxImg.Name = "sfxImg";
			this.tutModeImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.tutModeImg.Name = "tutModeImg";
			this.titleImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.titleImg.Name = "titleImg";
			this.musicTogglePanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.musicTogglePanel.Name = "musicTogglePanel";
			this.music_trackImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.music_trackImg.Name = "music_trackImg";
			this.Panel_2 = new Sce.PlayStation.HighLevel.UI.Panel();
			this.Panel_2.Name = "Panel_2";
			this.music_thumb_on = new Sce.PlayStation.HighLevel.UI.Button();
			this.music_thumb_on.Name = "music_thumb_on";
			this.music_thumb_off = new Sce.PlayStation.HighLevel.UI.Button();
			this.music_thumb_off.Name = "music_thumb_off";
			this.sfxTogglePanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.sfxTogglePanel.Name = "sfxTogglePanel";
			this.sfx_trackImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.sfx_trackImg.Name = "sfx_trackImg";
			this.sfxThumbPanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.sfxThumbPanel.Name = "sfxThumbPanel";
			this.sfx_thumb_on = new Sce.PlayStation.HighLevel.UI.Button();
			this.sfx_thumb_on.Name = "sfx_thumb_on";
			this.sfx_thumb_off = new Sce.PlayStation.HighLevel.UI.Button();
			this.sfx_thumb_off.Name = "sfx_thumb_off";
			this.tutorialTogglePanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.tutorialTogglePanel.Name = "tutorialTogglePanel";
			this.tutorial_trackImg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.tutorial_trackImg.Name = "tutorial_trackImg";
			this.tutorialThumbPanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.tutorialThumbPanel.Name = "tutorialThumbPanel";
			this.tutorial_thumb_on = new Sce.PlayStation.HighLevel.UI.Button();
			this.tutorial_thumb_on.Name = "tutorial_thumb_on";
			this.tutorial_thumb_off = new Sce.PlayStation.HighLevel.UI.Button();
			this.tutorial_thumb_off.Name = "tutorial_thumb_off";
			this.tutorialBlacklOverlayPanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.tutorialBlacklOverlayPanel.Name = "tutorialBlacklOverlayPanel";
			this.tutorialNoticePanel = new Sce.PlayStation.HighLevel.UI.Panel();
			this.tutorialNoticePanel.Name = "tutorialNoticePanel";
			this.popupBg = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.popupBg.Name = "popupBg";
			this.tutorialNoticeCloseBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.tutorialNoticeCloseBtn.Name = "tutorialNoticeCloseBtn";
			this.popupTxt = new Sce.PlayStation.HighLevel.UI.Label();
			this.popupTxt.Name = "popupTxt";
			// The black overlay is added before Panel_1, so it stays behind the whole dialog.
			this.RootWidget.AddChildLast(this.blackOverlayPanel);
			this.RootWidget.AddChildLast(this.Panel_1);
			this.blackOverlayPanel.BackgroundColor = new UIColor(0F, 0F, 0F, 1F);
			this.blackOverlayPanel.Clip = true;
			// Alpha 0 makes Panel_1 and leafPanel transparent containers; only their children
			// show.
			this.Panel_1.BackgroundColor = new UIColor(0.6F, 0.6F, 0.6F, 0F);
			this.Panel_1.Clip = true;
			this.Panel_1.AddChildLast(this.leafPanel);
			this.Panel_1.AddChildLast(this.contentPanel);
			this.leafPanel.BackgroundColor = new UIColor(0.6F, 0.6F, 0.6F, 0F);
			this.leafPanel.Clip = true;
			this.contentPanel.BackgroundColor = new UIColor(0F, 0F, 0F, 0F);
			this.contentPanel.Clip = true;
			this.contentPanel.AddChildLast(this.window);
			this.contentPanel.AddChildLast(this.tutorialBlacklOverlayPanel);
			this.contentPanel.AddChildLast(this.tutorialNoticePanel);
			this.window.BackgroundColor = new UIColor(0F, 0F, 0F, 0F);
			this.window.Clip = true;
			this.window.AddChildLast(this.bgImg);
			this.window.AddChildLast(this.frameImg);
			this.window.AddChildLast(this.creditsBtn);
			this.window.AddChildLast(this.closeBtn);
			this.window.AddChildLast(this.musicImg);
			this.window.AddChildLast(this.sfxImg);
			this.window.AddChildLast(this.tutModeImg);
			this.window.AddChildLast(this.titleImg);
			this.window.AddChildLast(this.musicTogglePanel);
			this.window.AddChildLast(this.sfxTogglePanel);
			this.window.AddChildLast(this.tutorialTogglePanel);
			this.bgImg.Image = new ImageAsset("/Application/assets/UI/Shared/canvas_bg.png");
			this.bgImg.ImageScaleType = ImageScaleType.Stretch;
			this.frameImg.Image = new ImageAsset("/Application/assets/UI/Shared/bamboo_frame.png");
			this.frameImg.ImageScaleType = ImageScaleType.Stretch;
			this.creditsBtn.TextColor = new UIColor(0F, 0F, 0F, 1F);
			this.creditsBtn.TextFont = new UIFont(FontAlias.System, 25F, FontStyle.Regular);
			this.creditsBtn.Style = ButtonStyle.Custom;
			// Normal and pressed backgrounds use the same image, so the skin shows no pressed
			// state; a nine-patch margin of 0 on every side stretches the whole image.
			this.creditsBtn.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Settings/settings_ceditsBtn.png"), 
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Settings/settings_ceditsBtn.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.closeBtn.TextColor = new UIColor(0F, 0F, 0F, 1F);
			this.closeBtn.TextFont = new UIFont(FontAlias.System, 25F, FontStyle.Regular);
			this.closeBtn.Style = ButtonStyle.Custom;
			this.closeBtn.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/closeBtn.png"), 
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/closeBtn.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.musicImg.Image = new ImageAsset("/Application/assets/UI/Settings/settings_music.png");
			this.musicImg.ImageScaleType = ImageScaleType.Stretch;
			this.sfxImg.Image = new ImageAsset("/Application/assets/UI/Settings/settings_sfx.png");
			this.sfxImg.ImageScaleType = ImageScaleType.Stretch;
			this.tutModeImg.Image = new ImageAsset("/Application/assets/UI/Settings/settings_tutorial.png");
			this.tutModeImg.ImageScaleType = ImageScaleType.Stretch;
			this.titleImg.Image = new ImageAsset("/Application/assets/UI/Settings/settings_title.png");
			this.titleImg.ImageScaleType = ImageScaleType.Stretch;
			this.musicTogglePanel.BackgroundColor = new UIColor(0F, 0F, 0F, 0F);
			this.musicTogglePanel.Clip = true;
			this.musicTogglePanel.AddChildLast(this.music_trackImg);
			this.musicTogglePanel.AddChildLast(this.Panel_2);
			this.music_trackImg.Image = new ImageAsset("/Application/assets/UI/Shared/toggle_base.png");
			this.music_trackImg.ImageScaleType = ImageScaleType.Stretch;
			this.Panel_2.BackgroundColor = new UIColor(0F, 0F, 0F, 0F);
			this.Panel_2.Clip = true;
			// on is added before off, so where the two thumbs overlap the off thumb is drawn on
			// top.
			this.Panel_2.AddChildLast(this.music_thumb_on);
			this.Panel_2.AddChildLast(this.music_thumb_off);
			this.music_thumb_on.TextColor = new UIColor(0F, 0F, 0F, 1F);
			this.music_thumb_on.TextFont = new UIFont(FontAlias.System, 25F, FontStyle.Regular);
			this.music_thumb_on.Style = ButtonStyle.Custom;
			this.music_thumb_on.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/toggle_thumb_on.png"), 
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/toggle_thumb_on.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.music_thumb_off.TextColor = new UIColor(0F, 0F, 0F, 1F);
			this.music_thumb_off.TextFont = new UIFont(FontAlias.System, 25F, FontStyle.Regular);
			this.music_thumb_off.Style = ButtonStyle.Custom;
			this.music_thumb_off.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/toggle_thumb_off.png"), 
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/toggle_thumb_off.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.sfxTogglePanel.BackgroundColor = new UIColor(0F, 0F, 0F, 0F);
			this.sfxTogglePanel.Clip = true;
			this.sfxTogglePanel.AddChildLast(this.sfx_trackImg);
			this.sfxTogglePanel.AddChildLast(this.sfxThumbPanel);
			this.sfx_trackImg.Image = new ImageAsset("/Application/assets/UI/Shared/toggle_base.png");
			this.sfx_trackImg.ImageScaleType = ImageScaleType.Stretch;
			this.sfxThumbPanel.BackgroundColor = new UIColor(0F, 0F, 0F, 0F);
			this.sfxThumbPanel.Clip = true;
			this.sfxThumbPanel.AddChildLast(this.sfx_thumb_on);
			this.sfxThumbPanel.AddChildLast(this.sfx_thumb_off);
			this.sfx_thumb_on.TextColor = new UIColor(0F, 0F, 0F, 1F);
			this.sfx_thumb_on.TextFont = new UIFont(FontAlias.System, 25F, FontStyle.Regular);
			this.sfx_thumb_on.Style = ButtonStyle.Custom;
			this.sfx_thumb_on.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/toggle_thumb_on.png"), 
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/toggle_thumb_on.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.sfx_thumb_off.TextColor = new UIColor(0F, 0F, 0F, 1F);
			this.sfx_thumb_off.TextFont = new UIFont(FontAlias.System, 25F, FontStyle.Regular);
			this.sfx_thumb_off.Style = ButtonStyle.Custom;
			this.sfx_thumb_off.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/toggle_thumb_off.png"), 
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/toggle_thumb_off.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.tutorialTogglePanel.BackgroundColor = new UIColor(0F, 0F, 0F, 0F);
			this.tutorialTogglePanel.Clip = true;
			this.tutorialTogglePanel.AddChildLast(this.tutorial_trackImg);
			this.tutorialTogglePanel.AddChildLast(this.tutorialThumbPanel);
			this.tutorial_trackImg.Image = new ImageAsset("/Application/assets/UI/Shared/toggle_base.png");
			this.tutorial_trackImg.ImageScaleType = ImageScaleType.Stretch;
			this.tutorialThumbPanel.BackgroundColor = new UIColor(0F, 0F, 0F, 0F);
			this.tutorialThumbPanel.Clip = true;
			this.tutorialThumbPanel.AddChildLast(this.tutorial_thumb_on);
			this.tutorialThumbPanel.AddChildLast(this.tutorial_thumb_off);
			this.tutorial_thumb_on.TextColor = new UIColor(0F, 0F, 0F, 1F);
			this.tutorial_thumb_on.TextFont = new UIFont(FontAlias.System, 25F, FontStyle.Regular);
			this.tutorial_thumb_on.Style = ButtonStyle.Custom;
			this.tutorial_thumb_on.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/toggle_thumb_on.png"), 
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/toggle_thumb_on.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.tutorial_thumb_off.TextColor = new UIColor(0F, 0F, 0F, 1F);
			this.tutorial_thumb_off.TextFont = new UIFont(FontAlias.System, 25F, FontStyle.Regular);
			this.tutorial_thumb_off.Style = ButtonStyle.Custom;
			this.tutorial_thumb_off.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/toggle_thumb_off.png"), 
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/toggle_thumb_off.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			// The overlay's background colour starts as transparent black.
			this.tutorialBlacklOverlayPanel.BackgroundColor = new UIColor(0F, 0F, 0F, 0F);
			this.tutorialBlacklOverlayPanel.Clip = true;
			this.tutorialNoticePanel.BackgroundColor = new UIColor(0F, 0F, 0F, 0F);
			this.tutorialNoticePanel.Clip = true;
			this.tutorialNoticePanel.AddChildLast(this.popupBg);
			this.tutorialNoticePanel.AddChildLast(this.tutorialNoticeCloseBtn);
			this.tutorialNoticePanel.AddChildLast(this.popupTxt);
			this.popupBg.Image = new ImageAsset("/Application/assets/UI/Shared/popup_bg_large.png");
			this.popupBg.ImageScaleType = ImageScaleType.Stretch;
			this.tutorialNoticeCloseBtn.TextColor = new UIColor(0F, 0F, 0F, 1F);
			this.tutorialNoticeCloseBtn.TextFont = new UIFont(FontAlias.System, 25F, FontStyle.Regular);
			this.tutorialNoticeCloseBtn.Style = ButtonStyle.Custom;
			this.tutorialNoticeCloseBtn.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/okBtn.png"), 
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/okBtn.png"), 
				BackgroundDisabledImage = null, 
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			// The components are 55/255, 24/255 and 0/255 with full alpha, a dark brown for the
			// notice text.
			this.popupTxt.TextColor = new UIColor(0.2156863F, 0.09411765F, 0F, 1F);
			this.popupTxt.Font = new UIFont(FontAlias.System, 25F, FontStyle.Regular);
			// Word line breaking with centred alignment wraps the notice text across the label's
			// width.
			this.popupTxt.LineBreak = LineBreak.Word;
			this.popupTxt.HorizontalAlignment = HorizontalAlignment.Center;
			// Layout and text are applied last, after every widget exists and is linked into the
			// tree.
			this.SetWidgetLayout(orientation);
			this.UpdateLanguage();
		}
		
		/// <summary>
		/// Sets DesignWidth and DesignHeight and each widget's position, size, anchors and
		/// visibility for the orientation, then records the orientation; every value other than
		/// Vertical falls to the landscape branch.
		/// </summary>
		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			switch (orientation) 
			{
			// Portrait branch: the design size is swapped to 544x960 and each widget gets its own
			// fixed position and a default size.
			case LayoutOrientation.Vertical:
			{
				// Every widget below is set visible, including the tutorial overlay and notice.
				this.DesignWidth = 544f;
				this.DesignHeight = 960f;
				this.blackOverlayPanel.SetPosition(101f, 19f);
				this.blackOverlayPanel.SetSize(100f, 100f);
				this.blackOverlayPanel.Anchors = Anchors.None;
				this.blackOverlayPanel.Visible = true;
				this.Panel_1.SetPosition(329f, 91f);
				this.Panel_1.SetSize(100f, 100f);
				this.Panel_1.Anchors = Anchors.None;
				this.Panel_1.Visible = true;
				this.leafPanel.SetPosition(490f, 198f);
				this.leafPanel.SetSize(100f, 100f);
				this.leafPanel.Anchors = Anchors.None;
				this.leafPanel.Visible = true;
				this.contentPanel.SetPosition(466f, 195f);
				this.contentPanel.SetSize(100f, 100f);
				this.contentPanel.Anchors = Anchors.None;
				this.contentPanel.Visible = true;
				this.window.SetPosition(443f, 223f);
				this.window.SetSize(100f, 100f);
				this.window.Anchors = Anchors.None;
				this.window.Visible = true;
				this.bgImg.SetPosition(412f, 120f);
				this.bgImg.SetSize(200f, 200f);
				this.bgImg.Anchors = Anchors.None;
				this.bgImg.Visible = true;
				this.frameImg.SetPosition(259f, 133f);
				this.frameImg.SetSize(200f, 200f);
				this.frameImg.Anchors = Anchors.None;
				this.frameImg.Visible = true;
				this.creditsBtn.SetPosition(317f, 386f);
				this.creditsBtn.SetSize(214f, 56f);
				this.creditsBtn.Anchors = Anchors.None;
				this.creditsBtn.Visible = true;
				this.closeBtn.SetPosition(56f, 17f);
				this.closeBtn.SetSize(214f, 56f);
				this.closeBtn.Anchors = Anchors.None;
				this.closeBtn.Visible = true;
				this.musicImg.SetPosition(164f, 55f);
				this.musicImg.SetSize(200f, 200f);
				this.musicImg.Anchors = Anchors.None;
				this.musicImg.Visible = true;
				this.sfxImg.SetPosition(102f, 225f);
				this.sfxImg.SetSize(200f, 200f);
				this.sfxImg.Anchors = Anchors.None;
				this.sfxImg.Visible = true;
				this.tutModeImg.SetPosition(251f, 131f);
				this.tutModeImg.SetSize(200f, 200f);
				this.tutModeImg.Anchors = Anchors.None;
				this.tutModeImg.Visible = true;
				this.titleImg.SetPosition(280f, 114f);
				this.titleImg.SetSize(200f, 200f);
				this.titleImg.Anchors = Anchors.None;
				this.titleImg.Visible = true;
				this.musicTogglePanel.SetPosition(598f, 124f);
				this.musicTogglePanel.SetSize(100f, 100f);
				this.musicTogglePanel.Anchors = Anchors.None;
				this.musicTogglePanel.Visible = true;
				this.music_trackImg.SetPosition(579f, 82f);
				this.music_trackImg.SetSize(200f, 200f);
				this.music_trackImg.Anchors = Anchors.None;
				this.music_trackImg.Visible = true;
				this.Panel_2.SetPosition(213f, 170f);
				this.Panel_2.SetSize(100f, 100f);
				this.Panel_2.Anchors = Anchors.None;
				this.Panel_2.Visible = true;
				this.music_thumb_on.SetPosition(626f, 133f);
				this.music_thumb_on.SetSize(214f, 56f);
				this.music_thumb_on.Anchors = Anchors.None;
				this.music_thumb_on.Visible = true;
				this.music_thumb_off.SetPosition(493f, 132f);
				this.music_thumb_off.SetSize(214f, 56f);
				this.music_thumb_off.Anchors = Anchors.None;
				this.music_thumb_off.Visible = true;
				this.sfxTogglePanel.SetPosition(451f, 224f);
				this.sfxTogglePanel.SetSize(100f, 100f);
				this.sfxTogglePanel.Anchors = Anchors.None;
				this.sfxTogglePanel.Visible = true;
				this.sfx_trackImg.SetPosition(579f, 82f);
				this.sfx_trackImg.SetSize(200f, 200f);
				this.sfx_trackImg.Anchors = Anchors.None;
				this.sfx_trackImg.Visible = true;
				this.sfxThumbPanel.SetPosition(658f, 217f);
				this.sfxThumbPanel.SetSize(100f, 100f);
				this.sfxThumbPanel.Anchors = Anchors.None;
				this.sfxThumbPanel.Visible = true;
				this.sfx_thumb_on.SetPosition(626f, 133f);
				this.sfx_thumb_on.SetSize(214f, 56f);
				this.sfx_thumb_on.Anchors = Anchors.None;
				this.sfx_thumb_on.Visible = true;
				this.sfx_thumb_off.SetPosition(493f, 132f);
				this.sfx_thumb_off.SetSize(214f, 56f);
				this.sfx_thumb_off.Anchors = Anchors.None;
				this.sfx_thumb_off.Visible = true;
				this.tutorialTogglePanel.SetPosition(305f, 244f);
				this.tutorialTogglePanel.SetSize(100f, 100f);
				this.tutorialTogglePanel.Anchors = Anchors.None;
				this.tutorialTogglePanel.Visible = true;
				this.tutorial_trackImg.SetPosition(579f, 82f);
				this.tutorial_trackImg.SetSize(200f, 200f);
				this.tutorial_trackImg.Anchors = Anchors.None;
				this.tutorial_trackImg.Visible = true;
				this.tutorialThumbPanel.SetPosition(75f, -8f);
				this.tutorialThumbPanel.SetSize(100f, 100f);
				this.tutorialThumbPanel.Anchors = Anchors.None;
				this.tutorialThumbPanel.Visible = true;
				this.tutorial_thumb_on.SetPosition(626f, 133f);
				this.tutorial_thumb_on.SetSize(214f, 56f);
				this.tutorial_thumb_on.Anchors = Anchors.None;
				this.tutorial_thumb_on.Visible = true;
				this.tutorial_thumb_off.SetPosition(493f, 132f);
				this.tutorial_thumb_off.SetSize(214f, 56f);
				this.tutorial_thumb_off.Anchors = Anchors.None;
				this.tutorial_thumb_off.Visible = true;
				this.tutorialBlacklOverlayPanel.SetPosition(101f, 19f);
				this.tutorialBlacklOverlayPanel.SetSize(100f, 100f);
				this.tutorialBlacklOverlayPanel.Anchors = Anchors.None;
				this.tutorialBlacklOverlayPanel.Visible = true;
				this.tutorialNoticePanel.SetPosition(553f, 162f);
				this.tutorialNoticePanel.SetSize(100f, 100f);
				this.tutorialNoticePanel.Anchors = Anchors.None;
				this.tutorialNoticePanel.Visible = true;
				this.popupBg.SetPosition(343f, 122f);
				this.popupBg.SetSize(200f, 200f);
				this.popupBg.Anchors = Anchors.None;
				this.popupBg.Visible = true;
				this.tutorialNoticeCloseBtn.SetPosition(656f, 91f);
				this.tutorialNoticeCloseBtn.SetSize(214f, 56f);
				this.tutorialNoticeCloseBtn.Anchors = Anchors.None;
				this.tutorialNoticeCloseBtn.Visible = true;
				this.popupTxt.SetPosition(495f, 142f);
				this.popupTxt.SetSize(214f, 36f);
				this.popupTxt.Anchors = Anchors.None;
				this.popupTxt.Visible = true;
			}
			break;
			// Landscape branch with a 960x544 design size; the backdrop, Panel_1, contentPanel and
			// tutorial overlay each cover the full screen from (0,0).
			default:
			{
				this.DesignWidth = 960f;
				this.DesignHeight = 544f;
				this.blackOverlayPanel.SetPosition(0f, 0f);
				this.blackOverlayPanel.SetSize(960f, 544f);
				this.blackOverlayPanel.Anchors = Anchors.None;
				this.blackOverlayPanel.Visible = true;
				this.Panel_1.SetPosition(0f, 0f);
				this.Panel_1.SetSize(960f, 544f);
				this.Panel_1.Anchors = Anchors.None;
				this.Panel_1.Visible = true;
				// At (18,-8) with size 964x612 the leaf layer reaches x=982 and y=604, past the
				// 960x544 screen; Panel_1 clips the overhang.
				this.leafPanel.SetPosition(18f, -8f);
				this.leafPanel.SetSize(964f, 612f);
				this.leafPanel.Anchors = Anchors.Height | Anchors.Width;
				this.leafPanel.Visible = true;
				this.contentPanel.SetPosition(0f, 0f);
				this.contentPanel.SetSize(960f, 544f);
				this.contentPanel.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
				this.contentPanel.Visible = true;
				this.window.SetPosition(110f, 0f);
				this.window.SetSize(748f, 544f);
				this.window.Anchors = Anchors.Height | Anchors.Width;
				this.window.Visible = true;
				this.bgImg.SetPosition(37f, 66f);
				this.bgImg.SetSize(679f, 409f);
				this.bgImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.bgImg.Visible = true;
				this.frameImg.SetPosition(0f, 47f);
				this.frameImg.SetSize(748f, 469f);
				this.frameImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.frameImg.Visible = true;
				this.creditsBtn.SetPosition(282f, 428f);
				this.creditsBtn.SetSize(198f, 88f);
				this.creditsBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.creditsBtn.Visible = true;
				// At x=668 with width 80 the close button's right edge is 748, the window's full
				// width, so it sits in the card's top-right corner.
				this.closeBtn.SetPosition(668f, 31f);
				this.closeBtn.SetSize(80f, 80f);
				this.closeBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.closeBtn.Visible = true;
				this.musicImg.SetPosition(103f, 153f);
				this.musicImg.SetSize(123f, 38f);
				this.musicImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.musicImg.Visible = true;
				this.sfxImg.SetPosition(103f, 244f);
				this.sfxImg.SetSize(203f, 40f);
				this.sfxImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.sfxImg.Visible = true;
				this.tutModeImg.SetPosition(103f, 334f);
				this.tutModeImg.SetSize(294f, 39f);
				this.tutModeImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.tutModeImg.Visible = true;
				this.titleImg.SetPosition(176f, 19f);
				this.titleImg.SetSize(397f, 78f);
				this.titleImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.titleImg.Visible = true;
				// The three switch rows sit at y=133, 225 and 317, a step of 92, each just left of
				// its label at y=153, 244 and 334.
				this.musicTogglePanel.SetPosition(473f, 133f);
				this.musicTogglePanel.SetSize(163f, 79f);
				this.musicTogglePanel.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.musicTogglePanel.Visible = true;
				// The 51-high track at y=14 inside the 79-high switch panel leaves 14 above and 14
				// below, so it is centred vertically behind the 75x79 thumb.
				this.music_trackImg.SetPosition(0f, 14f);
				this.music_trackImg.SetSize(163f, 51f);
				this.music_trackImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.music_trackImg.Visible = true;
				this.Panel_2.SetPosition(0f, 0f);
				this.Panel_2.SetSize(75f, 79f);
				this.Panel_2.Anchors = Anchors.None;
				this.Panel_2.Visible = true;
				this.music_thumb_on.SetPosition(0f, 0f);
				this.music_thumb_on.SetSize(75f, 79f);
				this.music_thumb_on.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.music_thumb_on.Visible = true;
				this.music_thumb_off.SetPosition(0f, 0f);
				this.music_thumb_off.SetSize(75f, 79f);
				this.music_thumb_off.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.music_thumb_off.Visible = true;
				this.sfxTogglePanel.SetPosition(473f, 225f);
				this.sfxTogglePanel.SetSize(163f, 79f);
				this.sfxTogglePanel.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.sfxTogglePanel.Visible = true;
				this.sfx_trackImg.SetPosition(0f, 14f);
				this.sfx_trackImg.SetSize(163f, 51f);
				this.sfx_trackImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.sfx_trackImg.Visible = true;
				this.sfxThumbPanel.SetPosition(0f, 0f);
				this.sfxThumbPanel.SetSize(75f, 79f);
				this.sfxThumbPanel.Anchors = Anchors.None;
				this.sfxThumbPanel.Visible = true;
				this.sfx_thumb_on.SetPosition(0f, 0f);
				this.sfx_thumb_on.SetSize(75f, 79f);
				this.sfx_thumb_on.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.sfx_thumb_on.Visible = true;
				this.sfx_thumb_off.SetPosition(0f, 0f);
				this.sfx_thumb_off.SetSize(75f, 79f);
				this.sfx_thumb_off.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.sfx_thumb_off.Visible = true;
				this.tutorialTogglePanel.SetPosition(473f, 317f);
				this.tutorialTogglePanel.SetSize(163f, 79f);
				this.tutorialTogglePanel.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.tutorialTogglePanel.Visible = true;
				this.tutorial_trackImg.SetPosition(0f, 14f);
				this.tutorial_trackImg.SetSize(163f, 51f);
				this.tutorial_trackImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.tutorial_trackImg.Visible = true;
				this.tutorialThumbPanel.SetPosition(0f, 0f);
				this.tutorialThumbPanel.SetSize(75f, 79f);
				this.tutorialThumbPanel.Anchors = Anchors.None;
				this.tutorialThumbPanel.Visible = true;
				this.tutorial_thumb_on.SetPosition(0f, 0f);
				this.tutorial_thumb_on.SetSize(75f, 79f);
				this.tutorial_thumb_on.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.tutorial_thumb_on.Visible = true;
				this.tutorial_thumb_off.SetPosition(0f, 0f);
				this.tutorial_thumb_off.SetSize(75f, 79f);
				this.tutorial_thumb_off.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
				this.tutorial_thumb_off.Visible = true;
				this.tutorialBlacklOverlayPanel.SetPosition(0f, 0f);
				this.tutorialBlacklOverlayPanel.SetSize(960f, 544f);
				this.tutorialBlacklOverlayPanel.Anchors = Anchors.None;
				this.tutorialBlacklOverlayPanel.Visible = true;
				// x=201 centres the 558-wide notice on the 960-wide screen ((960-558)/2 = 201);
				// y=-256 starts its top above the screen, so it spans -256 to 442.
				this.tutorialNoticePanel.SetPosition(201f, -256f);
				this.tutorialNoticePanel.SetSize(558f, 698f);
				this.tutorialNoticePanel.Anchors = Anchors.Height | Anchors.Width;
				this.tutorialNoticePanel.Visible = true;
				this.popupBg.SetPosition(0f, 0f);
				this.popupBg.SetSize(558f, 698f);
				this.popupBg.Anchors = Anchors.None;
				this.popupBg.Visible = true;
				// The OK button's 88-high box at y=610 ends at 698, the bottom edge of the
				// 698-high popup background.
				this.tutorialNoticeCloseBtn.SetPosition(172f, 610f);
				this.tutorialNoticeCloseBtn.SetSize(198f, 88f);
				this.tutorialNoticeCloseBtn.Anchors = Anchors.None;
				this.tutorialNoticeCloseBtn.Visible = true;
				this.popupTxt.SetPosition(104f, 430f);
				this.popupTxt.SetSize(335f, 130f);
				this.popupTxt.Anchors = Anchors.None;
				this.popupTxt.Visible = true;
			}
			break;
			}
			// Recorded only after the branch has run, so it always names the last layout actually
			// applied.
			this._currentLayoutOrientation = orientation;
		}
		/// <summary>
		/// Sets the scene title and the notice text to fixed English strings; it runs once at the
		/// end of InitializeWidget.
		/// </summary>
		public void UpdateLanguage ()
		{
			this.Title = "Settings";
			this.popupTxt.Text = "THE TUTORIAL WILL START ON YOUR NEXT RUN";
		}

		/// <summary>
		/// Branches on the recorded orientation, but neither the Horizontal nor the Vertical case
		/// takes any action.
		/// </summary>
		private void onShowing (object sender, System.EventArgs e)
		{
			switch (this._currentLayoutOrientation)
			{ 
			case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal:
			{
				break;
			}
			case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
			{
				break;
			}
			}
		}

		/// <summary>
		/// Same shape as onShowing: both orientation cases break with no action.
		/// </summary>
		private void onShown (object sender, System.EventArgs e)
		{
			switch (this._currentLayoutOrientation)
			{ 
			case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal:
			{
				break;
			}
			case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
			{
				break;
			}
			}
		}

        /// <summary>
        /// Undoes what the constructor registered: first the toggle and button handlers, then the
        /// SFX channel sound.
        /// </summary>
        public void Dispose ()
        {   
            this.removeBtnListeners();
            this.removeSound();
        }
    }
}
