/*
 * Base for a screen that pairs a GameEngine2D scene with a UI scene and runs their entry and exit.
 * PlayIn waits for the previous view's OnPlayOutComplete before calling doPlayIn. doPlayIn
 * installs both scenes and raises OnPlayInComplete only once the UI transition and any sprite
 * transition scene have both finished. PlayOut completes at once unless a subclass overrides it.
 * Dispose tears down both scenes, keeping the sprite scene if asked, and then culls unused images.
 */
using System;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using elsavex.Core;
using elsavex.Util;

namespace elsavex.View
{
    public abstract class BaseView : BaseDisposable
    {
        public event EventHandler OnPlayInComplete;
        public event EventHandler OnPlayOutComplete;

        public Sce.PlayStation.HighLevel.GameEngine2D.Scene SpriteScene { get; private set; }
        public Sce.PlayStation.HighLevel.UI.Scene UI { get; private set; }
        public Transition UITransition { get; private set; }


		// when disposed, sprite scene will not be disposed
		protected bool preserveSpriteScene = false;

        public BaseView(Sce.PlayStation.HighLevel.GameEngine2D.Scene scene, Sce.PlayStation.HighLevel.UI.Scene ui, Transition uiTransition = null)
        {
            SpriteScene = scene;
            UI = ui;
            UITransition = uiTransition;
        }

        public virtual void PlayIn(BaseView prevView)
        {
            if (prevView != null)
            {
                // The handler is subscribed before PlayOut because the base PlayOut raises
                // OnPlayOutComplete at once; subscribing afterwards would miss it.
                prevView.OnPlayOutComplete += HandlePrevViewOnPlayOutComplete;
                prevView.PlayOut();
            }
            else
            {
                doPlayIn();
            }
        }

        void HandlePrevViewOnPlayOutComplete(object sender, EventArgs e)
        {
            BaseView prevView = sender as BaseView;
            // Unsubscribing stops this view from playing in again if the old view plays out a
            // second time.
            prevView.OnPlayOutComplete -= HandlePrevViewOnPlayOutComplete;

            doPlayIn();
        }

        protected virtual void doPlayIn()
        {
            if (Director.Instance.CurrentScene != SpriteScene)
            {
                Director.Instance.ReplaceScene(SpriteScene);
            }

            UISystem.SetScene(UI, UITransition);


            // determine when both sprite + ui scenes are finished with transition
            // to notity class that playIn is complete

            if (UITransition != null)
            {
                // The flag is reset on each play-in, and the handler detaches itself after its
                // first call.
                uiSceneTransitionComplete = false;
                UITransition.TransitionStopped += handleUITransitionTransitionStopped;
            }
            else
            {
                uiSceneTransitionComplete = true;
            }

            if (SpriteScene.IsTransitionScene())
            {
                spriteSceneTransitionComplete = false;
                // A transition scene gets a timer set to its Duration in place of a completion
                // event; the handler unschedules itself so it fires once.
                SpriteScene.ScheduleInterval(handleSpriteSceneTransitionComplete, (SpriteScene as TransitionScene).Duration);
            }
            else
            {
                spriteSceneTransitionComplete = true;
            }

            // When neither side has a transition, both flags are already true and OnPlayInComplete
            // fires within this call.
            checkPlayInComplete();
        }

        void handleUITransitionTransitionStopped(object sender, EventArgs e)
        {
            UITransition.TransitionStopped -= handleUITransitionTransitionStopped;

            uiSceneTransitionComplete = true;
            checkPlayInComplete();
        }

        void handleSpriteSceneTransitionComplete(float dt)
        {
            SpriteScene.Unschedule(handleSpriteSceneTransitionComplete);

            // Once the transition ends, the view keeps the destination scene, so later disposal
            // and scene comparisons use it rather than the transition scene.
            SpriteScene = (SpriteScene as TransitionScene).NextScene;
            spriteSceneTransitionComplete = true;

            checkPlayInComplete();
        }

        bool uiSceneTransitionComplete;
        bool spriteSceneTransitionComplete;
        /// <summary>
        /// Both transition handlers call this, so whichever side finishes last triggers completion.
        /// </summary>
        void checkPlayInComplete()
        {
            if (spriteSceneTransitionComplete && uiSceneTransitionComplete)
            {
                scenePlayInComplete();
            }
        }

        protected virtual void scenePlayInComplete()
        {
            OnPlayInComplete.NotifyEvent(this);
        }

        public virtual void PlayOut()
        {
            doOnPlayOutComplete();
        }


        private void doOnPlayOutComplete()
        {
            OnPlayOutComplete.NotifyEvent(this);
        }

        protected override void disposeManaged()
        {
			// The sprite scene reference is cleared whether or not the scene itself is kept.
			if(! preserveSpriteScene)
			{
	            SpriteScene.Cleanup();
				SpriteScene.RemoveAllChildren(false);

				if (SpriteScene is IDisposable)
		        {
		            (SpriteScene as IDisposable).Dispose();
		        }
			}
			SpriteScene = null;

            if (UI is IDisposable)
            {
                (UI as IDisposable).Dispose();
            }

            if (UI.RootWidget != null)
            {
                UI.RootWidget.Dispose();
            }

            UI = null;
            UITransition = null;

            // Clearing the events drops all subscribers, including any disposal delegate added by
            // ViewManager.
            OnPlayOutComplete = null;
            OnPlayInComplete = null;

            base.disposeManaged();
        }

        /// <summary>
        /// Disposes the un managed.
        /// </summary>
        protected override void disposeUnManaged()
        {
            // This runs after disposeManaged has released the scenes and widgets, because Dispose
            // calls the managed hook first.
            ImageAssetTracker.CullUnusedImages();

            base.disposeUnManaged();
        }
    }
}
