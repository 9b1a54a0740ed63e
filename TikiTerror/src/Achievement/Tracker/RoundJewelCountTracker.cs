/*
 * Measures jewels collected within a single round. Each time a new game starts, the tracker stores
 * the user's lifetime jewel total as a baseline and starts listening to the user's stats. Whenever
 * TotalJewelsCollected changes, it compares the gain since that baseline with the target read from
 * the achievement's "JewelCount" parameter. When the game ends it stops listening, so only jewels
 * picked up during a round count. cleanup detaches every handler this class adds.
 */
using System;
using System.ComponentModel;
using TikiTerror.Config;
using TikiTerror.Core;

namespace TikiTerror.Achievement.Tracker
{
    /// <summary>
    /// Tracks whether in the round a user collected a certain amount of jewels.
    /// </summary>
    public class RoundJewelCountTracker : AbstractAchievementTracker
    {
        /// <summary>
        /// Jewels needed in one round, parsed once at construction.
        /// </summary>
        private uint targetJewels;
        /// <summary>
        /// Lifetime total captured at round start, used as the zero point for this round's count.
        /// </summary>
        private uint gameStartTotalJewels;

        public RoundJewelCountTracker(AchievementVO achievement, AchievementDispatcher dispatcher) :
            base(achievement, dispatcher)
        {
            // Subscribed for the tracker's lifetime, not per round; cleanup removes both handlers.
            TikiState.Instance.Dispatcher.OnNewGameStarted += HandleTikiStateInstanceDispatcherOnNewGameStarted;
            TikiState.Instance.Dispatcher.OnGameEnded += HandleTikiStateInstanceDispatcherOnGameEnded;

            // A negative or non-numeric "JewelCount" value makes uint.Parse throw, so construction
            // fails.
            this.parseParams();
        }

        void HandleTikiStateInstanceDispatcherOnNewGameStarted(object sender, EventArgs e)
        {
            AppManager.User.Stats.PropertyChanged += this.HandleAppManagerUserStatsPropertyChanged;
            // Example: the user starts the round with 500 lifetime jewels and the target is 100,
            // so completion fires once the total reaches 600.
            this.gameStartTotalJewels = AppManager.User.Stats.TotalJewelsCollected;
        }

        void HandleTikiStateInstanceDispatcherOnGameEnded(object sender, EventArgs e)
        {
            // Stops counting between rounds, so jewels gained outside a game never advance this
            // achievement.
            AppManager.User.Stats.PropertyChanged -= this.HandleAppManagerUserStatsPropertyChanged;
        }

        private void parseParams()
        {
            this.targetJewels = uint.Parse(Achievement.Params["JewelCount"]);
        }

        void HandleAppManagerUserStatsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other stats properties also raise PropertyChanged; only the jewel total is relevant.
            if (e.PropertyName == "TotalJewelsCollected")
            {
                this.checkIfComplete();
            }
        }

        private void checkIfComplete()
        {
            // Gain this round is the current total minus the start-of-round baseline; reaching the
            // target exactly also completes.
            if ((AppManager.User.Stats.TotalJewelsCollected - this.gameStartTotalJewels) >= this.targetJewels)
            {
                this.completeAndCleanup();
            }
        }

        // --------------------------------------------
        // OVERRIDES
        // --------------------------------------------
        #region AbstractAchievementTracker Overrides

        protected override void cleanup()
        {
            TikiState.Instance.Dispatcher.OnNewGameStarted -= HandleTikiStateInstanceDispatcherOnNewGameStarted;
            TikiState.Instance.Dispatcher.OnGameEnded -= HandleTikiStateInstanceDispatcherOnGameEnded;

            // Also covers a round still in progress, and removing a handler that is not attached
            // has no effect.
            AppManager.User.Stats.PropertyChanged -= this.HandleAppManagerUserStatsPropertyChanged;
        }

        #endregion
    }
}
