/*
 * Carries achievement completions from trackers to listeners: a tracker passes itself to
 * CompleteAchievement, which raises OnCompleteAchievement with that tracker's achievement wrapped
 * in CompleteAchievementEventArgs.
 */
using System;
using elsavex.Util;
using TikiTerror.Achievement.Tracker;

namespace TikiTerror.Achievement
{
    internal class CompleteAchievementEventArgs : EventArgs
    {
        public AchievementVO Achievement { get; private set; }

        internal CompleteAchievementEventArgs(AchievementVO achievement)
        {
            Achievement = achievement;
        }
    }

    public class AchievementDispatcher
    {
        internal event EventHandler<CompleteAchievementEventArgs> OnCompleteAchievement;

        public AchievementDispatcher()
        {

        }

        public void CompleteAchievement(AbstractAchievementTracker tracker)
        {
            // The achievement is read from the tracker at call time; listeners such as
            // AchievementsCompleteTracker re-check their own targets when this fires.
            EventUtil.NotifyEvent(OnCompleteAchievement, this, new CompleteAchievementEventArgs(tracker.Achievement));
        }
    }
}
