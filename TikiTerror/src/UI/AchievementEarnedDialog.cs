/*
 * Shows a full-screen overlay that announces an earned achievement: a translucent black backdrop
 * holding an inner panel with a background image and a caption made from the achievement's name
 * and description. The constructor builds the widget tree, shrinks the inner panel to a tenth of
 * its size and hides it, and registers the achievement sound. A caller sets the caption with
 * SetAchievement, then ShowAchievement zooms the panel to full size, plays the sound and starts a
 * timer that calls HideAchievement. HideAchievement zooms the panel back down and runs the stored
 * callback once. The dialog itself closes only while AllowHide is true, and DisposeSelf undoes the
 * sound and event registrations.
 */
namespace TikiTerror.UI
{
	
	using Sce.PlayStation.Core;
	using Sce.PlayStation.Core.Imaging;
	using Sce.PlayStation.HighLevel.UI;
	using System;
	using TikiTerror.Achievement;
	using TikiTerror.Audio;
	using TikiTerror.Core;
	using TikiTerror.UI;
	using TikiTerror.UI.Control;
	
	public class AchievementEarnedDialog : Dialog
	{
		private Panel contentPanel;
		private Panel Panel_1;
		private ImageBox achievmentGainedImg;
		private Label jewelsTxt;
		private Button buyJewelsBtn;
		private Label labelTxt;
		private LayoutOrientation _currentLayoutOrientation;
		/// <summary>
		/// HandleHiding cancels every hide request while this is false, which is its default, so
		/// Hide() has no effect until a caller sets it to true.
		/// </summary>
		public bool AllowHide;

		private void InitializeWidget()
		{
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Nests the widgets as dialog &gt; contentPanel &gt; Panel_1 &gt; image, jewel label,
		/// button and caption, then styles them. SetWidgetLayout and UpdateLanguage run last
		/// because both reach into the children created above.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			// Instantiate all widgets
			this.contentPanel = new Panel();
			this.contentPanel.Name = "contentPanel";
			this.Panel_1 = new Panel();
			this.Panel_1.Name = "Panel_1";
			this.achievmentGainedImg = new ImageBox();
			this.achievmentGainedImg.Name = "achievmentGainedImg";
			this.jewelsTxt = new Label();
			this.jewelsTxt.Name = "jewelsTxt";
			this.buyJewelsBtn = new Button();
			this.buyJewelsBtn.Name = "buyJewelsBtn";
			this.labelTxt = new Label();
			this.labelTxt.Name = "labelTxt";
			
			// Construct the hierarchy
			this.BackgroundFilterColor = new UIColor(0f, 0f, 0f, 0f);
			this.AddChildLast(this.contentPanel);
			this.ShowEffect = new FadeInEffect();
			this.HideEffect = new TiltDropEffect();
			this.contentPanel.BackgroundColor = new UIColor(0f, 0f, 0f, 0.8f);
			this.contentPanel.Clip = true;
			this.contentPanel.AddChildLast(this.Panel_1);
			this.Panel_1.BackgroundColor = new UIColor(0f, 0f, 0f, 0f);
			this.Panel_1.Clip = true;
			this.Panel_1.AddChildLast(this.achievmentGainedImg);
			this.Panel_1.AddChildLast(this.jewelsTxt);
			this.Panel_1.AddChildLast(this.buyJewelsBtn);
			this.Panel_1.AddChildLast(this.labelTxt);
			// Set property
			this.achievmentGainedImg.Image = new ImageAsset("/Application/assets/UI/Achievement/achievement_gainedBg.png");
			this.achievmentGainedImg.ImageScaleType = ImageScaleType.Center;
			this.jewelsTxt.TextColor = new UIColor(0.7411764705882353f, 1f, 0f, 1f);
			this.jewelsTxt.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			this.jewelsTxt.LineBreak = LineBreak.Character;
			this.jewelsTxt.HorizontalAlignment = HorizontalAlignment.Right;
			this.buyJewelsBtn.TextColor = new UIColor(0f, 0f, 0f, 1f);
			this.buyJewelsBtn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			this.buyJewelsBtn.Style = ButtonStyle.Custom;
			this.buyJewelsBtn.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Shared/displayjewelsBtn.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Shared/displayjewelsBtn.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			this.labelTxt.TextColor = new UIColor(0.2156862745098039f, 0.09411764705882353f, 0f, 1f);
			this.labelTxt.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			this.labelTxt.LineBreak = LineBreak.Word;
			this.labelTxt.HorizontalAlignment = HorizontalAlignment.Center;
			
			// Set layout orientation
			this.SetWidgetLayout(orientation);
			
			// Update language
			this.UpdateLanguage();
		}
		
		/// <summary>
		/// Sets sizes, positions, anchors and visibility for the given orientation and records it
		/// for later switches. The vertical case uses a 544x960 dialog. The default case uses
		/// 1280x800, with both panels filling it.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation) {
				case LayoutOrientation.Vertical:
					this.SetPosition(0f, 0f);
					this.SetSize(544f, 960f);
					this.Anchors = Anchors.None;
					this.contentPanel.SetPosition(139f, 153f);
					this.contentPanel.SetSize(100f, 100f);
					this.contentPanel.Anchors = Anchors.None;
					this.contentPanel.Visible = true;
					this.Panel_1.SetPosition(418f, 217f);
					this.Panel_1.SetSize(100f, 100f);
					this.Panel_1.Anchors = Anchors.None;
					this.Panel_1.Visible = true;
					this.achievmentGainedImg.SetPosition(362f, 186f);
					this.achievmentGainedImg.SetSize(200f, 200f);
					this.achievmentGainedImg.Anchors = Anchors.None;
					this.achievmentGainedImg.Visible = true;
					this.jewelsTxt.SetPosition(681f, 30f);
					this.jewelsTxt.SetSize(214f, 36f);
					this.jewelsTxt.Anchors = Anchors.None;
					this.jewelsTxt.Visible = true;
					this.buyJewelsBtn.SetPosition(697f, 19f);
					this.buyJewelsBtn.SetSize(214f, 56f);
					this.buyJewelsBtn.Anchors = Anchors.None;
					this.buyJewelsBtn.Visible = true;
					this.labelTxt.SetPosition(366f, 343f);
					this.labelTxt.SetSize(214f, 36f);
					this.labelTxt.Anchors = Anchors.None;
					this.labelTxt.Visible = true;
					break;
				default:
					this.SetPosition(0f, 0f);
					this.SetSize(1280f, 800f);
					this.Anchors = Anchors.None;
					this.contentPanel.SetPosition(0f, 0f);
					this.contentPanel.SetSize(1280f, 800f);
					this.contentPanel.Anchors = Anchors.Left | Anchors.Top | Anchors.Right | Anchors.Bottom;
					this.contentPanel.Visible = true;
					this.Panel_1.SetPosition(0f, 0f);
					this.Panel_1.SetSize(1280f, 800f);
					this.Panel_1.Anchors = Anchors.Height | Anchors.Width;
					this.Panel_1.Visible = true;
					this.achievmentGainedImg.SetPosition(365f, 155f);
					this.achievmentGainedImg.SetSize(547f, 483f);
					this.achievmentGainedImg.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
					this.achievmentGainedImg.Visible = true;
					this.jewelsTxt.SetPosition(536f, 0f);
					this.jewelsTxt.SetSize(99f, 36f);
					this.jewelsTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
					// In the default layout the jewel count and buy button stay hidden, so only
					// the background image and caption are seen.
					this.jewelsTxt.Visible = false;
					this.buyJewelsBtn.SetPosition(522f, -30f);
					this.buyJewelsBtn.SetSize(167f, 85f);
					this.buyJewelsBtn.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
					this.buyJewelsBtn.Visible = false;
					this.labelTxt.SetPosition(440f, 420f);
					this.labelTxt.SetSize(397f, 86f);
					this.labelTxt.Anchors = Anchors.Top | Anchors.Height | Anchors.Width;
					this.labelTxt.Visible = true;
					break;
			}
			this._currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Fills in placeholder text only; SetAchievement later replaces the caption.
		/// </summary>
		public void UpdateLanguage()
		{
			this.jewelsTxt.Text = "0";
			this.labelTxt.Text = "{name, description}";
		}
		
		private void onShowing (object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation) {
				case LayoutOrientation.Vertical:
					break;
				default:
					break;
			}
		}
		
		private void onShown (object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation) {
				case LayoutOrientation.Vertical:
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// No effects are passed to the base. InitializeWidget must run first, because every
		/// following line uses widgets it creates.
		/// </summary>
		public AchievementEarnedDialog() : base(null, null)
		{
			// Widget Initialization
			this.InitializeWidget();
			SimpleButtonController btnController = new SimpleButtonController(buyJewelsBtn);
			// Changes the font file on the UIFont object that InitializeWidget assigned to the
			// caption.
			labelTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			// Touch is handled by the dialog itself rather than by the backdrop panel.
			contentPanel.TouchResponse = false;
			TouchResponse = true;
			// With a middle-centre pivot, the 0.1 scale shrinks Panel_1 toward its centre. That
			// scale matches the end value of the zoom in HideAchievement, so each show starts from
			// the same state a hide leaves behind.
			Panel_1.PivotType = PivotType.MiddleCenter;
			Panel_1.Transform3D = Panel_1.Transform3D * Matrix4.Scale (Vector3.One * 0.1f);
			Panel_1.Visible = false;
			// Replaces the effects set in InitializeWidget, discarding the TiltDropEffect.
			this.ShowEffect = new FadeInEffect();
			this.HideEffect = null;
			Shown += HandleShown;
			Hiding += HandleHiding;
			// Must be paired with removeSound in DisposeSelf, using the same path and the same
			// second argument.
			addSound();
			
			
		}


		private void addSound()
		{
			TikiSoundChannel.SFX.Get().AddSound("/Application/assets/audio/TTACHV.wav", 1);
		}
		
		private void removeSound()
		{
			TikiSoundChannel.SFX.Get().RemoveSound("/Application/assets/audio/TTACHV.wav", 1);
		}

		private void addBtnListeners()
		{
			this.buyJewelsBtn.ButtonAction += HandleBuyJewelsBtnButtonAction;
			TouchEventReceived += HandleContentPanelTouchEventReceived;
		}
		
		private void removeBtnListeners()
		{
			this.buyJewelsBtn.ButtonAction -= HandleBuyJewelsBtnButtonAction;
			TouchEventReceived -= HandleContentPanelTouchEventReceived;
		}

		private Action onComplete;
		private DelayedExecutor autoCloseDelay;

		/// <summary>
		/// Cancelling first means repeated ShowAchievement calls leave only one pending timer, so
		/// HideAchievement is not triggered twice.
		/// </summary>
		private void startAutoCloseDelay(){
			cancelAutoCloseDelay();

			autoCloseDelay = new DelayedExecutor(GameConstants.ACHIEVEMENT_DIALOG_SHOW_MILLISECONDS, HideAchievement);
			autoCloseDelay.Start();
		}

		/// <summary>
		/// Does nothing when no timer exists. Clearing the field lets later calls see that none is
		/// pending.
		/// </summary>
		private void cancelAutoCloseDelay()
		{
			if(autoCloseDelay == null){
				return;
			}
			autoCloseDelay.Stop();
			autoCloseDelay = null;
		}

		/// <summary>
		/// For example, a name "Rookie" and a description "Win a round" produce "Rookie, Win a
		/// round". A null achievement throws.
		/// </summary>
		public void SetAchievement(AchievementVO achievement)
		{
			labelTxt.Text = achievement.Name + ", " + achievement.Description;
		}

		private void HandleShown (object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Replaces any earlier callback that has not yet run. The panel zooms over 500 ms from its
		/// current scale to 1, decelerating, and the auto-close timer starts after the sound
		/// begins.
		/// </summary>
		public void ShowAchievement(Action onComplete)
		{
			this.onComplete = onComplete;

			Panel_1.Visible = true;
			Effect effect = new ZoomEffect(Panel_1, 500, 1f, ZoomEffectInterpolator.Decelerate);
			effect.Start();
			TikiSoundChannel.SFX.Get().PlaySound("/Application/assets/audio/TTACHV.wav");

			startAutoCloseDelay();
		}

		/// <summary>
		/// Stops the timer so a manual call is not followed by a second automatic one. Only Panel_1
		/// is animated and hidden here; the dialog stays open.
		/// </summary>
		public void HideAchievement()
		{
			cancelAutoCloseDelay();

			Effect effect = new ZoomEffect(Panel_1, 500, 0.1f, ZoomEffectInterpolator.Accelerate);
			// Runs when the 500 ms zoom to 0.1 ends. The callback is cleared after it is invoked,
			// so a later hide without a new ShowAchievement calls nothing.
			effect.EffectStopped += (object sender2, EventArgs e2) => {
				Panel_1.Visible = false;
				if(onComplete != null){
					onComplete.Invoke();
				}
				onComplete = null;
			};
			effect.Start();
		}

		/// <summary>
		/// Vetoes the hide unless AllowHide is set. When the hide goes ahead, the pending timer is
		/// stopped so HideAchievement does not fire on a closed dialog.
		/// </summary>
		private void HandleHiding (object sender, DialogEventArgs e)
		{
			if (!AllowHide) {
				e.CancelHide = true;
			} else {
				cancelAutoCloseDelay();
			}
		}

		private void HandleBuyJewelsBtnButtonAction (object sender, TouchEventArgs e)
		{
		}

		private void HandleContentPanelTouchEventReceived (object sender, TouchEventArgs e)
		{
			this.Hide();

		}

		/// <summary>
		/// Releases the sound, handlers and timer before base disposal, so none of them outlives
		/// the widget.
		/// </summary>
		protected override void DisposeSelf ()
		{
			removeSound();
			removeBtnListeners();
			Shown -= HandleShown;
			Hiding -= HandleHiding;
			cancelAutoCloseDelay();
			base.DisposeSelf ();
		}
	}
}
