/*
 * Animates a small dialog. On play-in, a black overlay fades in while the content panel slides
 * down with an elastic ease. On play-out, the content slides up while the overlay fades out, and
 * OnPlayOutComplete is raised when the slide-out effect stops. Both panels start hidden and the
 * overlay starts transparent, and PlayIn defers the animation by three frames.
 */
using System;
using elsavex.HighLevel.UI.Control;
using Sce.PlayStation.HighLevel.UI;

namespace TikiTerror.UI.Control
{
    public class SmallDialogAnimationControl
    {
        //--------------------------------------
        // EVENTS
        //--------------------------------------
        public event EventHandler OnPlayOutComplete;

        //--------------------------------------
        // PRIVATE & PROTECTED VARIABLES
        //--------------------------------------
        
        private Widget blackOverlayPanel;
        private Widget contentPanel;
        private UIMotion motion;
        private SlideInEffect slideInEffect;
        private SlideOutEffect slideOutEffect;
        
        //--------------------------------------
        // CONSTRUCTOR
        //--------------------------------------

        public SmallDialogAnimationControl(Widget blackOverlayPanel, Widget contentPanel)
        {
            this.blackOverlayPanel = blackOverlayPanel;
            this.contentPanel = contentPanel;
            
            init();
        }
        
        //--------------------------------------
        // INITIALIZATION
        //--------------------------------------
        
        private void init()
        {
            // Starts the overlay transparent so the fade-in motion begins from nothing.
            blackOverlayPanel.Alpha = 0;
            
            motion = new UIMotion(blackOverlayPanel, "/Application/assets/transitions/overlay_fadeIn.uim");
            
            // Slide-in, slide-out and the overlay fade-out in PlayOut all use the same duration of
            // 800.
            slideInEffect = new SlideInEffect(contentPanel, 800, FourWayDirection.Down, SlideInEffectInterpolator.Elastic);

            slideOutEffect = new SlideOutEffect(contentPanel, 800, FourWayDirection.Up, SlideOutEffectInterpolator.EaseOutQuad);
            // Completion is tied to the slide-out only; the overlay fade runs with the same
            // duration but is not awaited.
            slideOutEffect.EffectStopped += (object sender, EventArgs e) => {
                elsavex.Util.EventUtil.NotifyEvent(OnPlayOutComplete, this);
            };

            contentPanel.Visible = false;
            blackOverlayPanel.Visible = false;
        }
        
        //--------------------------------------
        // PLAY CONTROL
        //--------------------------------------
        
        public void PlayIn()
        {
            //delay motions by 3 frames so UI has time to be visible before animating
            DelayFramesExecutor delayedPlay = new DelayFramesExecutor(3, doPlayIn);
            delayedPlay.Start();
        }

        private void doPlayIn()
        {
            // Stops any running effect first, so a repeated PlayIn restarts the animations instead
            // of layering them.
            slideInEffect.Stop();
            motion.Stop();

            contentPanel.Visible = true;
            blackOverlayPanel.Visible = true;

            slideInEffect.Start();
            motion.Start();
        }
        
        public void PlayOut()
        {
            // PlayOut leaves both panels visible; hiding or removing them is up to whoever handles
            // OnPlayOutComplete.
            slideOutEffect.Start();
            
            FadeOutEffect.CreateAndStart(blackOverlayPanel, 800, FadeOutEffectInterpolator.Linear);
        }
    }
}
