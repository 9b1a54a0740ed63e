/*
 * Completes the achievement once every mask has been played. The mask total is counted once at
 * construction, and each game start checks the user's MaskPlayCount entries against it.
 */
using System;
using TikiTerror.Core;
using TikiTerror.Config;
using System.Linq;

namespace TikiTerror.Achievement.Tracker
{
	public class PlayAllMasksTracker : AbstractAchievementTracker
	{
		public PlayAllMasksTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement,dispatcher) {
			var allMasks = StoreItemLookup.GetAllMasks();
			totalMaskCount = allMasks.Count();
			TikiState.Instance.Dispatcher.OnNewGameStarted += HandleTikiStateInstanceDispatcherOnNewGameStarted;
		}
		private int totalMaskCount;
		void HandleTikiStateInstanceDispatcherOnNewGameStarted (object sender, EventArgs e)
		{
			checkIfComplete();
		}
		void checkIfComplete(){
			var stats = AppManager.User.Stats;
			// A null map or fewer entries than masks exits early. With enough entries, every value
			// must be nonzero, so 5 masks with counts 3, 1, 0, 2, 4 still wait.
			if(stats.MaskPlayCount == null || stats.MaskPlayCount.Count < totalMaskCount){
				return;
			}
			var allMasksPlayed = stats.MaskPlayCount.Values.All((uint count)=> count != 0);
			if(allMasksPlayed){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			TikiState.Instance.Dispatcher.OnNewGameStarted -= HandleTikiStateInstanceDispatcherOnNewGameStarted;
		}
	}
}
