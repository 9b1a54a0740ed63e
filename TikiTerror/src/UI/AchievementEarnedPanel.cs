/*
 * Shows one achievement notice at a time, as an overlay panel. ShowAchievement clears IsReady and
 * puts the achievement's Description in the label. playIn then slides the background and the
 * content panel in, waits, and calls playOut, which fades the whole panel. When the fade stops,
 * complete() moves both parts off to the left, restores alpha, hides the panel and sets IsReady
 * again. The constructor ends with complete(), so a new panel starts hidden and ready.
 * AchievementNoticeController checks IsReady before each ShowAchievement call.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using TikiTerror.Achievement;
using TikiTerror.Audio;
using elsavex.HighLevel.UI.Control;
using Sce.PlayStation.Core.Input;
using TikiTerror.Core;

namespace TikiTerror.UI
{
	public class AchievementEarnedPanel : Panel
	{
		private ImageBox bgImg;
		private Panel contentPanel;
		private Label labelTxt;
		private ImageBox ImageBox_1;
		/// <summary>
		/// False from ShowAchievement until the fade-out ends; only complete() sets it to true.
		/// </summary>
		public bool IsReady { get; private set; }
		/// <summary>
		/// Written by SetWidgetLayout and read back by the effect methods.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		public AchievementEarnedPanel()
		{
			// now initialize view from designer
			InitializeWidget();

			// set custom font
			labelTxt.Font.FileName = "/Application/assets/font/walibi-holland.ttf";

			// Turned off so the panel, sitting over the current view's widgets, does not respond
			// to touches itself.
			TouchResponse = false;

			// This undoes the Clip = true set in InitializeWidget, so the label and the check
			// image are not cut off at contentPanel's bounds.
			contentPanel.Clip = false;

			// Registers the sound that playIn plays; DisposeSelf removes the same path with the
			// same count.
			addSound();

			// put this panel in ready state because when it's first created, we are ready
			complete();
		}

		/// <summary>
		/// Horizontal falls to the default branch of SetWidgetLayout, the 960x544 layout.
		/// </summary>
		private void InitializeWidget()
		{
				InitializeWidget(LayoutOrientation.Horizontal);
		}

		/// <summary>
		/// Builds the widget tree: bgImg and contentPanel go under this panel, and the label and
		/// check image go under contentPanel. All children are created before SetWidgetLayout
		/// positions them.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			this.bgImg = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			this.bgImg.Name = "bgImg";
			this.contentPanel = new global::Sce.PlayStation.HighLevel.UI.Panel();
			this.contentPanel.Name = "contentPanel";
			this.labelTxt = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.labelTxt.Name = "labelTxt";
			this.ImageBox_1 = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			this.ImageBox_1.Name = "ImageBox_1";

			// An alpha of 0 makes the panel's own background transparent, so only bgImg's image
			// shows.
			this.BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.600f, 0.600f, 0.600f, 0.000f);
			this.Clip = true;
			base.AddChildLast(this.bgImg);
			base.AddChildLast(this.contentPanel);
			this.bgImg.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Achievement/AchievementBg.png");
			this.contentPanel.BackgroundColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.600f, 0.600f, 0.600f, 0.000f);
			this.contentPanel.Clip = true;
			this.contentPanel.AddChildLast(this.labelTxt);
			this.contentPanel.AddChildLast(this.ImageBox_1);
			this.labelTxt.TextColor = new Sce.PlayStation.HighLevel.UI.UIColor(0.216f, 0.094f, 0.000f, 1.000f);
			// The constructor later changes this font's FileName to the custom font, so only the
			// size and style set here remain.
			this.labelTxt.Font = new Sce.PlayStation.HighLevel.UI.UIFont(FontAlias.System, 20, FontStyle.Regular);
			this.labelTxt.TextTrimming = Sce.PlayStation.HighLevel.UI.TextTrimming.None;
			this.labelTxt.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.AtCode;
			this.ImageBox_1.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Achievement/AchievementCheck.png");

			SetWidgetLayout(orientation);
			
			// now set localized text and assets
			UpdateLanguage();
		}

		/// <summary>
		/// Vertical uses the 544x960 sizes. Every other value, including Horizontal, uses the
		/// 960x544 branch. The orientation chosen is stored for the effect methods.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch(orientation)
			{
			case LayoutOrientation.Vertical:
				this.SetSize(544f, 960f);
				this.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.bgImg.SetPosition(0f, 0f);
				this.bgImg.SetSize(200f, 200f);
				this.bgImg.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.bgImg.Visible = true;
				this.contentPanel.SetPosition(0f, 0f);
				this.contentPanel.SetSize(100f, 100f);
				this.contentPanel.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.contentPanel.Visible = true;
				this.labelTxt.SetPosition(67f, 16f);
				this.labelTxt.SetSize(214f, 36f);
				this.labelTxt.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.labelTxt.Visible = true;
				this.ImageBox_1.SetPosition(33f, 46f);
				this.ImageBox_1.SetSize(200f, 200f);
				this.ImageBox_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.ImageBox_1.Visible = true;
				break;
			default:
				this.SetSize(960f, 544f);
				this.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				this.bgImg.SetPosition(0f, 0f);
				this.bgImg.SetSize(497f, 127f);
				// In this layout the children keep fixed top and left edges and a fixed size
				// relative to their parent.
				this.bgImg.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Left | global::Sce.PlayStation.HighLevel.UI.Anchors.Width;
				this.bgImg.Visible = true;
				this.contentPanel.SetPosition(0f, 0f);
				this.contentPanel.SetSize(662f, 196f);
				this.contentPanel.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Left | global::Sce.PlayStation.HighLevel.UI.Anchors.Width;
				this.contentPanel.Visible = true;
				this.labelTxt.SetPosition(55f, 6f);
				this.labelTxt.SetSize(552f, 36f);
				this.labelTxt.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Left | global::Sce.PlayStation.HighLevel.UI.Anchors.Width;
				this.labelTxt.Visible = true;
				this.ImageBox_1.SetPosition(12f, 7f);
				this.ImageBox_1.SetSize(47f, 66f);
				this.ImageBox_1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Left | global::Sce.PlayStation.HighLevel.UI.Anchors.Width;
				this.ImageBox_1.Visible = true;
				break;
			}
			_currentLayoutOrientation = orientation;
		}

		/// <summary>
		/// Updates a language.
		/// </summary>
		public void UpdateLanguage()
		{
			// update all localized assets
			labelTxt.Text = "Collect 2000 jewels in a single run";
		}

		public void InitializeDefaultEffect()
		{
			LayoutOrientation orientation = _currentLayoutOrientation;
			switch (orientation)
			{
			default:
				break;
			}
		}

		public void StartDefaultEffect()
		{
			LayoutOrientation orientation = _currentLayoutOrientation;
			switch (orientation)
			{
			default:
				break;
			}
		}

		private void addSound() {
			TikiSoundChannelExtensions.Get(TikiSoundChannel.SFX).AddSound("/Application/assets/audio/TTACHV.wav", 1);
		}

		private void removeSound() {
			TikiSoundChannelExtensions.Get(TikiSoundChannel.SFX).RemoveSound("/Application/assets/audio/TTACHV.wav", 1);
		}

		/// <summary>
		/// Shows the achievement, and use it's info.
		/// </summary>
		/// <param name="achievement">Achievement.</param>
		public void ShowAchievement( AchievementVO achievement ) {
			// The explicit check below returns without changing anything when the panel is busy,
			// so a running animation and its text are left untouched.
			Common.Assert( IsReady, "Something went wrong. Achievement panel is not ready to show achievement" );

			if (IsReady == false) {
				return;
			}
			
			// grab control
			IsReady = false;
			
			// complete() hid the panel, so it must be made visible before the slide-in.
			this.Visible = true;

			// update info
			labelTxt.Text = achievement.Description;
			
			// play the ui
			playIn();
		}

		/// <summary>
		/// Plays achievement in animation.
		/// </summary>
		private void playIn() {
			// complete() left bgImg at X = -Width; this moves it to X 0 at its current Y over a
			// duration of 500 with ease-out.
			Effect moveBackgroundForward = new MoveEffect(bgImg, 500f, 0f, bgImg.Y, MoveEffectInterpolator.EaseOutQuad);
			moveBackgroundForward.Start();

			// start a sequence
			EffectSequence controlSequence = new EffectSequence ();

			// adds delay
			controlSequence.Add (new DelayedExecutor (250, delegate {

			}));

			// Starts after the 250 delay, so the content trails the background in.
			controlSequence.Add(new MoveEffect( contentPanel, 500, 0f, contentPanel.Y, MoveEffectInterpolator.EaseOutQuad ));

			// Once the content has arrived, the panel stays shown for
			// ACHIEVEMENT_PANEL_SHOW_MILLISECONDS and then playOut runs.
			controlSequence.Add (new DelayedExecutor (GameConstants.ACHIEVEMENT_PANEL_SHOW_MILLISECONDS, delegate {
				playOut();
			}));

			// echo start
			controlSequence.Start ();

			// The sound starts right away, alongside the slide, and does not wait for the
			// sequence.
			TikiSoundChannelExtensions.Get( TikiSoundChannel.SFX ).PlaySound ("/Application/assets/audio/TTACHV.wav");
		}

		/// <summary>
		/// Plays the achievement out animation.
		/// </summary>
		private void playOut() {
			// Fades the whole panel, children included. The stop handler calls complete(), which
			// resets alpha and hides the panel.
			Effect fadeOut = new FadeOutEffect (this, 500, FadeOutEffectInterpolator.Linear);
			fadeOut.EffectStopped += delegate {
				complete();
			};
			fadeOut.Start();
		}

		/// <summary>
		/// Notices attached that we are done with animation. and ready to show another one
		/// </summary>
		private void complete() {
			// In the horizontal layout bgImg is 497 wide, so X becomes -497, fully left of the
			// panel's edge. contentPanel goes to -662 the same way. playIn moves both back to 0.
			bgImg.X = -bgImg.Width;
			contentPanel.X = -contentPanel.Width;
			// Alpha is restored because the fade left the panel transparent. The panel stays
			// hidden until the next ShowAchievement call.
			Alpha = 1f;
			this.Visible = false;
			// This is set last, so the controller's next Updated tick can only dequeue once the
			// panel is fully reset.
			IsReady = true;
	
		}

		/// <summary>
		/// Unregisters the sound that the constructor added.
		/// </summary>
		protected override void DisposeSelf ()
		{
			removeSound();

			base.DisposeSelf ();
		}
	}
}
