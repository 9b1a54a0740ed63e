using System;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using elsavex.View;
using elsavex.HighLevel.UI.Control;
using TikiTerror.UI;
using TikiTerror.Store;
using TikiTerror.Config;
using TikiTerror.Powerup;
using TikiTerror.User;
using TikiTerror.Tracking;
using System.Collections.Generic;
using elsavex.Serialization.Collection;
using TikiTerror.UI.Control;

namespace TikiTerror.View
{
	public class StoreView : BaseView
	{
		const StoreCategory DEFAULT_CATEGORY = StoreCategory.Masks;
		
		private BaseView returnView;
		private UserVO userData;
		private bool inventoryChanged;
		private StoreCategory viewOpenTargetCategory;
		
		/// <summary>
		/// Gets the U.
		/// </summary>
		/// <returns>The U.</returns>
		public new StoreUIScene UI { get { return base.UI as StoreUIScene; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="TikiTerror.View.StoreView"/> class.
		/// </summary>
		/// <param name="returnView">Return.</param>
		public StoreView(BaseView returnView)
		: this(returnView, StoreCategory.None)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TikiTerror.View.StoreView"/> class.
		/// </summary>
		/// <param name="returnView">Return view.</param>
		/// <param name="targetCategory">Target category.</param>
		public StoreView(BaseView returnView, StoreCategory targetCategory)
		: base(ViewManager.BlankScene, new StoreUIScene(playerOwnsItem, isPlayerWearingItem, canPlayerAffordItem))
		{
			this.returnView = returnView;

			this.userData = AppManager.User;
			this.viewOpenTargetCategory = targetCategory;

			// viewOpenTargetCategory keeps the requested value, None included, for tracking, while
			// the UI falls back to Masks.
			targetCategory = targetCategory == StoreCategory.None ? DEFAULT_CATEGORY : targetCategory;

			// Prepare UI by inserting store data, USER IS READY
			UI.SetStoreCategoryData(StoreCategory.Masks, StoreItemLookup.GetAllMasks().ToArray<StoreItemVO>());
			UI.SetStoreCategoryData(StoreCategory.Outfits, StoreItemLookup.GetAllOutfits().ToArray<StoreItemVO>());
			UI.SetStoreCategoryData(StoreCategory.Powerups, StoreItemLookup.GetAllPowerups().ToArray<StoreItemVO>());

			// Power-up counts come from the user's current inventory, not from store data.
			UI.SetPowerupCounts(userData.Inventory.PowerupInventory);

			// Events
			UI.OnBack += HandleUIOnBack;
			UI.OnBuyJewels += HandleUIOnBuyJewels;
			UI.OnBuyCurrentItem += HandleUIOnBuyCurrentItem;
			UI.OnWearCurrentItem += HandleUIOnWearCurrentItem;

			// hook anim events for tracking
			this.OnPlayInComplete += HandleOnPlayInComplete;

			// delay category swtiching by 1 frame due to right scroller needing this after the UI is active
			new DelayFramesExecutor(1, () =>
			{
				// targetCategory is captured after it is replaced with the default, so None never
				// reaches the UI.
				UI.SetCurrentCategory(targetCategory);
			}).Start();
		}

		/// <summary>
		/// Do the play in.
		/// </summary>
		protected override void doPlayIn()
		{
			// Jewels are not relayed when encountered in event's, need to set imediately
			UI.JewelDisplay.SetValue(userData.Inventory.Jewels, true);
			UI.UpdateCurrentItemStatus();

			base.doPlayIn();
		}

		private void HandleOnPlayInComplete(object sender, EventArgs e)
		{
			// Opens are counted and tracked once for each view, not each time it plays in.
			this.OnPlayInComplete -= HandleOnPlayInComplete;
			
			TrackingManager.TrackEvent (TrackingEventVO.CreateItemStoreOpenEvent (viewOpenTargetCategory));

			userData.Stats.TotalTikiHutOpens += 1;
		}

		private void HandleUIOnBuyCurrentItem(object sender, EventArgs e)
		{
			if (canPlayerAffordItem(UI.CurrentItem))
			{
				buyItem(UI.CurrentItem);
				// Masks and outfits are worn right after purchase; wearItem ignores power-ups.
				wearItem(UI.CurrentCategory, UI.CurrentItem.ID);
			}
			else
			{
				showNotEnoughJewelsWarning();
			}
		}

		private void HandleUIOnWearCurrentItem(object sender, EventArgs e)
		{
			wearItem(UI.CurrentCategory, UI.CurrentItem.ID);
		}

		private void HandleUIOnBuyJewels(object sender, EventArgs e)
		{
			goToBuyJewels();
		}

		private void HandleUIOnBack(object sender, EventArgs e)
		{
			ViewManager.SetView(returnView);
		}

		/// <summary>
		/// Goes to buy jewels.
		/// </summary>
		private void goToBuyJewels()
		{
			ViewManager.SetView(new BuyJewelsView(this), false);
		}

		/// <summary>
		/// Buys the item.
		/// </summary>
		/// <param name="item">Item.</param>
		private void buyItem(StoreItemVO item)
		{
			// Callers must check canPlayerAffordItem first, so the balance never goes negative.
			Common.Assert(userData.Inventory.Jewels >= item.ActualPrice, "User does not have enough Jewels");
			
			userData.Inventory.Jewels -= (int)item.ActualPrice;
			userData.Stats.TotalJewelsSpent += item.ActualPrice;
			
			// Apply Item
			// So kind of a gross switch
			switch (UI.CurrentCategory)
			{
				case StoreCategory.Masks:
					userData.Inventory.MasksOwned.Add(item.ID);
					break;
				case StoreCategory.Outfits:
					userData.Inventory.OutfitsOwned.Add(item.ID);
					break;
				case StoreCategory.Powerups:
					SerializableDictionary<PowerupType , int> powInv = userData.Inventory.PowerupInventory;
					// The lookup reads through the Dictionary cast, so the power-up type must
					// already be a key, or the indexer throws. For example, a count of 3 plus a
					// pack quantity of 5 stores 8.
					Dictionary<PowerupType , int> powDataDict = powInv as Dictionary<PowerupType , int>;
					
					// update inventory
					powInv[(PowerupType)item.ID] = powDataDict[(PowerupType)item.ID] + (int)item.Quantity;
					
					UI.SetPowerupCounts(userData.Inventory.PowerupInventory);
					break;
			}
			
			// The flag makes PlayOut save the user before the view closes.
			inventoryChanged = true;
			
			TrackingManager.TrackEvent (TrackingEventVO.CreateItemStorePurchaseEvent (UI.CurrentCategory, item.Name, item.ID));
			
			UI.UpdateProductList(false);
			UI.UpdateCurrentItemStatus();
			
			UI.JewelDisplay.SetValue(userData.Inventory.Jewels, false);
		}
		
		/// <summary>
		/// Wears the item.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <param name="id">Identifier.</param>
		private void wearItem(StoreCategory category, uint id)
		{
			// Only masks and outfits can be worn; for other categories nothing is saved or
			// refreshed.
			switch (category)
			{
				case StoreCategory.Masks:
					Common.Assert(playerOwnsItem(category, id), "Player does not own that item!");
					userData.Inventory.PlayerData.MaskID = id;
					break;
				case StoreCategory.Outfits:
					Common.Assert(playerOwnsItem(category, id), "Player does not own that item!");
					userData.Inventory.PlayerData.OutfitID = id;
					break;
				default:
					System.Console.WriteLine("Item not wearable");
					return;
			}
			
			inventoryChanged = true;

			UI.UpdateProductList(false);
			UI.UpdateCurrentItemStatus();
		}

		public override void PlayOut()
		{
			if (inventoryChanged)
			{
				AsyncSaveUserController saveController = new AsyncSaveUserController();
				// The controller is disposed in its own callback, once the save finishes, before
				// the play-out completes.
				saveController.Save(() =>
				{
					saveController.Dispose();
					finishPlayOut();
				});
				
				//reset
				inventoryChanged = false;
			}
			else
			{
				base.PlayOut();
			}
		}
		
		/// <summary>
		/// Shows the not enough jewels warning.
		/// </summary>
		private void showNotEnoughJewelsWarning()
		{
			// Wrecked! Not enough jewels!
			NoInternetDialog dialog = new NoInternetDialog();
			
			dialog.SetErrorPopup(NoInternetDialog.ErrorID.NotEnoughJewels);

			dialog.Hidden += delegate {
				dialog.Dispose();
				
				// The dialog is disposed before Result is read; buying jewels only opens on Ok.
				if (dialog.Result == DialogResult.Ok)
				{
					goToBuyJewels();
				}
			};

			dialog.Show();
		}

		protected override void disposeManaged()
		{
			returnView = null;

			base.disposeManaged();
		}

		#region Store Data Tests
		
		/// <summary>
		/// Determines whether this instance can player afford item the specified item.
		/// </summary>
		/// <param name="item">Item.</param>
		private static bool canPlayerAffordItem(StoreItemVO item)
		{
			// Static, because these checks are handed to the UI scene constructor before the view
			// exists, so they read AppManager.User directly.
			return item.ActualPrice <= AppManager.User.Inventory.Jewels;
		}
		
		/// <summary>
		/// Determines whether this instance is player wearing item the specified category ID.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <param name="id">Identifier.</param>
		private static bool isPlayerWearingItem(StoreCategory category, uint id)
		{
			uint result;
			switch (category)
			{
				case StoreCategory.Outfits:
					result = AppManager.User.Inventory.PlayerData.OutfitID;
					break;
				case StoreCategory.Masks:
					result = AppManager.User.Inventory.PlayerData.MaskID;
					break;
				default:
					return false;
			}
			
			// An id matches only the slot worn for its own category.
			return result == id;
		}

		/// <summary>
		/// Determines whether this instance is player owns item the specified category ID.
		/// </summary>
		/// <param name="category">Category.</param>
		/// <param name="id">Identifier.</param>
		private static bool playerOwnsItem(StoreCategory category, uint id)
		{
			IEnumerable<uint> storeCategoryItems;
			switch (category)
			{
				case StoreCategory.Outfits:
					storeCategoryItems = AppManager.User.Inventory.OutfitsOwned;
					break;
				case StoreCategory.Masks:
					storeCategoryItems = AppManager.User.Inventory.MasksOwned;
					break;
				default:
					return false;
			}
			
			return System.Linq.Enumerable.Contains(storeCategoryItems, id);
		}
		#endregion

		private void finishPlayOut()
		{
			base.PlayOut();
		}
	}
}
