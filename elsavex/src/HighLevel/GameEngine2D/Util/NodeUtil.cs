/*
 * Pauses or resumes a node's scheduler and actions along with its descendants, down to a limited
 * depth.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace elsavex.HighLevel.GameEngine2D.Util
{
    public static class NodeUtil
    {
        public static void PauseNodeAndChildrenSchedulerAndActions(Node target, uint depth)
        {
            target.PauseSchedulerAndActions();
            target.Children.ForEach(child =>
            {
                // With depth 0 only the target and its direct children are affected; with depth 1
                // the grandchildren are reached too, so depth n covers n + 2 levels.
                if (depth > 0)
                {
                    PauseNodeAndChildrenSchedulerAndActions(child, depth - 1);
                }
                else
                {
                    child.PauseSchedulerAndActions();
                }
            });
        }

        /// <summary>
        /// Mirrors the pause method level for level, so the same depth resumes exactly the nodes it
        /// paused.
        /// </summary>
        public static void ResumeNodeAndChildrenSchedulerAndActions(Node target, uint depth)
        {
            target.ResumeSchedulerAndActions();
            target.Children.ForEach(child =>
            {
                if (depth > 0)
                {
                    ResumeNodeAndChildrenSchedulerAndActions(child, depth - 1);
                }
                else
                {
                    child.ResumeSchedulerAndActions();
                }
            });
        }

    }
}
