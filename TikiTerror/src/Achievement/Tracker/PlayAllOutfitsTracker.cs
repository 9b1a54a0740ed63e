/*
 * Completes the achievement once every outfit has been played. The outfit total is counted once at
 * construction, and each game start checks the user's OutfitPlayCount entries against it.
 */
using System;
using TikiTerror.Config;
using TikiTerror.Core;
using System.Linq;

namespace TikiTerror.Achievement.Tracker
{
	public class PlayAllOutfitsTracker : AbstractAchievementTracker
	{
		public PlayAllOutfitsTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement,dispatcher) {
			var allOutfits = StoreItemLookup.GetAllOutfits();
			totalOutfitCount = allOutfits.Count();
			TikiState.Instance.Dispatcher.OnNewGameStarted += HandleTikiStateInstanceDispatcherOnNewGameStarted;
		}
		private int totalOutfitCount;
		void HandleTikiStateInstanceDispatcherOnNewGameStarted (object sender, EventArgs e)
		{
			checkIfComplete();
		}
		void checkIfComplete(){
			var stats = AppManager.User.Stats;
			// A null map or fewer entries than outfits exits early. Only the number of entries is
			// compared, not which outfits they are, and then every value must be nonzero: 4
			// outfits with counts 2, 0, 1, 5 still wait.
			if(stats.OutfitPlayCount == null || stats.OutfitPlayCount.Count < totalOutfitCount){
				return;
			}
			var allOutfitsPlayed = stats.OutfitPlayCount.Values.All((uint count)=> count != 0);
			if(allOutfitsPlayed){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			TikiState.Instance.Dispatcher.OnNewGameStarted -= HandleTikiStateInstanceDispatcherOnNewGameStarted;
		}
	}
}
