/*
 * Shows the loading scene and runs start-up work as a chain of callback tasks before switching to
 * the target view. Five frames after the play-in completes, startPreload queues its tasks in a
 * fixed order. Each task gets continuePreload as its completion callback, which runs the next task
 * or finishes once the queue is empty. While the tasks run, UI updates pump the controller's
 * main-thread work and tracking stays disabled. At the end the view built by nextViewCreator
 * replaces this one.
 */
using System;
using System.Diagnostics.Contracts;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Input;
using elsavex.HighLevel.UI.Control;
using elsavex.Util;
using elsavex.View;
using TikiTerror.SpriteScene;
using TikiTerror.UI;
using TikiTerror.Core;
using TikiTerror.Config;
using TikiTerror.Tracking;

namespace TikiTerror.View
{
	public class PreloadView : BaseView
	{		
		/// <summary>
		/// Casts the base UI back to the PreLoadUIScene passed in the constructor.
		/// </summary>
		public new PreLoadUIScene UI { get { return (PreLoadUIScene)base.UI; } }
		
		TikiPreloadController
			controller;
		
		bool
			rewardEarned;
		
		TargetView
			targetView;
		
		/// <summary>
		/// An optional first task. It receives continuePreload and must call it for the chain to
		/// move on.
		/// </summary>
		Action<Action>
			additionalWork;
		
		public PreloadView (TargetView targetView) : this (targetView, null) { }
		
		public PreloadView (TargetView targetView, Action<Action> additionalWork) : base (ViewManager.BlankScene, new PreLoadUIScene (), null)
		{
			this.additionalWork = additionalWork;
			this.targetView = targetView;
			init ();
		}
		
		void init ()
		{
			// Turned back on only in completePreload.
			TrackingManager.Enabled = false;
			
			OnPlayInComplete += delegate { 
				// *VERY* important - weird bug on PSVita, where a weird inconsistent pause would occur during Splash preload if we tried to load data at the same time as switching to loading viewer screen
				// so we'll delay the code a bit after the scene has switched to the Loading Viewer
				new DelayFramesExecutor (5, startPreload).Start ();	
			};
			
			controller = 
				new TikiPreloadController
					(showNewUserNoInternetWarning,
					showNoInternetWarning);
		}
		
		void startPreload ()
		{
			UIFont.ClearCache ();
			// A fresh queue on each run; tasks run in the order they are enqueued.
			pendingTasks = new Queue<Action> ();
			
			if (additionalWork != null)
				pendingTasks.Enqueue (() => additionalWork (continuePreload));
			
			// Only on the first load: app init, then the daily reward check, whose result is
			// stored for selectAndPreloadNextView.
			if (!TikiPreloadController.HasAppPreloaded) {
				pendingTasks.Enqueue (() => controller.initApp (continuePreload));
				pendingTasks.Enqueue (() => controller.CheckForDailyReward ((bool rewardEarned) => {
					this.rewardEarned = rewardEarned;
					continuePreload ();
				}));
			}
			pendingTasks.Enqueue (() => controller.InitGame (continuePreload));
			pendingTasks.Enqueue (() => selectAndPreloadNextView (continuePreload));

			// Unsubscribed again in completePreload.
			this.UI.Updated += HandleUIUpdated;
			
			continuePreload ();
		}
		
		Queue<Action>
			pendingTasks;
		
		/// <summary>
		/// Tasks run strictly one after another because each one calls back here. A task that never
		/// calls back leaves the view waiting.
		/// </summary>
		void continuePreload ()
		{
			if (pendingTasks.Count > 0) {
				Action nextTask = pendingTasks.Dequeue ();
				nextTask ();
			} else {
				completePreload ();
			}
		}
		
		GameSpriteScene
			preloadedSpriteScene;
		
		void preloadSpriteScene (Action onComplete)
		{			
			SpriteSceneFactory.CreateGameSpriteSceneAync ((GameSpriteScene scene) => {
				// we cache only the NON-MODIFIED versions of this Scene
					// we'll copy and alter the copy in "ViewFactory.CreateGameView"
				preloadedSpriteScene = scene;
				onComplete ();
			});
		}
		
		void HandleUIUpdated (object sender, UpdateEventArgs e)
		{
			controller.UpdateFromMainThread ();
		}
		
		Func<BaseView>
			nextViewCreator;
		
		void selectAndPreloadNextView (Action onComplete)
		{			
			bool needsPreload = false;
			nextViewCreator = null;
			
			switch (targetView) {
			case TargetView.MainMenu:
				if (AppManager.User.isFirstTimeUser) {
					nextViewCreator = () => new IntroCinematicView ();
					needsPreload = false;
				} else {
					// Copies the flag so the creator uses the value held at selection time.
					bool _rewardEarned = rewardEarned;
					nextViewCreator = () => {
						BaseView
							baseView = new MainMenuView (preloadedSpriteScene);
						if (_rewardEarned)
							baseView = new DailyRewardsView (baseView, true, baseView.SpriteScene);
						return baseView;
					};
					needsPreload = true;
				}
				break;
			case TargetView.GameView:
				nextViewCreator = () => ViewFactory.CreateGameView (preloadedSpriteScene);
				needsPreload = true; 
				break;
			}
			
			// preloadedSpriteScene is read only when the creator runs in goToNextView, after
			// preloadSpriteScene has set it. First-time users skip the scene load.
			if (needsPreload)
				preloadSpriteScene (onComplete);
			else
				onComplete ();			
		}
		
		void completePreload ()
		{
			this.UI.Updated -= HandleUIUpdated;
			TrackingManager.Enabled = true;
			goToNextView ();
		}
		
		void goToNextView ()
		{	
			UIFont.ClearCache ();
			ImageAssetTracker.CullUnusedImages ();
			
			ViewManager.SetView (nextViewCreator ());
		}
		
		void showNewUserNoInternetWarning (Action retryCallback, Action continueCallback)
		{	
			NoInternetDialog
				dialog = new NoInternetDialog ();
			dialog.SetErrorPopup (NoInternetDialog.ErrorID.ProgressionLossInternetError);
			// An Ok result continues; any other result retries.
			dialog.Hidden += 
				delegate(object sender, DialogEventArgs e) {
					DialogResult
						result = dialog.Result;
	
					dialog.Dispose ();
	
					if (dialog.Result == DialogResult.Ok)
						continueCallback ();
					else
						retryCallback ();
				};
			dialog.Show ();
		}
		
		void showNoInternetWarning (Action retryCallback, Action continueCallback)
		{			
			NoInternetDialog
				dialog = new NoInternetDialog ();
			dialog.SetErrorPopup (NoInternetDialog.ErrorID.NoInternetConnectionError);
			dialog.Hidden += 
				delegate(object sender, DialogEventArgs e) {
					dialog.Dispose ();
	
					if (dialog.Result == DialogResult.Ok)
						continueCallback ();
					else
						retryCallback ();
				};
			dialog.Show ();
		}
		
		protected override void disposeUnManaged ()
		{
			// skip disposing of the target view sprite scene as we want it to stick around	
			
			base.disposeUnManaged ();
		}
	}
}
