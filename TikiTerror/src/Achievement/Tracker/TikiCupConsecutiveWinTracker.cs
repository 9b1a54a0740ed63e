/*
 * Completes the achievement when the ConsecutiveTikiCupsWins stat reaches the WinCount param. Only
 * change events for that stat trigger the comparison, and cleanup detaches the listener.
 */
using System.ComponentModel;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
	public class TikiCupConsecutiveWinTracker : AbstractAchievementTracker
	{
		public TikiCupConsecutiveWinTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement, dispatcher) {
			AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
			parseParams();
		}
		private uint targetWins;
		void parseParams(){
			targetWins = uint.Parse(Achievement.Params["WinCount"]);
		}
		void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "ConsecutiveTikiCupsWins"){
				checkIfComplete();
			}
		}
		void checkIfComplete(){
			// The comparison uses >=, so a stat that jumps past the target still completes, for
			// example going from 2 to 4 with WinCount 3.
			if(AppManager.User.Stats.ConsecutiveTikiCupsWins >= targetWins){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
		}
	}
}
