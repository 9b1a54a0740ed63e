/*
 * Shows the end-of-run screen and commits the run's results to the user. The constructor shows the
 * powerup tutorial when tutorials are on, adds the run's jewels to the inventory and fills the UI
 * with run and best distances. Play-in then refreshes the powerup buttons and total jewels and
 * animates the dialog. On the first play-in completion the user is saved asynchronously. UI
 * handlers are attached when play-in completes and detached after the dialog's play-out animation,
 * which happens before base.PlayOut runs. Navigation handlers open other views with this view as
 * the parent. Disposal releases the save controller and the tutorial dialog.
 */
using elsavex.View;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;

using TikiTerror.UI;
using TikiTerror.SpriteScene;
using TikiTerror.Config;
using TikiTerror.Player;
using TikiTerror.Level.Entity.Tutorial;
using TikiTerror.UI.Base;
using TikiTerror.UI.Control;

namespace TikiTerror.View {
	public class GameOverView : BaseView {
		GameSessionVO sessionData;
		TutorialDialog tutorialDialog;
		AsyncSaveUserController saveController;

		uint origMaskID;
		uint origOutfitID;

		GameOverUIScene UI {
			get { return (GameOverUIScene)base.UI; }
		}

		public GameOverView (GameSessionVO sessionData)
			: base(
				new GameOverSpriteScene(),
				new GameOverUIScene(),
				null
			)
		{

			this.sessionData = sessionData;

			// Show purchase powerup tutorial
			if (AppManager.User.TutorialEnabled) {
				// The dialog is shown before the flag is cleared, so a run with TutorialActive
				// false still shows it once and then turns tutorials off for later game-overs.
				showPurchasePowerupTutorial();
				if (!sessionData.TutorialActive) {
					AppManager.User.TutorialEnabled = false;
				}
			}

			// Jewels are added here, before doPlayIn reads the total. Example: inventory 100 plus
			// session 25 gives a displayed total of 125.
			AppManager.User.Inventory.Jewels += sessionData.Jewels;
			origMaskID = AppManager.User.Inventory.PlayerData.MaskID;
			origOutfitID = AppManager.User.Inventory.PlayerData.OutfitID;

			UI.SetSessionJewels (sessionData.Jewels);
			UI.SetSessionDistance (sessionData.Distance);
			UI.SetBestDistance (AppManager.User.Stats.FurthestDistanceRun);

			// Both handlers run on play-in completion. The _init handler removes itself, so the
			// save fires only the first time.
			OnPlayInComplete += HandleOnPlayInComplete;
			OnPlayInComplete += HandleOnPlayInComplete_init;

			saveController = new AsyncSaveUserController();
		}
		protected override void doPlayIn(){
			// Reset on each play-in; only the handlers that pass SpriteScene to the next view set
			// it back to true.
			preserveSpriteScene = false;
			UI.UpdatePowerupBtns();
			UI.SetTotalJewels (AppManager.User.Inventory.Jewels);
			UI.dialogAnim.PlayIn ();
			base.doPlayIn();
		}

		void HandleOnPlayInComplete_init (object sender, System.EventArgs e) {
			OnPlayInComplete -= HandleOnPlayInComplete_init;
			// Runs after the jewels were added in the constructor, so the saved user includes this
			// run's jewels.
			saveController.Save ();
		}

		/// <summary>
		/// UI button events are not handled until play-in has completed.
		/// </summary>
		void HandleOnPlayInComplete (object sender, System.EventArgs e){
			// Attach events
			UI.OnAchievements 		+= HandleUIOnAchievements;
			UI.OnBuyJewels			+= HandleUIOnBuyJewels;
			UI.OnBuyPowerups		+= HandleUIOnBuyPowerups;
			UI.OnRewards			+= HandleUIOnRewards;
			UI.OnSettings 			+= HandleUIOnSettings;
			UI.OnStore 				+= HandleUIOnStore;
			UI.OnPlayAgain 			+= handleGameOverUIOnPlayAgain;

		}

		public override void PlayOut(){
			// Play-out is deferred: the dialog animates out first, and base.PlayOut runs only from
			// the completion handler.
			UI.dialogAnim.OnPlayOutComplete += HandleUIdialogAnimOnPlayOutComplete;
			UI.dialogAnim.PlayOut ();
		}

		void HandleUIdialogAnimOnPlayOutComplete (object sender, System.EventArgs e)
		{
			// Detach events
			UI.OnAchievements 		-= HandleUIOnAchievements;
			UI.OnBuyJewels 			-= HandleUIOnBuyJewels;
			UI.OnBuyPowerups 		-= HandleUIOnBuyPowerups;

			UI.OnRewards 		-= HandleUIOnRewards;
			UI.OnSettings 		-= HandleUIOnSettings;
			UI.OnStore 			-= HandleUIOnStore;

			UI.OnPlayAgain 			-= handleGameOverUIOnPlayAgain;
			// The handler unsubscribes itself, so a later play-out does not call it twice.
			UI.dialogAnim.OnPlayOutComplete -= HandleUIdialogAnimOnPlayOutComplete;
			base.PlayOut ();
		}

		#region Tutorial
		void showPurchasePowerupTutorial () {
			tutorialDialog = TikiTerror.Level.Entity.Tutorial.TutorialDialogFactory.GetDialogByTutorialLesson(TutorialLesson.PowerupPurchase);
			tutorialDialog.Hidden += HandleTutorialDialogHidden;
			tutorialDialog.Show ();
		}

		/// <summary>
		/// Null-checked so it can be reached from both the Hidden handler and disposal; it
		/// unsubscribes before disposing the dialog.
		/// </summary>
		void destroyPurchasePowerupTutorial () {
			if (tutorialDialog == null) return;
			tutorialDialog.Hidden -= HandleTutorialDialogHidden;
			Common.DisposeAndNullify (ref tutorialDialog);
		}

		void HandleTutorialDialogHidden (object sender, DialogEventArgs e) {
			destroyPurchasePowerupTutorial ();
		}
		#endregion

		#region Store from GameOver View
		void HandleUIOnStore (object sender, System.EventArgs e){
			// Unlike Settings, Rewards, BuyJewels and Achievements, the store handlers neither
			// pass SpriteScene nor set preserveSpriteScene, so it keeps the false value from
			// doPlayIn.
			ViewManager.SetView (new StoreView (this), false);
		}
		#endregion

		#region Settings from GameOver View
		void HandleUIOnSettings (object sender, System.EventArgs e){
			preserveSpriteScene = true;
			ViewManager.SetView (new SettingsView (this, SpriteScene), false);
		}
		#endregion

		#region Rewards from GameOver View
		void HandleUIOnRewards (object sender, System.EventArgs e){
			preserveSpriteScene = true;
			ViewManager.SetView (new DailyRewardsView (this, false, SpriteScene), false);
		}
		#endregion

		#region BuyPowerups from GameOver
		void HandleUIOnBuyPowerups (object sender, System.EventArgs e){
			ViewManager.SetView (new StoreView (this, TikiTerror.Store.StoreCategory.Powerups), false);
		}
		#endregion

		#region BuyJewels from GameOver View
		void HandleUIOnBuyJewels (object sender, System.EventArgs e){
			preserveSpriteScene = true;
			ViewManager.SetView (new BuyJewelsView (this, SpriteScene), false);
		}
		#endregion

		#region Achievements from GameOver View
		void HandleUIOnAchievements (object sender, System.EventArgs e){
			preserveSpriteScene = true;
			ViewManager.SetView (new AchievementsView (this, SpriteScene), false);
		}
		#endregion

		#region PlayAgain
		void handleGameOverUIOnPlayAgain (object sender, System.EventArgs e){
			// BounceView receives a factory, so the PreloadView for the game view is created only
			// when BounceView calls it.
			ViewManager.SetView ( new BounceView(() => new PreloadView(TargetView.GameView)) );
		}
		#endregion

		protected override void disposeManaged(){
			base.disposeManaged();
		}
		protected override void disposeUnManaged () {
			// The save controller is created in the constructor; tutorial cleanup tolerates a
			// dialog that was never shown or was already destroyed.
			saveController.Dispose();
			destroyPurchasePowerupTutorial ();
			base.disposeUnManaged ();
		}
	}
}
