/*
 * Completes once the user's lifetime TotalSlideDistance stat reaches the "Distance" parameter. It
 * re-checks only when the stats object reports that property changed.
 */
using System.ComponentModel;
using TikiTerror.Config;
using TikiTerror.Powerup;

namespace TikiTerror.Achievement.Tracker
{
    public class TotalSlideDistance : AbstractAchievementTracker
    {
        private uint targetDistance;

        public TotalSlideDistance (AchievementVO achievement, AchievementDispatcher dispatcher)
        : base (achievement, dispatcher)
        {
            // No check runs at construction, so a distance already at the target completes only
            // after TotalSlideDistance next changes.
            AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;

            parseParams();
        }

        private void parseParams()
        {
            targetDistance = uint.Parse(Achievement.Params["Distance"]);
        }
        
        void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TotalSlideDistance")
            {
                checkIfComplete();
            }
        }

        private void checkIfComplete()
        {
            // Inclusive: a target of 300 completes at exactly 300.
            if (AppManager.User.Stats.TotalSlideDistance >= targetDistance)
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
