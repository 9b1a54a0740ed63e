/*
 * Keeps one current view and switches between views. SetView records the new view, raises
 * OnViewChange, then has the new view play in once the old one has played out. By default it
 * disposes the old view when its play-out completes. It also supplies one shared blank sprite
 * scene and one blank UI scene, both emptied on every access.
 */
using System;
using System.Linq;
using elsavex.Util;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;

namespace elsavex.View
{
    public class ViewChangeEventArgs : EventArgs 
    {
        public BaseView OldView { get; private set; }
        public BaseView NewView { get; private set; }
        
        public ViewChangeEventArgs(BaseView oldView, BaseView newView)
        {
            OldView = oldView;
            NewView = newView;
        }
    }

    public static class ViewManager
    {
        public static event EventHandler<ViewChangeEventArgs> OnViewChange;
        
        public static BaseView CurrentView { get; private set; }

        static readonly Sce.PlayStation.HighLevel.GameEngine2D.Scene scene;

        public static Sce.PlayStation.HighLevel.GameEngine2D.Scene BlankScene
        {
            get
            {
                // There is only one blank scene, so each read empties it, along with any content
                // another view has placed in it.
                scene.RemoveAllChildren(true);
                scene.Cleanup();
                return scene;
            }
        }
        
        static readonly Sce.PlayStation.HighLevel.UI.Scene blankUiScene;
        
        public static Sce.PlayStation.HighLevel.UI.Scene BlankUIScene
        {
            get
            {
                // ToArray copies the children first, so removing them does not change the
                // collection being looped over.
                foreach (Widget child in blankUiScene.RootWidget.Children.ToArray())
                {
                    blankUiScene.RootWidget.RemoveChild(child);
                }

                return blankUiScene;
            }
        }
        
        static ViewManager()
        {
            scene = new Sce.PlayStation.HighLevel.GameEngine2D.Scene();
            blankUiScene = new Sce.PlayStation.HighLevel.UI.Scene();
        }
        
        /// <summary>
        /// Sets the current view and disposes the old view after PlayOut
        /// </summary>
        /// <param name='newView'>
        /// New view.
        /// </param>
        public static void SetView(BaseView newView) 
        {
            SetView(newView, true);
        }

		public static void SetView(BaseView newView, bool disposeOldView) 
		{
			// Setting the same view again does nothing, which also keeps the view that is about to
			// play in from being disposed.
			if(newView == CurrentView) return;

			var oldView = CurrentView;
			CurrentView = newView;

			if(oldView != null)
			{
				if(disposeOldView)
				{
					// This handler is attached before PlayIn subscribes its own, so it comes first
					// in the event's invocation order.
					oldView.OnPlayOutComplete += delegate {
						oldView.Dispose();
					};
				}
			}

			if(OnViewChange != null)
			{
				// Listeners hear of the change before any play-out or play-in starts, with
				// CurrentView already updated.
				OnViewChange.NotifyEvent(null, new ViewChangeEventArgs(oldView, newView));
			}
			
			// Setting null clears the view: the old view only plays out.
			if(CurrentView != null)
				CurrentView.PlayIn(oldView);
			else
				oldView.PlayOut();
		}
    }
}
