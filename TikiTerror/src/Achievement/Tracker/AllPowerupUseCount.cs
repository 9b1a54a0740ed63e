/*
 * Completes when every powerup type has been used at least "UseCount" times, either over the
 * user's lifetime or, with "InSingleGame" set, within one game. In single-game mode it adds each
 * type's lifetime count at the time targets are set to the goal. That lets the same comparison of
 * lifetime counts against targetUseCounts serve both modes. Targets are recomputed on each new
 * game, and checks run through the base tracker's count change events.
 */
using TikiTerror.Config;
using System.Collections.Generic;
using TikiTerror.Powerup;
using System.Linq;
using TikiTerror.Core;
using System;

namespace TikiTerror.Achievement.Tracker
{
    public class AllPowerupUseCount : AbstractPowerupTracker
    {
        private bool inSingleGame;
        private int powerupTypeCount;

        // to share code with the single game use count, the target useCount array holds
        // the compound use count for a single game (total + current)
        // this way we can just compare current single game use count w/ target compound use count
        private uint[] targetUseCounts;

        public AllPowerupUseCount (AchievementVO achievement, AchievementDispatcher dispatcher)
        : base (achievement, dispatcher)
        {
            parseParams();
        }

        private void parseParams()
        {
            // A missing key means lifetime mode.
            inSingleGame = Achievement.Params.ContainsKey("InSingleGame") && bool.Parse(Achievement.Params["InSingleGame"]);

            IEnumerable<PowerupType> types = PowerupTypeExtensions.GetAll();
            powerupTypeCount = types.Count();
            // Indexed by casting the loop index to PowerupType, so it covers type values 0 through
            // powerupTypeCount - 1.
            targetUseCounts = new uint[powerupTypeCount];

            setTargetUseCounts();

            if (inSingleGame)
            {
                TikiState.Instance.Dispatcher.OnNewGameStarted += HandleDispatcherOnNewGameStarted;
            }
        }

        private void setTargetUseCounts()
        {
            uint singleGameUseCount = uint.Parse(Achievement.Params["UseCount"]);

            Dictionary<PowerupType, uint> currentPowerupUseCounts = AppManager.User.Stats.PowerupUseCount;
            for (int i = 0; i < powerupTypeCount; i++)
            {
                // Example: UseCount 5 in single-game mode with 12 recorded uses of type 2 gives a
                // target of 17 at index 2. In lifetime mode, or for a type with no entry, the
                // target is just 5.
                targetUseCounts[i] = (uint)(singleGameUseCount +
                                            (inSingleGame && currentPowerupUseCounts != null && currentPowerupUseCounts.ContainsKey((PowerupType) i) ? currentPowerupUseCounts[(PowerupType) i]
                                                                                                                                                      : 0));

            }
        }

        private void HandleDispatcherOnNewGameStarted (object sender, EventArgs e)
        {
            setTargetUseCounts();
        }
        protected override void checkIfComplete()
        {
            if (powerupUseCountSubscribed)
            {
                Dictionary<PowerupType, uint> currentUsages = AppManager.User.Stats.PowerupUseCount;
                // The count test makes any type missing from the dictionary block completion; each
                // present type must then reach the target at its own index.
                if (currentUsages.Count == powerupTypeCount && currentUsages.All(pair => pair.Value >= targetUseCounts[(int)pair.Key]))
                {
                    completeAndCleanup();
                }
            }
        }

        protected override void cleanup()
        {
            if (inSingleGame)
            {
                TikiState.Instance.Dispatcher.OnNewGameStarted -= HandleDispatcherOnNewGameStarted;
            }

            base.cleanup();
        }
    }

}
