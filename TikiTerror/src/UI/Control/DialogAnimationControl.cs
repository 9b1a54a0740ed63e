/*
 * Animates a dialog in and out using an overlay panel, a leaf animation player, a sliding content
 * panel and a staggered entrance for the buttons. PlayIn resets the buttons and hides the content,
 * then after three frames doPlayIn starts the pre-fade motion, the content slide, the leaf
 * animation and a sequence that shows one button every 100 ms. The overlay becomes visible and
 * fades in only once the pre-fade motion stops. PlayOut waits three frames, then slides the
 * content out and fades the overlay. OnPlayOutComplete is raised when the slide-out ends, and the
 * overlay is hidden when its fade-out stops.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using elsavex.Util;
using elsavex.HighLevel.UI.Control;

namespace TikiTerror.UI.Control
{
	public class DialogAnimationControl
	{
		/// <summary>
		/// Gap in milliseconds between one button's entrance and the next.
		/// </summary>
		private const float BtnAnimationDelay = 100;

		private UIMotion preMotion;
		private UIMotion motionFadeIn;
		private UIMotion motionFadeOut;
		private Button[] buttons;

		/// <summary>
		/// Index of the next button ShowButton will reveal; reset to zero at each play-in.
		/// </summary>
		private int btnCount;
		private Effect slideInContent;
		private Effect slideOutContent;

		private UIAnimationPlayer uiaPlayer;

		public event EventHandler OnPlayOutComplete;
		private Panel blackOverlay;

		public DialogAnimationControl(Panel contentPanel, Panel leafPanel, Panel overlayPanel, Button[] btns, bool small)
		{
			preMotion = new UIMotion(overlayPanel, "/Application/assets/transitions/overlay_preFadeIn.uim");
			motionFadeIn = new UIMotion(overlayPanel, "/Application/assets/transitions/overlay_fadeIn.uim");
			motionFadeOut = new UIMotion(overlayPanel, "/Application/assets/transitions/overlay_fadeOut.uim");
			// The handler reads blackOverlay when it runs, so assigning the field a few lines
			// below is enough.
			motionFadeOut.EffectStopped += delegate
			{
				blackOverlay.Visible = false;
			};
			overlayPanel.Visible = false;
			overlayPanel.Alpha = 0f;

			blackOverlay = overlayPanel;
			buttons = btns;
			// Buttons start transparent and at a tenth of their scale so ShowButton can zoom and
			// fade them up to full size.
			foreach(Button b in buttons)
			{
				b.Alpha = 0f;
				var m = b.Transform3D;
				var partial = Matrix4.Scale(new Vector3(0.1f, 0.1f, 0.1f));
				Matrix4 result;
				m.Multiply(ref partial, out result);
				b.Transform3D = result;
			}

			if(small)
				uiaPlayer = new UIAnimationPlayer("/Application/assets/transitions/leafIn_small.uia");
			else
				uiaPlayer = new UIAnimationPlayer("/Application/assets/transitions/leafIn.uia");

			uiaPlayer.BackgroundColor = new UIColor(0, 0, 0, 0);
			// The leaf animation plays once per Play call instead of looping.
			uiaPlayer.Repeating = false;
			leafPanel.AddChildLast(uiaPlayer);

			slideInContent = new SlideInEffect(contentPanel, 900, FourWayDirection.Down, SlideInEffectInterpolator.EaseOutQuad);
			slideOutContent = new SlideOutEffect(contentPanel, 800, FourWayDirection.Down, SlideOutEffectInterpolator.Custom) { CustomInterpolator = new AnimationInterpolator(AnimationUtility.EaseInQuadInterpolator) };
		}

        public void PlayIn()
        {
            // Resets the buttons here as well as in the constructor, so replaying the dialog
            // starts them shrunk and invisible again.
            foreach (Button b in buttons)
            {
                b.Alpha = 0f;
                var m = b.Transform3D;
                var partial = Matrix4.Scale(new Vector3(0.1f, 0.1f, 0.1f));
                Matrix4 result;
                m.Multiply(ref partial, out result);
                b.Transform3D = result;
            }

            slideInContent.Widget.Visible = false;
            // Content stays hidden over the three-frame delay and is shown again in doPlayIn just
            // as the animations start.
            new DelayFramesExecutor(3, doPlayIn).Start();
        }

        private void doPlayIn()
        {
            slideInContent.Widget.Visible = true;
            preMotion.Stop();
            // The handler removes itself after its first call, so each play-in adds one
            // subscription that runs once.
            preMotion.EffectStopped += HandlePreMotionEffectStopped;
            preMotion.Start();

            slideInContent.Stop();
            slideInContent.Start();

            uiaPlayer.Play();

            // One delayed executor per button keeps btnCount within the array. With three buttons
            // the sequence reveals them about 100, 200 and 300 ms in.
            btnCount = 0;
            var btnSequence = new EffectSequence();
            foreach (Button b in buttons)
            {
                btnSequence.Add(new DelayedExecutor(BtnAnimationDelay, ShowButton));
            }
            btnSequence.Start();
        }

        void HandlePreMotionEffectStopped(object sender, EventArgs e)
        {
            blackOverlay.Visible = true;
            motionFadeIn.Stop();
            motionFadeIn.Start();

            preMotion.EffectStopped -= HandlePreMotionEffectStopped;
        }

        private void ShowButton()
        {
            // Zoom to scale 1 with a bounce over 1000 and fade in over 500 start together on the
            // same button.
            Button targetBtn = buttons[btnCount++];
            Effect e;
            e = new ZoomEffect(targetBtn, 1000, 1, ZoomEffectInterpolator.Custom) { CustomInterpolator = new AnimationInterpolator(AnimationUtility.BounceInterpolator) };
            e.Start();
            e = new FadeInEffect(targetBtn, 500, FadeInEffectInterpolator.Linear);
            e.Start();
        }

		public void PlayOut()
		{
            new DelayFramesExecutor(3, doPlayOut).Start();
		}

        private void doPlayOut()
        {
            slideOutContent.Stop();
            slideOutContent.EffectStopped += HandlePlayOutContentEffectStopped;
            slideOutContent.Start();
            motionFadeOut.Start();
        }

        void HandlePlayOutContentEffectStopped(object sender, EventArgs e)
        {
            // Unsubscribing first means repeated PlayOut calls raise OnPlayOutComplete once per
            // slide-out instead of stacking handlers.
            slideOutContent.EffectStopped -= HandlePlayOutContentEffectStopped;
            EventUtil.NotifyEvent(OnPlayOutComplete, this);
        }
	}
}
