/*
 * Completes once the combined uses of all powerup types reach the "UseCount" parameter, with
 * checks driven by the base tracker's count change events.
 */
using TikiTerror.Config;
using TikiTerror.Powerup;
using System.Linq;

namespace TikiTerror.Achievement.Tracker
{
    public class TotalPowerupUseCount : AbstractPowerupTracker
    {
        private uint targetUseCount;

        public TotalPowerupUseCount (AchievementVO achievement, AchievementDispatcher dispatcher)
        : base (achievement, dispatcher)
        {
            parseParams();
        }

        private void parseParams()
        {
            targetUseCount = uint.Parse(Achievement.Params["UseCount"]);
        }

        protected override void checkIfComplete()
        {
            if (powerupUseCountSubscribed)
            {
                // Summed as long so adding several uint counts cannot wrap; e.g. counts 3 and 4
                // give 7, which meets a target of 7.
                long useCount = AppManager.User.Stats.PowerupUseCount.Values.Sum(uses => (long)uses); 
                if (useCount >= targetUseCount)
                {
                    completeAndCleanup();
                }
            }
        }
    }
}
