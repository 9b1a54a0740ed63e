/*
 * Completes the achievement once the user's ConsecutiveDaysPlayed stat reaches the DayCount param.
 * The tracker listens to stat PropertyChanged events from construction, and cleanup removes that
 * listener.
 */
using TikiTerror.Core;
using System.ComponentModel;
using TikiTerror.Config;
using TikiTerror.User;

namespace TikiTerror.Achievement.Tracker
{
	public class ConsecutiveDailyPlayTracker : AbstractAchievementTracker
	{
		public ConsecutiveDailyPlayTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement, dispatcher) {
			AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
			// A value already at the target at construction is not checked until the stat next
			// changes.
			parseParams();
		}
		private uint targetDays;
		void parseParams(){
			targetDays = uint.Parse(Achievement.Params["DayCount"]);
		}
		void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "ConsecutiveDaysPlayed"){
				checkIfComplete();
			}
		}
		void checkIfComplete(){
			if(AppManager.User.Stats.ConsecutiveDaysPlayed >= targetDays){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
		}
	}
}
