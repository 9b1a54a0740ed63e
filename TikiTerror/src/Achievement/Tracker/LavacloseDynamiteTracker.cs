/*
 * Completes the achievement when dynamite is collected while lava is close. Each
 * TotalDynamiteCollected change triggers a read of TikiState.Instance.LavaIsClose, and a true
 * value completes and detaches the stats listener; the dynamite count's value is never used.
 */
using TikiTerror.Core;
using TikiTerror.Audio;
using System.ComponentModel;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
	public class LavaCloseDynamiteTracker : AbstractAchievementTracker
	{
		public LavaCloseDynamiteTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement, dispatcher) {
			AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
		}
		void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "TotalDynamiteCollected"){
				checkComplete();
			}
		}
		void checkComplete(){
			if(TikiState.Instance.LavaIsClose){
				completeAndCleanup();
			}
		}
		protected override void cleanup ()
		{
			AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
		}
	}
}
