/*
 * Completes a meta-achievement once every achievement ID listed in its "Achievements" parameter is
 * among the user's completed achievements. It checks at construction and again each time the
 * dispatcher reports another completion.
 */
using System.Linq;
using System.Collections.Generic;
using TikiTerror.Config;

namespace TikiTerror.Achievement.Tracker
{
    public class AchievementsCompleteTracker : AbstractAchievementTracker
    {
        private IEnumerable<AchievementID> targetAchievements;

        public AchievementsCompleteTracker (AchievementVO achievement, AchievementDispatcher dispatcher)
        : base(achievement, dispatcher)
        {
            // Comma-separated integers, e.g. "3,7" gives IDs 3 and 7; the Select is deferred, so
            // the string is re-split on each enumeration.
            targetAchievements = Achievement.Params["Achievements"].Split(',').Select(s => (AchievementID)System.Convert.ToInt32(s));

            dispatcher.OnCompleteAchievement += HandleDispatcherOnCompleteAchievement;

            checkComplete();
        }
        
        void HandleDispatcherOnCompleteAchievement (object sender, CompleteAchievementEventArgs e)
        {
            checkComplete();
        }

        private void checkComplete()
        {
            // For distinct target IDs, equal counts mean all were completed: targets 3,7 with
            // completed 1,3,7 intersect to 2 of 2.
            if (AppManager.User.CompletedAchievements.Intersect(targetAchievements).Count() == targetAchievements.Count())
            {
                completeAndCleanup();
            }
        }

        protected override void cleanup()
        {
            dispatcher.OnCompleteAchievement -= HandleDispatcherOnCompleteAchievement;
        }
    }
}
