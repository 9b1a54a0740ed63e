/*
 * Completes the achievement when a game starts on January 1 by the device's local date from
 * DateTime.Now. Other days leave it waiting, and cleanup removes the game-start listener after
 * completion.
 */
using System;
using TikiTerror.Core;

namespace TikiTerror.Achievement.Tracker
{
	public class NewYearsPlayTracker : AbstractAchievementTracker
	{
		public NewYearsPlayTracker(AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement,dispatcher){
			TikiState.Instance.Dispatcher.OnNewGameStarted += HandleTikiStateInstanceDispatcherOnNewGameStarted;
		}
		void HandleTikiStateInstanceDispatcherOnNewGameStarted (object sender, EventArgs e)
		{
			checkIfComplete();
		}
		void checkIfComplete(){
			var now = DateTime.Now;
			if(now.Month == 1 && now.Day == 1){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			TikiState.Instance.Dispatcher.OnNewGameStarted -= HandleTikiStateInstanceDispatcherOnNewGameStarted;
		}
	}
}
