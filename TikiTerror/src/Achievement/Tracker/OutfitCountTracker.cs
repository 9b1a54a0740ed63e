/*
 * Completes once the user owns as many outfits as the store config lists, checking at construction
 * and on every change to the owned outfit collection.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using TikiTerror.Config;
using TikiTerror.Store;

namespace TikiTerror.Achievement.Tracker
{
    public class OutfitCountTracker : AbstractAchievementTracker
    {
        private int totalAvailableOutfits;

        public OutfitCountTracker(AchievementVO achievement, AchievementDispatcher dispatcher)
        : base (achievement, dispatcher)
        {
            // The lazy store query is enumerated once here, so the catalogue size is fixed for
            // this tracker's life.
            totalAvailableOutfits = StoreItemLookup.GetAllOutfits().Count();

            AppManager.User.Inventory.OutfitsOwned.CollectionChanged += HandleAppManagerUserInventoryOutfitsOwnedCollectionChanged;

            checkComplete();
        }

        void HandleAppManagerUserInventoryOutfitsOwnedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            checkComplete();
        }

        private void checkComplete()
        {
            // Compares counts only, not which outfits are owned: with 6 outfits in the config, any
            // 6 owned entries complete it.
            if (AppManager.User.Inventory.OutfitsOwned.Count == totalAvailableOutfits) 
            {
                completeAndCleanup();
            }
        }

        protected override void cleanup()
        {
            AppManager.User.Inventory.OutfitsOwned.CollectionChanged -= HandleAppManagerUserInventoryOutfitsOwnedCollectionChanged;
        }   
    }
}
