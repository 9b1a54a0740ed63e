/*
 * Hosts the intro slideshow scene as a view. After the view's play-in finishes, it waits three
 * frames and then starts the slideshow. When the slideshow completes, it moves through a
 * BounceView to a PreloadView aimed at the game view. For a first-time user, it clears that flag
 * and passes the preload a step that saves the user before continuing.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using elsavex.View;
using TikiTerror.UI;
using elsavex.HighLevel.UI.Control;
using elsavex.Util;
using TikiTerror.Audio;
using TikiTerror.Config;
using TikiTerror.User;

namespace TikiTerror.View
{
	public class IntroCinematicView : BaseView
	{
		public new IntroCinimaticUIScene UI { get { return (IntroCinimaticUIScene)base.UI; } }
		
		public IntroCinematicView() : base(ViewManager.BlankScene, new IntroCinimaticUIScene(), null)
		{
			UI.OnComplete += HandleUIOnComplete;
			OnPlayInComplete += HandleOnPlayInComplete;
		}

		void HandleOnPlayInComplete (object sender, EventArgs e)
		{
			new DelayFramesExecutor (3, UI.Start).Start();
		}
		
		void HandleUIOnComplete (object sender, EventArgs e)
		{
			nextView();
		}
		
		/// <summary>
		/// saveUserOnPreloadView stays null for returning users. Otherwise it saves the user and
		/// calls the preload's continuation once the save reports back, whatever the result.
		/// </summary>
		void nextView()
		{
			Action<Action> saveUserOnPreloadView = null;
			if(AppManager.User.isFirstTimeUser)
			{
				AppManager.User.isFirstTimeUser = false;
				saveUserOnPreloadView = (Action onComplete) =>
				{
					AppManager.UserController.SaveUser((SaveUserInventoryResult result) =>
					{
						onComplete();
					});
				};
			}
			ViewManager.SetView(new BounceView(() => new PreloadView(TargetView.GameView, saveUserOnPreloadView)));
		}
		
		/// <summary>
		/// Unsubscribing here means a completion raised during or after play-out cannot start a
		/// second view change.
		/// </summary>
		public override void PlayOut ()
		{
			UI.OnComplete -= HandleUIOnComplete;
			base.PlayOut ();
		}
		
		protected override void disposeManaged ()
		{
			UI.OnComplete -= HandleUIOnComplete;
			base.disposeManaged ();
		}
		
		protected override void disposeUnManaged ()
		{
			base.disposeUnManaged ();
		}
	}
}
