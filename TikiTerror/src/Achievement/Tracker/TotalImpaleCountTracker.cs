/*
 * Completes the achievement when the TotalTimesImpaled stat reaches the ImpaleCount param. Change
 * events naming that stat trigger the comparison, and cleanup detaches the listener.
 */
using System.ComponentModel;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
	public class TotalImpaleCountTracker : AbstractAchievementTracker
	{
		public TotalImpaleCountTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement, dispatcher) {
			AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
			parseParams();
		}
		private uint targetImpales;
		void parseParams(){
			targetImpales = uint.Parse(Achievement.Params["ImpaleCount"]);
		}
		void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "TotalTimesImpaled"){
				checkIfComplete();
			}
		}
		void checkIfComplete(){
			// The stat is compared directly, with no per-game baseline, so impales from every
			// counted game add up.
			if(AppManager.User.Stats.TotalTimesImpaled >= targetImpales){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
		}
		
	}
}
