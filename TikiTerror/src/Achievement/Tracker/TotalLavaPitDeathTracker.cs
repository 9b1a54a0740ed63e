/*
 * Awards an achievement when the lifetime TotalLavaPitDeaths stat reaches the count given by the
 * "DeathCount" param. Unlike the per-round distance tracker, it listens to stat changes from
 * construction until cleanup and compares the running total directly, with no baseline.
 */
using System.ComponentModel;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
    /**
     * Awards achievement when the player has died in lava pits a certain number of times.
     * 
     * Params Example:
     * {
     *      "DeathCount": "5"
     * }
     */
    public class TotalLavaPitDeathTracker : AbstractAchievementTracker
    {
        //--------------------------------------
        // PRIVATE VARIABLES
        //--------------------------------------
        
        private uint targetDeaths;
        
        //--------------------------------------
        // INITIALIZATION
        //--------------------------------------
        
        public TotalLavaPitDeathTracker(AchievementVO achievement, AchievementDispatcher dispatcher)
            : base(achievement, dispatcher)
        {
            // The check runs only when the stat changes, so a player already at or past the target
            // is not awarded until the next lava pit death.
            AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
            
            parseParams();
        }
        
        private void parseParams()
        {
            // uint.Parse throws on a negative, non-numeric or out-of-range value.
            this.targetDeaths = uint.Parse(Achievement.Params["DeathCount"]);
        }
        
        //--------------------------------------
        // STAT LISTENERS
        //--------------------------------------
        
        private void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "TotalLavaPitDeaths")
            {
                checkIfComplete();
            }
        }

        private void checkIfComplete()
        {
            // Example: target 5, the stat rises from 4 to 5, and 5 >= 5 completes the achievement.
            if(AppManager.User.Stats.TotalLavaPitDeaths >= targetDeaths)
            {
                completeAndCleanup();
            }
        }
        
        //--------------------------------------
        // CLEANUP
        //--------------------------------------
        
        protected override void cleanup()
        {
            // Detaches the only subscription this tracker makes, so no further stat changes reach
            // it.
            AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
        }
    }
}
