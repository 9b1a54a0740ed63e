/*
 * Completes the achievement if a game starts within a late-night window of local time; cleanup
 * drops the game-start listener.
 */
using System;
using TikiTerror.Core;

namespace TikiTerror.Achievement.Tracker
{
	public class MidnightPlayTracker : AbstractAchievementTracker
	{
		public MidnightPlayTracker(AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement,dispatcher){
			TikiState.Instance.Dispatcher.OnNewGameStarted += HandleTikiStateInstanceDispatcherOnNewGameStarted;
		}
		void HandleTikiStateInstanceDispatcherOnNewGameStarted (object sender, EventArgs e)
		{
			checkIfComplete();
		}
		void checkIfComplete(){
			var now = DateTime.Now;
			// Qualifying times are 23:01 to 23:59 and 01:00 to 03:59; 23:00 and every minute of
			// hour 0 do not match.
			if((now.Hour == 23 && now.Minute > 0) || (now.Hour > 0 && now.Hour < 4)){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			TikiState.Instance.Dispatcher.OnNewGameStarted -= HandleTikiStateInstanceDispatcherOnNewGameStarted;
		}
	}
}
