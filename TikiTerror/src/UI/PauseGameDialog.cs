/*
 * Builds and runs the in-game pause dialog: a main window with resume, retry, quit, sound toggles,
 * distance labels and a promo, plus a slide-in exit confirmation popup layered above it. The
 * constructor builds the widget tree, lays it out, hides the confirmation layer, chooses which
 * promo button to show, wraps buttons in controllers and starts the intro animation. Button
 * listeners are attached on Shown and detached on Hidden and in DisposeSelf. Hiding is intercepted
 * once so the outro animation can finish before the dialog really closes. Quit and both promo
 * buttons first go through the confirmation popup; retry, resume and the toggles raise their
 * events directly.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using elsavex.Util;
using TikiTerror.UI.Control;
using TikiTerror.Audio;
using TikiTerror.Config;
namespace TikiTerror.UI
{
	/// <summary>
	/// Modal pause screen; owners subscribe to its events and push values in through SetDistance
	/// and the two toggle properties.
	/// </summary>
	public class PauseGameDialog : Dialog
	{
		private Panel contentPanel;
		private Panel blackOverlayPanel;
		private Panel Panel_1;
		private Panel leafPanel;
		private Panel window;
		private ImageBox bgImg;
		private Sce.PlayStation.HighLevel.UI.Button resumeBtn;
		private Sce.PlayStation.HighLevel.UI.Button retryBtn;
		private Sce.PlayStation.HighLevel.UI.Button quitBtn;
		private Label distanceTxt;
		private Label bestDistanceTxt;
		private Sce.PlayStation.HighLevel.UI.Button sfxOnBtn;
		private Sce.PlayStation.HighLevel.UI.Button sfxOffBtn;
		private Sce.PlayStation.HighLevel.UI.Button musicOffBtn;
		private Sce.PlayStation.HighLevel.UI.Button musicOnBtn;
		private ImageBox promoImg;
		private Sce.PlayStation.HighLevel.UI.Button tikiHutBtn;
		private Sce.PlayStation.HighLevel.UI.Button buyJewelsBtn;
		/// <summary>
		/// Full-screen black layer behind the confirmation popup; its alpha is driven by
		/// motionFadeIn and motionFadeOut.
		/// </summary>
		private Panel exitConfirmBlackPanel;
		/// <summary>
		/// Full-screen container for the confirmation popup; it holds only panel, which carries the
		/// popup art, text and OK/Cancel buttons.
		/// </summary>
		private Panel exitConfirmPanel;
		private Panel panel;
		private ImageBox exitpopupBGImg;
		private Label pauseExitTxt;
		private Label pauseExitContinueTxt;
		private Sce.PlayStation.HighLevel.UI.Button exitConfirmOkBtn;
		private Sce.PlayStation.HighLevel.UI.Button exitConfirmCancelBtn;
		private LayoutOrientation _currentLayoutOrientation;
		
		/// <summary>
		/// Raised through EventUtil.NotifyEvent with this dialog as sender; OnQuit and
		/// OnPromoFollowed fire only after the player confirms in the exit popup.
		/// </summary>
		public event EventHandler OnQuit;
		public event EventHandler OnRetry;
		public event EventHandler OnPromoFollowed;
		public event EventHandler OnMusicToggled;
		public event EventHandler OnSFXToggled;
		public event EventHandler OnResume;
		
		/// <summary>
		/// Pair the on/off button widgets into single switches; created in the constructor, so the
		/// two bool properties below must not be used before construction ends.
		/// </summary>
		private TwoStateButtonController musicToggleControl;
		private TwoStateButtonController sfxToggleControl;
		/// <summary>
		/// Stays null when the constructor receives no promo configuration.
		/// </summary>
		private PromoConfigVO promoConfig;
		/// <summary>
		/// Public so owners can drive or watch the intro/outro animation; its OnPlayOutComplete is
		/// what lets the hide go through.
		/// </summary>
		public DialogAnimationControl dialogAnim;
		
		/// <summary>
		/// Forwards straight to sfxToggleControl, so reading or setting it needs no extra sync with
		/// the buttons.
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
		
		#region LAYOUT
		/// <summary>
		/// Default build uses the horizontal layout, which is the one the constructor relies on.
		/// </summary>
		private void InitializeWidget(){
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		/// <summary>
		/// Creates every widget, wires the parent/child tree, applies images and fonts, and ends by
		/// laying everything out and filling in text. Child order matters: children added later
		/// draw on top, so the exit confirmation layers, added last to contentPanel, cover the main
		/// window.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation){
			contentPanel = new Panel();
			contentPanel.Name = "contentPanel";
			blackOverlayPanel = new Panel();
			blackOverlayPanel.Name = "blackOverlayPanel";
			Panel_1 = new Panel();
			Panel_1.Name = "Panel_1";
			leafPanel = new Panel();
			leafPanel.Name = "leafPanel";
			window = new Panel();
			window.Name = "window";
			bgImg = new ImageBox();
			bgImg.Name = "bgImg";
			resumeBtn = new Sce.PlayStation.HighLevel.UI.Button();
			resumeBtn.Name = "resumeBtn";
			retryBtn = new Sce.PlayStation.HighLevel.UI.Button();
			retryBtn.Name = "retryBtn";
			quitBtn = new Sce.PlayStation.HighLevel.UI.Button();
			quitBtn.Name = "quitBtn";
			distanceTxt = new Label();
			distanceTxt.Name = "distanceTxt";
			bestDistanceTxt = new Label();
			bestDistanceTxt.Name = "bestDistanceTxt";
			sfxOnBtn = new Sce.PlayStation.HighLevel.UI.Button();
			sfxOnBtn.Name = "sfxOnBtn";
			sfxOffBtn = new Sce.PlayStation.HighLevel.UI.Button();
			sfxOffBtn.Name = "sfxOffBtn";
			musicOffBtn = new Sce.PlayStation.HighLevel.UI.Button();
			musicOffBtn.Name = "musicOffBtn";
			musicOnBtn = new Sce.PlayStation.HighLevel.UI.Button();
			musicOnBtn.Name = "musicOnBtn";
			promoImg = new ImageBox();
			promoImg.Name = "promoImg";
			tikiHutBtn = new Sce.PlayStation.HighLevel.UI.Button();
			tikiHutBtn.Name = "tikiHutBtn";
			buyJewelsBtn = new Sce.PlayStation.HighLevel.UI.Button();
			buyJewelsBtn.Name = "buyJewelsBtn";
			exitConfirmBlackPanel = new Panel();
			exitConfirmBlackPanel.Name = "exitConfirmBlackPanel";
			exitConfirmPanel = new Panel();
			exitConfirmPanel.Name = "exitConfirmPanel";
			panel = new Panel();
			panel.Name = "panel";
			exitpopupBGImg = new ImageBox();
			exitpopupBGImg.Name = "exitpopupBGImg";
			pauseExitTxt = new Label();
			pauseExitTxt.Name = "pauseExitTxt";
			pauseExitContinueTxt = new Label();
			pauseExitContinueTxt.Name = "pauseExitContinueTxt";
			exitConfirmOkBtn = new Sce.PlayStation.HighLevel.UI.Button();
			exitConfirmOkBtn.Name = "exitConfirmOkBtn";
			exitConfirmCancelBtn = new Sce.PlayStation.HighLevel.UI.Button();
			exitConfirmCancelBtn.Name = "exitConfirmCancelBtn";
			
			// The dialog's own background and filter are fully transparent (alpha 0), so all
			// visible backdrop comes from blackOverlayPanel and exitConfirmBlackPanel.
			this.BackgroundStyle = DialogBackgroundStyle.Custom;
			this.CustomBackgroundImage = null;
			this.CustomBackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0);
			this.CustomBackgroundColor = new UIColor(0f, 0f, 0f, 0f);
			this.BackgroundFilterColor = new UIColor(0f, 0f, 0f, 0f);
			this.AddChildLast(contentPanel);
			// Used by the base Dialog when the hide finally completes, after the outro animation
			// has run.
			this.HideEffect = new TiltDropEffect();
			
			contentPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
			contentPanel.Clip = true;
			contentPanel.AddChildLast(blackOverlayPanel);
			contentPanel.AddChildLast(Panel_1);
			contentPanel.AddChildLast(exitConfirmBlackPanel);
			contentPanel.AddChildLast(exitConfirmPanel);
			
			// Opaque black here; how dark it looks on screen depends on the alpha set later by
			// dialogAnim.
			blackOverlayPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 1f);
			blackOverlayPanel.Clip = true;
			
			Panel_1.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			Panel_1.Clip = true;
			Panel_1.AddChildLast(leafPanel);
			Panel_1.AddChildLast(window);
			
			leafPanel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			leafPanel.Clip = true;
			
			window.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			window.Clip = true;
			window.AddChildLast(bgImg);
			window.AddChildLast(resumeBtn);
			window.AddChildLast(retryBtn);
			window.AddChildLast(quitBtn);
			window.AddChildLast(distanceTxt);
			window.AddChildLast(bestDistanceTxt);
			window.AddChildLast(sfxOnBtn);
			window.AddChildLast(sfxOffBtn);
			window.AddChildLast(musicOffBtn);
			window.AddChildLast(musicOnBtn);
			window.AddChildLast(promoImg);
			window.AddChildLast(tikiHutBtn);
			window.AddChildLast(buyJewelsBtn);
			
			bgImg.Image = new ImageAsset("/Application/assets/UI/Pause/pause_bg.png");
			
			setupImageButton(resumeBtn, "/Application/assets/UI/Pause/pause_resumeBtn.png", new NinePatchMargin(0, 0, 0, 0));
			setupImageButton(retryBtn, "/Application/assets/UI/Pause/puase_retryBtn.png", new NinePatchMargin(0, 0, 0, 0));
			setupImageButton(quitBtn, "/Application/assets/UI/Pause/pause_quitBtn.png", new NinePatchMargin(0, 0, 0, 0));
			
			distanceTxt.TextColor = new UIColor(1f, 0.8627451f, 0f, 1f);
			distanceTxt.Font = new UIFont(FontAlias.System, 52, FontStyle.Regular);
			distanceTxt.LineBreak = LineBreak.Character;
			distanceTxt.HorizontalAlignment = HorizontalAlignment.Center;
			
			bestDistanceTxt.TextColor = new UIColor(0.88235295f, 0.4f, 0f, 1f);
			bestDistanceTxt.Font = new UIFont(FontAlias.System, 28, FontStyle.Regular);
			bestDistanceTxt.LineBreak = LineBreak.Character;
			bestDistanceTxt.HorizontalAlignment = HorizontalAlignment.Center;
			
			// Each toggle is a pair of overlapping buttons at the same position;
			// TwoStateButtonController decides which one of a pair is shown.
			setupImageButton(sfxOnBtn, "/Application/assets/UI/Pause/pause_sfxMute.png", new NinePatchMargin(0, 0, 0, 0));
			setupImageButton(sfxOffBtn, "/Application/assets/UI/Pause/pause_sfxUnMute.png", new NinePatchMargin(0, 0, 0, 0));
			setupImageButton(musicOffBtn, "/Application/assets/UI/Pause/pause_musicUnMute.png", new NinePatchMargin(0, 0, 0, 0));
			setupImageButton(musicOnBtn, "/Application/assets/UI/Pause/pause_musicMute.png", new NinePatchMargin(0, 0, 0, 0));
			
			promoImg.Image = new ImageAsset("/Application/assets/UI/Pause/pause_genericPromo.png");
			promoImg.ImageScaleType = ImageScaleType.AspectInside;
			
			setupImageButton(tikiHutBtn, "/Application/assets/UI/temp/pause_tikiStoreBtn.png", new NinePatchMargin(0, 0, 0, 0));
			setupImageButton(buyJewelsBtn, "/Application/assets/UI/Pause/pause_buyJewelsBtn.png", new NinePatchMargin(0, 0, 0, 0));
			
			exitConfirmBlackPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 1f);
			exitConfirmBlackPanel.Clip = true;
			
			exitConfirmPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
			exitConfirmPanel.Clip = true;
			exitConfirmPanel.AddChildLast(panel);
			
			panel.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
			panel.Clip = true;
			panel.AddChildLast(exitpopupBGImg);
			panel.AddChildLast(pauseExitTxt);
			panel.AddChildLast(pauseExitContinueTxt);
			panel.AddChildLast(exitConfirmOkBtn);
			panel.AddChildLast(exitConfirmCancelBtn);
			
			exitpopupBGImg.Image = new ImageAsset("/Application/assets/UI/Shared/popup_bg_large.png");
			exitpopupBGImg.ImageScaleType = ImageScaleType.Stretch;
			
			pauseExitTxt.TextColor = new UIColor(0.21960784f, 0.101960786f, 0f, 1f);
			pauseExitTxt.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			pauseExitTxt.TextTrimming = TextTrimming.Word;
			pauseExitTxt.LineBreak = LineBreak.Word;
			pauseExitTxt.HorizontalAlignment = HorizontalAlignment.Center;
			
			pauseExitContinueTxt.TextColor = new UIColor(0.21960784f, 0.101960786f, 0f, 1f);
			pauseExitContinueTxt.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			pauseExitContinueTxt.TextTrimming = TextTrimming.Word;
			pauseExitContinueTxt.LineBreak = LineBreak.Word;
			pauseExitContinueTxt.HorizontalAlignment = HorizontalAlignment.Center;
			
			// Nonzero nine-patch margins (42 horizontal, 27 vertical) keep the button corners
			// unstretched when the OK and Cancel buttons are sized to 198x88.
			setupImageButton(exitConfirmOkBtn, "/Application/assets/UI/Pause/pause_okBtn.png", new NinePatchMargin(42, 27, 42, 27));
			setupImageButton(exitConfirmCancelBtn, "/Application/assets/UI/Pause/pause_cancelBtn.png", new NinePatchMargin(42, 27, 42, 27));
			
			// Layout must run after all children exist because it positions every one of them.
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}
		
		/// <summary>
		/// Normal and pressed states load the same image, so pressing gives no visual change; text
		/// is black 25pt system font.
		/// </summary>
		private void setupImageButton(Sce.PlayStation.HighLevel.UI.Button btn, string imagePath, NinePatchMargin margin){
			btn.TextColor = new UIColor(0f, 0f, 0f, 1f);
			btn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			btn.Style = ButtonStyle.Custom;
			btn.CustomImage = new CustomButtonImageSettings(){
				BackgroundNormalImage = new ImageAsset(imagePath),
				BackgroundPressedImage = new ImageAsset(imagePath),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = margin
			};
		}
		
		/// <summary>
		/// Besides placing the widget, this forces Visible to true.
		/// </summary>
		private static void layoutWidget(Widget widget, float x, float y, float width, float height, Anchors anchors){
			widget.SetPosition(x, y);
			widget.SetSize(width, height);
			widget.Anchors = anchors;
			// Because of this line, any call to SetWidgetLayout makes every widget visible again,
			// including the hidden promo buttons and the confirmation layers; callers after
			// construction must reapply those visibility choices.
			widget.Visible = true;
		}
		
		/// <summary>
		/// Vertical gives a 544x960 canvas; any other orientation falls to the 1280x800 default.
		/// The chosen value is recorded at the end.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation){
			switch (orientation){
			case LayoutOrientation.Vertical:
				this.SetPosition(0f, 0f);
				this.SetSize(544f, 960f);
				this.Anchors = Anchors.None;
				
				layoutWidget(contentPanel, 803f, 185f, 100f, 100f, Anchors.None);
				layoutWidget(blackOverlayPanel, 299f, 158f, 100f, 100f, Anchors.None);
				layoutWidget(Panel_1, 676f, 175f, 100f, 100f, Anchors.None);
				layoutWidget(leafPanel, 775f, 333f, 100f, 100f, Anchors.None);
				layoutWidget(window, 354f, 192f, 100f, 100f, Anchors.None);
				layoutWidget(bgImg, 585f, 91f, 200f, 200f, Anchors.None);
				layoutWidget(resumeBtn, 343f, 402f, 214f, 56f, Anchors.None);
				layoutWidget(retryBtn, 343f, 402f, 214f, 56f, Anchors.None);
				layoutWidget(quitBtn, 343f, 402f, 214f, 56f, Anchors.None);
				layoutWidget(distanceTxt, 561f, 185f, 214f, 36f, Anchors.None);
				layoutWidget(bestDistanceTxt, 561f, 185f, 214f, 36f, Anchors.None);
				layoutWidget(sfxOnBtn, 343f, 402f, 214f, 56f, Anchors.None);
				layoutWidget(sfxOffBtn, 343f, 402f, 214f, 56f, Anchors.None);
				layoutWidget(musicOffBtn, 343f, 402f, 214f, 56f, Anchors.None);
				layoutWidget(musicOnBtn, 343f, 402f, 214f, 56f, Anchors.None);
				layoutWidget(promoImg, 174f, 172f, 200f, 200f, Anchors.None);
				layoutWidget(tikiHutBtn, 239f, 129f, 214f, 56f, Anchors.None);
				layoutWidget(buyJewelsBtn, 239f, 129f, 214f, 56f, Anchors.None);
				layoutWidget(exitConfirmBlackPanel, 299f, 158f, 100f, 100f, Anchors.None);
				layoutWidget(exitConfirmPanel, 129f, 343f, 100f, 100f, Anchors.None);
				layoutWidget(panel, 168f, 356f, 100f, 100f, Anchors.None);
				layoutWidget(exitpopupBGImg, 331f, 196f, 200f, 200f, Anchors.None);
				layoutWidget(pauseExitTxt, 168f, 353f, 214f, 36f, Anchors.None);
				layoutWidget(pauseExitContinueTxt, 373f, 353f, 214f, 36f, Anchors.None);
				layoutWidget(exitConfirmOkBtn, 371f, 373f, 214f, 56f, Anchors.None);
				layoutWidget(exitConfirmCancelBtn, 157f, 365f, 214f, 56f, Anchors.None);
				break;
			default:
				this.SetPosition(0f, 0f);
				this.SetSize(1280f, 800f);
				this.Anchors = Anchors.None;
				
				// contentPanel alone is anchored on all four sides, so it stretches with the
				// dialog; most children use Height|Width anchors or none.
				layoutWidget(contentPanel, 0f, 0f, 1280f, 800f, Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right);
				layoutWidget(blackOverlayPanel, 0f, 0f, 1280f, 800f, Anchors.None);
				layoutWidget(Panel_1, 0f, 0f, 1280f, 800f, Anchors.None);
				layoutWidget(leafPanel, 175f, 105f, 964f, 612f, Anchors.Height | Anchors.Width);
				layoutWidget(window, 160f, 128f, 960f, 544f, Anchors.Height | Anchors.Width);
				layoutWidget(bgImg, 106f, 13f, 748f, 492f, Anchors.Height | Anchors.Width);
				layoutWidget(resumeBtn, 494f, 415f, 301f, 127f, Anchors.Height | Anchors.Width);
				layoutWidget(retryBtn, 190f, 418f, 126f, 124f, Anchors.Height | Anchors.Width);
				layoutWidget(quitBtn, 343f, 416f, 126f, 124f, Anchors.None);
				layoutWidget(distanceTxt, 538f, 179f, 265f, 57f, Anchors.None);
				layoutWidget(bestDistanceTxt, 538f, 339f, 265f, 57f, Anchors.None);
				layoutWidget(sfxOnBtn, 664f, 30f, 72f, 68f, Anchors.Height | Anchors.Width);
				layoutWidget(sfxOffBtn, 664f, 30f, 72f, 68f, Anchors.Height | Anchors.Width);
				layoutWidget(musicOffBtn, 746f, 30f, 72f, 68f, Anchors.Height | Anchors.Width);
				layoutWidget(musicOnBtn, 746f, 30f, 72f, 68f, Anchors.Height | Anchors.Width);
				layoutWidget(promoImg, 183f, 175f, 302f, 246f, Anchors.None);
				layoutWidget(tikiHutBtn, 198f, 72f, 275f, 120f, Anchors.None);
				layoutWidget(buyJewelsBtn, 210f, 94f, 250f, 90f, Anchors.None);
				layoutWidget(exitConfirmBlackPanel, 0f, -1f, 1280f, 800f, Anchors.None);
				layoutWidget(exitConfirmPanel, 0f, 0f, 1280f, 800f, Anchors.None);
				// The popup panel starts 200 above the top edge and is 751 tall, so it spans y
				// -200 to 551; this relies on clipping being turned off in the constructor.
				layoutWidget(panel, 361f, -200f, 558f, 751f, Anchors.Height | Anchors.Width);
				layoutWidget(exitpopupBGImg, 0f, 0f, 558f, 751f, Anchors.Top | Anchors.Height | Anchors.Width);
				layoutWidget(pauseExitTxt, 94f, 471f, 373f, 73f, Anchors.Top | Anchors.Height | Anchors.Width);
				layoutWidget(pauseExitContinueTxt, 175f, 544f, 210f, 49f, Anchors.Top | Anchors.Height | Anchors.Width);
				layoutWidget(exitConfirmOkBtn, 310f, 663f, 198f, 88f, Anchors.Top | Anchors.Height | Anchors.Width);
				layoutWidget(exitConfirmCancelBtn, 72f, 663f, 198f, 88f, Anchors.Top | Anchors.Height | Anchors.Width);
				break;
			}
			// Recorded after the switch so it reflects the layout actually applied.
			_currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Sets fixed English text; the two distance labels get a sample value that SetDistance
		/// replaces.
		/// </summary>
		public void UpdateLanguage(){
			distanceTxt.Text = "295m";
			bestDistanceTxt.Text = "295m";
			pauseExitTxt.Text = "BY EXITING YOU WILL LOSE ALL CURRENT PROGRESS.";
			pauseExitContinueTxt.Text = "CONTINUE?";
		}
		#endregion
		
		/// <summary>
		/// Passes null to both base Dialog arguments and builds the whole UI itself. A null
		/// promoConfig means no promo target: the generic promo image stays and the Tiki Hut button
		/// is shown.
		/// </summary>
		public PauseGameDialog(PromoConfigVO promoConfig) : base(null,null)
		{
			InitializeWidget();
			
			this.Showing += HandleHandleShowing;
			this.Shown += HandleHandleShown;
			this.Hiding += HandleHandleHiding;
			this.Hidden += HandleHandleHidden;
			// Both motions animate exitConfirmBlackPanel, the dim layer behind the confirmation
			// popup.
			motionFadeIn = new UIMotion(exitConfirmBlackPanel, "/Application/assets/transitions/overlay_fadeIn.uim");
			motionFadeOut = new UIMotion(exitConfirmBlackPanel, "/Application/assets/transitions/overlay_fadeOut.uim");
			
			// Both promo buttons start hidden and at most one is re-shown below; this must come
			// after InitializeWidget, whose layout made them visible.
			tikiHutBtn.Visible = false;
			buyJewelsBtn.Visible = false;
			// The stored config is only assigned in this branch, so promoConfig stays null
			// otherwise.
			if (promoConfig != null)
			{
				this.promoConfig = promoConfig;
				
				// Frees the generic promo image loaded by InitializeWidget before replacing it
				// with the configured one.
				if (promoImg.Image != null)
					promoImg.Image.Dispose();
				promoImg.Image = new ImageAsset(promoConfig.LocalPauseGameImgPath);
				
				// JewelStore shows the jewel button; the three TikiHut targets show the hut
				// button; any other target leaves both hidden.
				switch (promoConfig.Target){
				case PromoTarget.JewelStore:
					buyJewelsBtn.Visible = true;
					break;
				case PromoTarget.TikiHut_Masks:
				case PromoTarget.TikiHut_Outfits:
				case PromoTarget.TikiHut_Powerups:
					tikiHutBtn.Visible = true;
					break;
				}
			}else{
				tikiHutBtn.Visible = true;
			}
			// Confirmation layer starts hidden and fully transparent so the first fade-in starts
			// from zero.
			exitConfirmBlackPanel.Alpha = 0.0f;
			exitConfirmBlackPanel.Visible = false;
			exitConfirmPanel.Visible = false;
			
			
			// These controllers are local and not kept in fields; their wiring is whatever
			// SimpleButtonController sets up on the button.
			SimpleButtonController quitBtnControl = new SimpleButtonController(quitBtn);
			SimpleButtonController resumeBtnControl = new SimpleButtonController(resumeBtn);
			SimpleButtonController retryBtnControl = new SimpleButtonController(retryBtn);
			
			SimpleButtonController musicOnBtnControl = new SimpleButtonController(musicOnBtn);
			musicOnBtnControl.TouchSound = "/Application/assets/audio/TTBTN3.wav";
			SimpleButtonController musicOffBtnControl = new SimpleButtonController(musicOffBtn);
			musicOffBtnControl.TouchSound = "/Application/assets/audio/TTBTN3.wav";
			SimpleButtonController sfxOnBtnControl = new SimpleButtonController(sfxOnBtn);
			sfxOnBtnControl.TouchSound = "/Application/assets/audio/TTBTN3.wav";
			SimpleButtonController sfxOffBtnControl = new SimpleButtonController(sfxOffBtn);
			sfxOffBtnControl.TouchSound = "/Application/assets/audio/TTBTN3.wav";
			SimpleButtonController buyJewelsBtnControl = new SimpleButtonController(buyJewelsBtn);
			buyJewelsBtnControl.TouchSound = "/Application/assets/audio/TTBTN2.wav";
			SimpleButtonController tikiHutBtnControl = new SimpleButtonController(tikiHutBtn);
			tikiHutBtnControl.TouchSound = "/Application/assets/audio/TTBTN2.wav";
			SimpleButtonController exitConfirmOkBtnControl = new SimpleButtonController(exitConfirmOkBtn);
			SimpleButtonController exitConfirmCancelBtnControl = new SimpleButtonController(exitConfirmCancelBtn);
			// Each pair is given as (on button, off button); the IsOn properties above read and
			// write these controllers.
			musicToggleControl = new TwoStateButtonController(musicOnBtn, musicOffBtn);
			sfxToggleControl = new TwoStateButtonController(sfxOnBtn, sfxOffBtn);
			
			// Switches the labels to a bundled font file after their UIFont objects were created
			// in InitializeWidget.
			distanceTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			bestDistanceTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			pauseExitTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			pauseExitContinueTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			// Animates Panel_1 (holding window), leafPanel and blackOverlayPanel, plus the resume,
			// quit and retry buttons.
			dialogAnim = new DialogAnimationControl(Panel_1, leafPanel, blackOverlayPanel
			, new Sce.PlayStation.HighLevel.UI.Button[]{resumeBtn, quitBtn, retryBtn}
			, true
			);
			
			// Hooked before PlayIn so the outro completion is always caught; this handler is the
			// second half of the two-step hide.
			dialogAnim.OnPlayOutComplete += HandleDialogAnimOnPlayOutComplete;
			
			// Turns clipping off on the outer containers so children placed outside their bounds,
			// such as the popup panel at y -200, are not cut off.
			contentPanel.Clip = false;
			Panel_1.Clip = false;
			// Must pair with removeSound in DisposeSelf; both pass the same path and the same 2.
			addSound();
			dialogAnim.PlayIn();
		}
		/// <summary>
		/// Registers the toggle click sound (TTBTN3) with the SFX channel used by the toggle
		/// controllers.
		/// </summary>
		private void addSound(){
			TikiSoundChannel.SFX.Get().AddSound("/Application/assets/audio/TTBTN3.wav", 2);
		}
		private void removeSound(){
			TikiSoundChannel.SFX.Get().RemoveSound("/Application/assets/audio/TTBTN3.wav", 2);
		}
		/// <summary>
		/// Both values are formatted by StringUtil.CommaSeparate with "m" appended, overwriting the
		/// sample text from UpdateLanguage.
		/// </summary>
		public void SetDistance(uint distance, uint best){
			distanceTxt.Text = StringUtil.CommaSeparate(distance)+"m";
			bestDistanceTxt.Text = StringUtil.CommaSeparate(best)+"m";
		}
		
		/// <summary>
		/// Resets the confirmation layer to hidden and transparent each time the dialog starts
		/// showing.
		/// </summary>
		private void HandleHandleShowing (object sender, EventArgs e)
		{
			exitConfirmBlackPanel.Alpha = 0.0f;
			exitConfirmBlackPanel.Visible = false;
			exitConfirmPanel.Visible = false;
		}
		
		/// <summary>
		/// Buttons only start reacting after the show transition finishes, so taps during it do
		/// nothing.
		/// </summary>
		private void HandleHandleShown (object sender, EventArgs e)
		{
			addBtnListeners();
		}
		
		
		/// <summary>
		/// Gate for the two-step hide: false means the next Hiding event is cancelled and turned
		/// into the outro animation.
		/// </summary>
		private bool readyToFinishHide = false;
		
		/// <summary>
		/// The first Hide call is cancelled here; the outro plays, and its completion handler calls
		/// Hide again with the flag set, so this branch is skipped and the hide completes with
		/// HideEffect.
		/// </summary>
		private void HandleHandleHiding (object sender, DialogEventArgs e)
		{
			if (!readyToFinishHide)
			{
				
				// Must be set before the outro starts, otherwise the base Dialog would close at
				// once and cut the animation off.
				e.CancelHide = true;
				// Slides the exit popup away if it is up; it returns at once when the popup is not
				// showing.
				hideExitConfirmPanel ();
				dialogAnim.PlayOut();
			}
		}
		
		/// <summary>
		/// Runs when the outro finishes; setting the flag before Hide is what lets the second hide
		/// pass HandleHandleHiding.
		/// </summary>
		void HandleDialogAnimOnPlayOutComplete (object sender, EventArgs e)
		{
			readyToFinishHide = true;
			this.Hide();
			
		}
		
		/// <summary>
		/// Detaches every listener once the dialog is fully hidden, so it ignores taps while
		/// closed.
		/// </summary>
		private void HandleHandleHidden (object sender, DialogEventArgs e)
		{
			removeBtnListeners();
		}
		
		/// <summary>
		/// Must pair with removeBtnListeners; each Shown adds one subscription per handler, so a
		/// show without the matching Hidden would make handlers fire twice.
		/// </summary>
		private void addBtnListeners(){
			buyJewelsBtn.ButtonAction += HandleBuyJewelsBtnButtonAction;
			tikiHutBtn.ButtonAction += HandleTikiHutBtnButtonAction;
			resumeBtn.ButtonAction += HandleResumeBtnButtonAction;
			quitBtn.ButtonAction += HandleQuitBtnButtonAction;
			retryBtn.ButtonAction += HandleRetryBtnButtonAction;
			sfxToggleControl.OnStateChanged += HandleSfxToggleControlOnStateChanged;
			musicToggleControl.OnStateChanged += HandleMusicToggleControlOnStateChanged;
			exitConfirmCancelBtn.ButtonAction += HandleExitConfirmCancelBtnButtonAction;
			exitConfirmOkBtn.ButtonAction += HandleExitConfirmOkBtnButtonAction;
		}
		
		/// <summary>
		/// Also called from DisposeSelf after a possible Hidden; removing a delegate that is not
		/// subscribed is a no-op in C#, so the double call is harmless.
		/// </summary>
		private void removeBtnListeners(){
			buyJewelsBtn.ButtonAction -= HandleBuyJewelsBtnButtonAction;
			tikiHutBtn.ButtonAction -= HandleTikiHutBtnButtonAction;
			resumeBtn.ButtonAction -= HandleResumeBtnButtonAction;
			quitBtn.ButtonAction -= HandleQuitBtnButtonAction;
			retryBtn.ButtonAction -= HandleRetryBtnButtonAction;
			sfxToggleControl.OnStateChanged -= HandleSfxToggleControlOnStateChanged;
			musicToggleControl.OnStateChanged -= HandleMusicToggleControlOnStateChanged;
			exitConfirmCancelBtn.ButtonAction -= HandleExitConfirmCancelBtnButtonAction;
			exitConfirmOkBtn.ButtonAction -= HandleExitConfirmOkBtnButtonAction;
		}

		#region EXIT CONFIRM
		/// <summary>
		/// Runs whichever action the last showExitConfirmPanel call stored: quit or promo follow.
		/// </summary>
		private void HandleExitConfirmOkBtnButtonAction (object sender, TouchEventArgs e)
		{
			// Null only before any confirmation has been requested.
			if (exitConfirmOkAction == null)
				return;
			exitConfirmOkAction();
		}

		/// <summary>
		/// Only slides the popup away; the stored OK action is kept until the next
		/// showExitConfirmPanel replaces it.
		/// </summary>
		private void HandleExitConfirmCancelBtnButtonAction (object sender, TouchEventArgs e)
		{
			hideExitConfirmPanel ();
		}
		#endregion

		#region BUTTON ACTIONS
		/// <summary>
		/// The dialog does not change music itself; the owner reads MusicEnabledChecked in response
		/// to this event.
		/// </summary>
		private void HandleMusicToggleControlOnStateChanged (object sender, EventArgs e)
		{
			EventUtil.NotifyEvent(OnMusicToggled, this);
		}

		private void HandleSfxToggleControlOnStateChanged (object sender, EventArgs e)
		{
			EventUtil.NotifyEvent(OnSFXToggled, this);
		}

		/// <summary>
		/// Following a promo leaves the game, so it is routed through the same confirmation popup
		/// as quitting.
		/// </summary>
		private void HandleTikiHutBtnButtonAction (object sender, TouchEventArgs e)
		{
			this.showExitConfirmPanel(()=>{
				EventUtil.NotifyEvent(OnPromoFollowed, this);
			});
		}
		
		private void HandleBuyJewelsBtnButtonAction (object sender, TouchEventArgs e)
		{
			this.showExitConfirmPanel(()=>{
				EventUtil.NotifyEvent(OnPromoFollowed, this);
			});
		}
		
		/// <summary>
		/// Retry fires at once without confirmation, unlike quit.
		/// </summary>
		private void HandleRetryBtnButtonAction (object sender, TouchEventArgs e)
		{
			EventUtil.NotifyEvent(OnRetry, this);
		}
		
		/// <summary>
		/// The OnQuit event fires only when the player presses OK in the confirmation popup.
		/// </summary>
		private void HandleQuitBtnButtonAction (object sender, TouchEventArgs e)
		{
			this.showExitConfirmPanel(()=>{
				EventUtil.NotifyEvent(OnQuit, this);
			});
			
		}
		
		
		/// <summary>
		/// Only raises OnResume; closing the dialog is left to the subscriber.
		/// </summary>
		private void HandleResumeBtnButtonAction (object sender, TouchEventArgs e)
		{	EventUtil.NotifyEvent(OnResume, this);
		}
		#endregion
		
		/// <summary>
		/// Callback for the OK button, replaced on each showExitConfirmPanel call.
		/// </summary>
		private Action exitConfirmOkAction;
		private Effect currentExitConfirmPanelEffect;
		/// <summary>
		/// Guards hideExitConfirmPanel so the slide-out and fade-out run only once per showing.
		/// </summary>
		private bool exitConfirmShowing = false;
		/// <summary>
		/// Created in the constructor; used only on the exitConfirmBlackPanel dim layer.
		/// </summary>
		private UIMotion motionFadeIn;
		private UIMotion motionFadeOut;
		private const float EXIT_CONFIRM_FADE_TIME = 0.5f;

		/// <summary>
		/// Stores the OK action, makes both confirmation layers visible, then slides panel in from
		/// above with an elastic bounce over 800 while the black layer fades in.
		/// </summary>
		private void showExitConfirmPanel(Action onConfirmOk){
			this.exitConfirmOkAction = onConfirmOk;
			exitConfirmBlackPanel.Visible = true;
			exitConfirmPanel.Visible = true;
			exitConfirmShowing = true;
			// Each call creates a new effect; the previous one is not stopped here.
			currentExitConfirmPanelEffect = new SlideInEffect(panel, 800, FourWayDirection.Down, SlideInEffectInterpolator.Elastic);
			currentExitConfirmPanelEffect.Start();
			
			motionFadeIn.Start();
		}
		
		/// <summary>
		/// Slides the container out upward, fades the dim layer out, and hides both layers only
		/// when the slide reports it has stopped.
		/// </summary>
		private void hideExitConfirmPanel(){
			// Lets HandleHandleHiding and the Cancel button both call this without starting a
			// second slide-out.
			if (!exitConfirmShowing)
				return;
			// Slides exitConfirmPanel (the container) rather than panel, which the slide-in
			// animated; only this effect gets the stopped handler.
			currentExitConfirmPanelEffect = new SlideOutEffect(exitConfirmPanel, 800, FourWayDirection.Up, SlideOutEffectInterpolator.Accelerate);
			currentExitConfirmPanelEffect.EffectStopped += HandleCurrentExitConfirmPanelEffectStopped;
			currentExitConfirmPanelEffect.Start();
			
			motionFadeOut.Start();
			// Cleared straight away, before the animation ends, so a new showExitConfirmPanel can
			// run while the slide-out is still playing.
			exitConfirmShowing = false;
		}

		/// <summary>
		/// Hides the layers only after the slide-out finishes, so the panel stays visible while it
		/// animates away.
		/// </summary>
		private void HandleCurrentExitConfirmPanelEffectStopped (object sender, EventArgs e)
		{
			exitConfirmBlackPanel.Visible = false;
			exitConfirmPanel.Visible = false;
		}
		
		/// <summary>
		/// Releases the shared sound registration and listeners before the base class disposes the
		/// widget tree.
		/// </summary>
		protected override void DisposeSelf()
		{
			removeSound();
			removeBtnListeners();
			// Clearing the events drops every subscriber reference so owners are not kept alive by
			// the disposed dialog.
			OnQuit = null;
			OnRetry = null;
			OnPromoFollowed = null;
			OnMusicToggled = null;
			OnSFXToggled = null;
			OnResume = null;
			base.DisposeSelf();
		}
	}
}
