/*
 * Completes the achievement when the TotalTikiHutOpens stat reaches the OpenCount param. Stat
 * change events naming that property trigger the comparison, and cleanup detaches the listener
 * after completion.
 */
using System.ComponentModel;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
	public class TikiHutOpenTracker : AbstractAchievementTracker
	{
		public TikiHutOpenTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement, dispatcher) {
			AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
			parseParams();
		}
		private uint targetOpenCount;
		void parseParams(){
			// A non-numeric or negative OpenCount makes uint.Parse throw during construction.
			targetOpenCount = uint.Parse(Achievement.Params["OpenCount"]);
		}
		void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "TotalTikiHutOpens"){
				checkIfComplete();
			}
		}
		void checkIfComplete(){
			if(AppManager.User.Stats.TotalTikiHutOpens >= targetOpenCount){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
		}
		
	}
}
