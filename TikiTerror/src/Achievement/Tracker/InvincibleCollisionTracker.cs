/*
 * Completes the achievement when the user's TotalInvincibleCollisions stat reaches the
 * CollisionCount param. It reacts only to PropertyChanged events naming that stat and compares the
 * current total with a target parsed once at construction; cleanup detaches the listener.
 */
using TikiTerror.Config;
using System.ComponentModel;
using TikiTerror.Core;

namespace TikiTerror.Achievement.Tracker
{
	public class InvincibleCollisionTracker : AbstractAchievementTracker
	{
		public InvincibleCollisionTracker (AchievementVO achievement,AchievementDispatcher dispatcher) : base(achievement, dispatcher) {
			AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
			parseParams();
		}

		private uint targetCollisionCount;
		void parseParams(){
			// uint.Parse throws on a negative or non-numeric CollisionCount, so construction fails
			// for such params.
			targetCollisionCount = uint.Parse(Achievement.Params["CollisionCount"]);
		}
		void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "TotalInvincibleCollisions"){
				checkIfComplete();
			}
		}
		void checkIfComplete(){
			if(AppManager.User.Stats.TotalInvincibleCollisions >= targetCollisionCount){
				completeAndCleanup();
			}
		}
		protected override void cleanup()
		{
			AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
		}
		
	}
}
