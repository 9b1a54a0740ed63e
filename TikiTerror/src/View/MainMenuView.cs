/*
 * Runs the main menu screen. The constructor hides the player sprite, and the menu buttons only
 * get their handlers once play-in completes; PlayOut removes the same six handlers. Each button
 * opens another view through ViewManager. Most of them pass this view and its sprite scene along
 * and set preserveSpriteScene to true first. A sale dialog is shown at most once per process when
 * promos are enabled, and choosing its offer routes to the jewel store or a Tiki Hut category.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using elsavex.View;
using elsavex.HighLevel.GameEngine2D.Sprite;
using elsavex.HighLevel.GameEngine2D.Base;
using TikiTerror.SpriteScene;
using TikiTerror.UI;
using Sce.PlayStation.HighLevel.UI;
using TikiTerror.Config;
using TikiTerror.User;
using TikiTerror.Store;

namespace TikiTerror.View
{
	public class MainMenuView : BaseView
	{
		UserVO userData;
		/// <summary>
		/// Static, so the flag outlives this instance and a rebuilt main menu does not show the
		/// promo again.
		/// </summary>
		static bool promoShown = false;
		SaleUIDialog saleDialog;
		PromoConfigVO promoConfig;

		public MainMenuView (GameSpriteScene gameScene) : base(gameScene, new MainMenuUIScene())
		{
			userData = AppManager.User;
			GameScene.Player.Display.Visible = false;
			this.OnPlayInComplete += HandleHandleOnPlayInComplete;

		}

		protected override void doPlayIn ()
		{
	
			// The jewel count is set before base play-in starts, so it is already in place when
			// the menu appears.
			UI.JewelDisplay.SetValue(userData.Inventory.Jewels, true);
			base.doPlayIn ();
		}
		
		void HandleHandleOnPlayInComplete (object sender, EventArgs e)
		{
			// Reset to false when the menu becomes live. Each navigation handler except
			// goToTikiHut sets it back to true before switching view.
			preserveSpriteScene = false;
			// Handlers are attached only after play-in, so button presses during the intro are
			// ignored.
			UI.OnPlay += HandleUISceneOnPlay;
			UI.OnAchievements += HandleUISceneOnAchievements;
			UI.OnRewards += HandleUISceneOnRewards;
			UI.OnTikiHut += HandleUISceneOnTikiHut;
			UI.OnSettings += HandleUISceneOnSettings;
			UI.OnBuyJewels += HandleUIOnBuyJewels;

			if(!promoShown && PromoConfigLookup.IsPromoEnabled)
			{
				// The flag is set before the config is read and the dialog built, so a later entry
				// will not retry even if this attempt fails.
				promoShown = true;
				promoConfig = PromoConfigLookup.GetPromoConfigVO();
				showPromoDialog();
			}
		}
		
		void showPromoDialog()
		{
			// Disposed in HandleSaleDialogHidden and again through DisposeAndNullify in
			// disposeUnManaged.
			saleDialog = new SaleUIDialog(promoConfig);
			saleDialog.OnFollowPromo += HandleSaleDialogOnFollowPromo;
			saleDialog.Hidden += HandleSaleDialogHidden;
			saleDialog.Show();
		}
		
		public override void PlayOut()
		{
			UI.OnPlay -= HandleUISceneOnPlay;
			UI.OnAchievements -= HandleUISceneOnAchievements;
			UI.OnRewards -= HandleUISceneOnRewards;
			UI.OnTikiHut -= HandleUISceneOnTikiHut;
			UI.OnSettings -= HandleUISceneOnSettings;
			UI.OnBuyJewels -= HandleUIOnBuyJewels;
			
			base.PlayOut();
		}
		
		void HandleUISceneOnPlay (object sender, EventArgs e)
		{
			preserveSpriteScene = true;
			// The game view receives the same GameScene, which is why the scene is preserved here.
			var gameView = ViewFactory.CreateGameView(GameScene);
			ViewManager.SetView(gameView);
		}
		void HandleUISceneOnSettings (object sender, EventArgs e)
		{
			preserveSpriteScene = true;
			ViewManager.SetView(new SettingsView(this, SpriteScene), false);
		}
		void HandleUISceneOnTikiHut(object sender, EventArgs e)
		{
			goToTikiHut(StoreCategory.None);
		}
		void HandleUISceneOnRewards (object sender, EventArgs e)
		{
			preserveSpriteScene = true;
			ViewManager.SetView(new DailyRewardsView(this, false, SpriteScene), false);
		}
		void HandleUISceneOnAchievements (object sender, EventArgs e)
		{
			preserveSpriteScene = true;
			ViewManager.SetView(new AchievementsView(this, SpriteScene), false);
		}
		void HandleUIOnBuyJewels (object sender, EventArgs e)
		{
			goToBuyJewels();
		}

		void HandleSaleDialogHidden (object sender, DialogEventArgs e)
		{
			saleDialog.Dispose();
			// Culling runs after the dialog is disposed, so the dialog's images no longer count as
			// in use.
			ImageAssetTracker.CullUnusedImages();
		}
		
		void HandleSaleDialogOnFollowPromo (object sender, EventArgs e)
		{
			// The dialog still plays out after this; HandleSaleDialogHidden disposes it.
			// A target with no case here leaves the player on the main menu.
			switch(promoConfig.Target)
			{
				case PromoTarget.JewelStore:
					goToBuyJewels();
					break;
				case PromoTarget.TikiHut_Masks:
					goToTikiHut(StoreCategory.Masks);
					break;
				case PromoTarget.TikiHut_Outfits:
					goToTikiHut(StoreCategory.Outfits);
					break;
				case PromoTarget.TikiHut_Powerups:
					goToTikiHut(StoreCategory.Powerups);
					break;
			}
		}
		
		void goToBuyJewels()
		{
			preserveSpriteScene = true;
			ViewManager.SetView(new BuyJewelsView(this, SpriteScene), false);
		}
		
		void goToTikiHut(StoreCategory category)
		{
			// Unlike the other routes, this does not pass this view or the sprite scene. The
			// lambda builds a PreloadView back to the main menu only when BounceView calls it.
			ViewManager.SetView(new StoreView(new BounceView( () => new PreloadView(TargetView.MainMenu)), category));
		}
		
		#region implemented abstract members of BaseView
		
		protected override void disposeManaged ()
		{
			base.disposeManaged ();
		}
		protected override void disposeUnManaged ()
		{
			Sce.PlayStation.HighLevel.GameEngine2D.Base.Common.DisposeAndNullify(ref saleDialog);
			
			base.disposeUnManaged ();
		}
		
		public GameSpriteScene GameScene
		{
			get
			{
				// Null when the sprite scene is not a GameSpriteScene.
				return SpriteScene as GameSpriteScene;
			}
		}
		
		public new MainMenuUIScene UI
		{
			get
			{
				return base.UI as MainMenuUIScene;
			}
		}
		
		#endregion
	}
}
