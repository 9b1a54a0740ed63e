/*
 * Awards an achievement once the distance covered within a single game reaches a target read from
 * the achievement's "Distance" param. The constructor subscribes to the game start and game end
 * events. At each game start it records the player's cumulative TotalTravelDistance and starts
 * listening to stat changes, and at game end it stops listening. Every TotalTravelDistance change
 * compares the distance since that baseline with the target and calls completeAndCleanup, whose
 * cleanup override removes all three subscriptions.
 */
using System;
using System.ComponentModel;
using TikiTerror.Config;
using TikiTerror.Core;

namespace TikiTerror.Achievement.Tracker
{
    /**
     * Awards achievement when the player travels a certain distance in a single game session.
     * 
     * Params Example:
     * {
     *      "Distance": "10000"
     * }
     */
    public class RoundDistanceTracker : AbstractAchievementTracker
    {
        //--------------------------------------
        // PRIVATE VARIABLES
        //--------------------------------------
        
        private uint targetDistance;
        /// <summary>
        /// Cumulative travel distance captured at the start of the current game; subtracting it
        /// from the live total gives the distance covered this round.
        /// </summary>
        private uint gameStartTotalDistance;
        
        //--------------------------------------
        // INITIALIZATION
        //--------------------------------------
        
        public RoundDistanceTracker(AchievementVO achievement, AchievementDispatcher dispatcher)
            : base(achievement, dispatcher)
        {
            TikiState.Instance.Dispatcher.OnNewGameStarted += HandleTikiStateInstanceDispatcherOnNewGameStarted;
            TikiState.Instance.Dispatcher.OnGameEnded += HandleTikiStateInstanceDispatcherOnGameEnded;
            
            parseParams();
        }

        private void HandleTikiStateInstanceDispatcherOnNewGameStarted (object sender, EventArgs e)
        {
            // The stat listener is attached per game and removed at game end, so distance changes
            // outside a game are never checked.
            AppManager.User.Stats.PropertyChanged += HandleAppManagerUserStatsPropertyChanged;
            gameStartTotalDistance = AppManager.User.Stats.TotalTravelDistance;
        }

        private void HandleTikiStateInstanceDispatcherOnGameEnded (object sender, EventArgs e)
        {
            AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
        }

        private void parseParams()
        {
            // uint.Parse throws if the value is not a non-negative integer or exceeds
            // uint.MaxValue, which makes construction fail.
            this.targetDistance = uint.Parse(Achievement.Params["Distance"]);
        }
        
        //--------------------------------------
        // STAT LISTENERS
        //--------------------------------------
        
        private void HandleAppManagerUserStatsPropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "TotalTravelDistance")
            {
                checkIfComplete();
            }
        }

        private void checkIfComplete()
        {
            // Example: baseline 12000, current total 22500, target 10000 gives 10500 >= 10000, so
            // the achievement completes mid-game.
            if(AppManager.User.Stats.TotalTravelDistance - gameStartTotalDistance >= targetDistance)
            {
                completeAndCleanup();
            }
        }
        
        //--------------------------------------
        // CLEANUP
        //--------------------------------------
        
        protected override void cleanup()
        { 
            TikiState.Instance.Dispatcher.OnNewGameStarted -= HandleTikiStateInstanceDispatcherOnNewGameStarted;
            TikiState.Instance.Dispatcher.OnGameEnded -= HandleTikiStateInstanceDispatcherOnGameEnded;
            // Also detaches the stat listener, because completion happens while a game is running
            // and the listener is still attached.
            AppManager.User.Stats.PropertyChanged -= HandleAppManagerUserStatsPropertyChanged;
        }
    }
}
