/*
 * Watches the user's powerup use counts for subclasses and calls their checkIfComplete when those
 * counts change. It listens on the stats object for the PowerupUseCount property being replaced,
 * and on the current PowerupUseCount object for its own change events. When the property is
 * replaced, it moves that inner subscription from the old object to the new one.
 * powerupUseCountSubscribed tells subclasses whether a count object is being watched, and cleanup
 * removes both subscriptions.
 */
using System.ComponentModel;
using TikiTerror.Config;
using TikiTerror.Powerup;

namespace TikiTerror.Achievement.Tracker
{
    public abstract class AbstractPowerupTracker : AbstractAchievementTracker
    {
        protected bool powerupUseCountSubscribed {
            get;
            private set;
        }

        private INotifyPropertyChanged subscribedPowerupUseCount;

        public AbstractPowerupTracker (AchievementVO achievement, AchievementDispatcher dispatcher)
        : base(achievement, dispatcher)
        {
            AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
            // Stats may have no PowerupUseCount yet; then this stays false until the stats raise a
            // "PowerupUseCount" change and a non-null object is found.
            powerupUseCountSubscribed = trySubscribePowerupUseCount();
        }

        private bool trySubscribePowerupUseCount()
        {
            if (AppManager.User.Stats.PowerupUseCount != null)
            {
                subscribedPowerupUseCount = AppManager.User.Stats.PowerupUseCount;
                subscribedPowerupUseCount.PropertyChanged += HandleAppManagerUserStatsPowerupUseCountPropertyChanged;
                return true;
            }

            return false;
        }

        void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PowerupUseCount")
            {
                if (powerupUseCountSubscribed)
                {
                    // Detaches from the object still held in subscribedPowerupUseCount, so a
                    // replaced count object no longer triggers checks.
                    subscribedPowerupUseCount.PropertyChanged -= HandleAppManagerUserStatsPowerupUseCountPropertyChanged;
                }
                powerupUseCountSubscribed = trySubscribePowerupUseCount();
                
                // Runs even when the new value is null; subclasses test powerupUseCountSubscribed
                // before reading the counts.
                checkIfComplete();
            }
        }
        
        void HandleAppManagerUserStatsPowerupUseCountPropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            checkIfComplete();
        }

        protected abstract void checkIfComplete();

        protected override void cleanup()
        {
            AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
            if (powerupUseCountSubscribed)
            {
                subscribedPowerupUseCount.PropertyChanged -= HandleAppManagerUserStatsPowerupUseCountPropertyChanged;
            }
        }
    }
}
