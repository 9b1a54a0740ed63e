/*
 * Completes the achievement when the TotalJewelsSpent stat reaches the JewelCount param. Change
 * events naming that stat trigger the comparison, and cleanup detaches the stats listener.
 */
using TikiTerror.Core;
using System.ComponentModel;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
	public class TotalJewelSpentTracker : AbstractAchievementTracker
	{
		public TotalJewelSpentTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement, dispatcher) {
			AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
			parseParams();
		}
		private uint targetJewels;
		void parseParams(){
			targetJewels = uint.Parse(Achievement.Params["JewelCount"]);
		}
		void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "TotalJewelsSpent"){
				checkIfComplete();
			}
		}
		void checkIfComplete(){
			// The target is inclusive and compared with >=, so with JewelCount 100, spending that
			// crosses from 90 to 120 completes.
			if(AppManager.User.Stats.TotalJewelsSpent >= targetJewels){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
		}
		
	}
}
