/*
 * Completes the achievement when the TotalRoundsThisWeekend stat reaches the RoundCount param.
 * Only PropertyChanged events for that stat trigger the comparison, and cleanup detaches the
 * listener so no further checks run.
 */
using System.ComponentModel;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
	public class RoundsPerWeekendTracker : AbstractAchievementTracker
	{
		public RoundsPerWeekendTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement, dispatcher) {
			AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
			parseParams();
		}
		private uint targetRounds;
		void parseParams(){
			targetRounds = uint.Parse(Achievement.Params["RoundCount"]);
		}
		void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "TotalRoundsThisWeekend"){
				checkIfComplete();
			}
		}
		void checkIfComplete(){
			// The target is inclusive, so with RoundCount 5 a total of 5 completes.
			if(AppManager.User.Stats.TotalRoundsThisWeekend >= targetRounds){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
		}
	}
}
