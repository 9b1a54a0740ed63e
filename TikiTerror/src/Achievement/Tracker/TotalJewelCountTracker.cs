/*
 * Completes once the user's TotalJewelsCollected stat reaches the "JewelCount" parameter, checking
 * whenever the stats object reports that property changed.
 */
using System.ComponentModel;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
    public class TotalJewelCountTracker : AbstractAchievementTracker
    {
        private uint targetJewels;

        public TotalJewelCountTracker (AchievementVO achievement, AchievementDispatcher dispatcher)
        : base(achievement, dispatcher)
        {
            AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;

            // Nothing is checked here, so a total already at the target completes only after
            // TotalJewelsCollected next changes.
            parseParams();
        }

        private void parseParams()
        {
            targetJewels = uint.Parse(Achievement.Params["JewelCount"]);
        }
        
        void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TotalJewelsCollected")
            {
                checkIfComplete();
            }
        }

        private void checkIfComplete()
        {            
            // Inclusive: a target of 1000 completes at exactly 1000.
            if (AppManager.User.Stats.TotalJewelsCollected >= targetJewels)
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
