/*
 * Completes once the user's lifetime TotalGlideDistance stat reaches the "Distance" parameter. It
 * re-checks only when the stats object reports that property changed.
 */
using System.ComponentModel;
using TikiTerror.Config;
using TikiTerror.Powerup;

namespace TikiTerror.Achievement.Tracker
{
    public class TotalGlideDistance : AbstractAchievementTracker
    {
        private uint targetDistance;

        public TotalGlideDistance (AchievementVO achievement, AchievementDispatcher dispatcher)
        : base (achievement, dispatcher)
        {
            // No check runs at construction, so a distance already at the target completes only
            // after TotalGlideDistance next changes.
            AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;

            parseParams();
        }

        private void parseParams()
        {
            targetDistance = uint.Parse(Achievement.Params["Distance"]);
        }
        
        void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TotalGlideDistance")
            {
                checkIfComplete();
            }
        }

        private void checkIfComplete()
        {
            // Inclusive: a target of 500 completes at exactly 500.
            if (AppManager.User.Stats.TotalGlideDistance >= targetDistance)
            {
                completeAndCleanup();
            }
        }

        protected override void cleanup()
        {
            AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
        }
    }
}
