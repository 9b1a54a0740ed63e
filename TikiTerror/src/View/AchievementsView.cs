/*
 * Shows an achievements dialog over the given sprite scene, which it keeps, and returns to the
 * view it was opened from. The constructor filters the achievement list once. Back plays the
 * dialog out, and only when that animation completes does the view switch to returnView and play
 * itself out.
 */
using System;
using System.Collections.Generic;
using elsavex.View;
using TikiTerror.UI;
using TikiTerror.Config;
using TikiTerror.Reward;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core.Environment;
using elsavex.Core.Services;
using TikiTerror.Store;
using Sce.PlayStation.Core.Services;
using TikiTerror.Tracking;
using TikiTerror.UI.Control;

namespace TikiTerror.View
{
    public class AchievementsView : BaseView
    {
        private BaseView returnView;

        public new AchievementsUIScene UI
        {
            get { return (AchievementsUIScene)base.UI; }
        }

        public AchievementsView(BaseView returnView, Sce.PlayStation.HighLevel.GameEngine2D.Scene spriteScene)
            : base(spriteScene, new AchievementsUIScene())
        {
            
            this.returnView = returnView;
            this.UI.OnBack += HandleUIOnBack;

            List<TikiTerror.Achievement.AchievementVO> values = new List<TikiTerror.Achievement.AchievementVO>();
            List<Achievement.AchievementID> completed = TikiTerror.Config.AppManager.User.CompletedAchievements;
            TikiTerror.Achievement.AchievementVO achievement;
            // Walks every AchievementID in enum order. A secret achievement is listed only once
            // the user has completed it, so an uncompleted secret one never appears.
            foreach (Achievement.AchievementID id in Enum.GetValues(typeof(Achievement.AchievementID)))
            {
                achievement = TikiTerror.Achievement.AchievementManager.GetAchievementVO(id);
                if (!achievement.IsSecret || completed.Contains(achievement.ID)) { values.Add(achievement); }
            }

            this.preserveSpriteScene = true;
            this.UI.InitAchievementList(values);
            this.UI.dialogAnim.OnPlayOutComplete += HandleUIdialogAnimOnPlayOutComplete;
        }

        protected override void doPlayIn()
        {
            UI.dialogAnim.PlayIn();
            base.doPlayIn();
        }

        private void HandleUIdialogAnimOnPlayOutComplete(object sender, EventArgs e)
        {
            // Unsubscribing first makes the view switch happen once, even if the dialog plays out
            // again later.
            UI.dialogAnim.OnPlayOutComplete -= HandleUIdialogAnimOnPlayOutComplete;
            ViewManager.SetView(returnView);
            PlayOut();
        }

        private void HandleUIOnBack(object sender, EventArgs e)
        {
            // Back does not leave directly; the switch waits until
            // HandleUIdialogAnimOnPlayOutComplete sees the play-out finish.
            UI.dialogAnim.PlayOut();
        }

        protected override void disposeManaged()
        {
            // Releases the return view reference before base disposal.
            returnView = null;
            base.disposeManaged();
        }
    }
}
