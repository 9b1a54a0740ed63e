/*
 * Completes the achievement when a boost is collected while lava is close. A change of
 * TotalBoostsCollected triggers the check, which reads TikiState.Instance.LavaIsClose at that
 * moment; the boost count itself is never compared to anything.
 */
using TikiTerror.Core;
using System.ComponentModel;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
	public class LavaCloseBoostTracker : AbstractAchievementTracker
	{
		public LavaCloseBoostTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement,dispatcher) {
			AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
		}
		void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "TotalBoostsCollected"){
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
