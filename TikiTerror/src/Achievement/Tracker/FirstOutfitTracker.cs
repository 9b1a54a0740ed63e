/*
 * On every new game start, reads the player's current OutfitID and completes the achievement when
 * it is 0; cleanup then removes the game-start listener so the check stops.
 */
using System;
using TikiTerror.Core;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
	public class FirstOutfitTracker : AbstractAchievementTracker
	{
		public FirstOutfitTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement,dispatcher) {
			TikiState.Instance.Dispatcher.OnNewGameStarted += HandleTikiStateInstanceDispatcherOnNewGameStarted;
			
		}
		void HandleTikiStateInstanceDispatcherOnNewGameStarted (object sender, EventArgs e)
		{
			checkIfComplete();
		}
		void checkIfComplete(){
			var outfitID = AppManager.User.Inventory.PlayerData.OutfitID;
			// Any nonzero OutfitID leaves the tracker waiting for the next game.
			if(outfitID == 0){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			TikiState.Instance.Dispatcher.OnNewGameStarted -= HandleTikiStateInstanceDispatcherOnNewGameStarted;
		}
	}
}
