/*
 * Completes its achievement when the player is boosting and inside a tunnel at the same time. It
 * listens to TikiState property changes from construction until cleanup.
 */
using System.ComponentModel;
using TikiTerror.Achievement;
using TikiTerror.Core;
using Sce.PlayStation.HighLevel.UI;

namespace TikiTerror.Achievement.Tracker
{
	public class BoostTunnelSlideTracker : AbstractAchievementTracker
	{
		public BoostTunnelSlideTracker (AchievementVO achievement, AchievementDispatcher dispatcher) : base(achievement, dispatcher)
		{
			TikiState.Instance.PropertyChanged += HandleTikiStateInstancePropertyChanged;
		}

		void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "TotalSlideDistance") {
				checkIfComplete ();
			}
		}

		void HandleTikiStateInstancePropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			// Either flag may be the last to turn true, so a change to either one re-checks the
			// combined condition.
			if (e.PropertyName == "IsPlayerInTunnel"
				|| e.PropertyName == "IsPlayerBoosting") {
				checkIfComplete ();
			}
		}

		void checkIfComplete ()
		{
			if (TikiState.Instance.IsPlayerBoosting
				&& TikiState.Instance.IsPlayerInTunnel)
				completeAndCleanup ();
		}

		protected override void cleanup ()
		{
			// Detaches the handler added in the constructor, so the TikiState singleton no longer
			// keeps this tracker alive or re-checks it.
			TikiState.Instance.PropertyChanged -= HandleTikiStateInstancePropertyChanged;
		}
	}
}
