/*
 * Completes the achievement for finishing a game without collecting a jewel. Game start snapshots
 * TotalJewelsCollected, and a game end that was not a user quit compares the stat with that
 * snapshot. Equality completes the achievement and removes both listeners.
 */
using System;
using TikiTerror.Core;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
	public class NoJewelTracker : AbstractAchievementTracker
	{
		public NoJewelTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement, dispatcher) {
			TikiState.Instance.Dispatcher.OnNewGameStarted += HandleTikiStateInstanceDispatcherOnNewGameStarted;
			TikiState.Instance.Dispatcher.OnGameEnded +=HandleTikiStateInstanceDispatcherOnGameEnded;
		}
		private uint startJewelCount;
		void HandleTikiStateInstanceDispatcherOnNewGameStarted (object sender, EventArgs e)
		{
			// Overwritten at each game start, so only the latest game's jewels are compared.
			startJewelCount = AppManager.User.Stats.TotalJewelsCollected;
		}
		void HandleTikiStateInstanceDispatcherOnGameEnded (object sender, GameEndedEventArgs e)
		{
			// Quitting a game never counts, even if no jewel was collected.
			if(!e.UserQuit){
				checkIfComplete();
			}
		}
		void checkIfComplete(){
			if(startJewelCount == AppManager.User.Stats.TotalJewelsCollected){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			TikiState.Instance.Dispatcher.OnNewGameStarted -= HandleTikiStateInstanceDispatcherOnNewGameStarted;
			TikiState.Instance.Dispatcher.OnGameEnded -=HandleTikiStateInstanceDispatcherOnGameEnded;
		}
	}
}
