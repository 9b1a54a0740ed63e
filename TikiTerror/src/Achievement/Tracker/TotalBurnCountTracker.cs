/*
 * Completes the achievement when the TotalTimesBurned stat reaches the BurnCount param. Only
 * change events for that stat trigger the comparison, and cleanup detaches the stats listener.
 */
using System.ComponentModel;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
	public class TotalBurnCountTracker : AbstractAchievementTracker
	{
		public TotalBurnCountTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement, dispatcher) {
			AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
			parseParams();
		}
		private uint targetBurns;
		void parseParams(){
			targetBurns = uint.Parse(Achievement.Params["BurnCount"]);
		}
		void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "TotalTimesBurned"){
				checkIfComplete();
			}
		}
		void checkIfComplete(){
			// A BurnCount of 0 completes on the first change of the stat.
			if(AppManager.User.Stats.TotalTimesBurned >= targetBurns){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
		}
		
	}
}
