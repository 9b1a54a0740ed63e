/*
 * Shows the last daily return reward as a dialog and moves the jewel total from its value before
 * the reward to the current one. The constructor sets the pre-reward total. Once the view's
 * play-in completes, the total is set to the full amount and, for a recent win, the reward sound
 * plays. Close plays the dialog out and then returns to returnView. Buy Jewels opens BuyJewelsView
 * with this view as its return target.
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
    public class DailyRewardsView : BaseView
    {
        private bool isRecentWin = false;
        private BaseView returnView;

        public new DailyRewardsUIScene UI
        {
            get { return (DailyRewardsUIScene)base.UI; }
        }

        public DailyRewardsView(BaseView returnView, bool isRecentWin, Sce.PlayStation.HighLevel.GameEngine2D.Scene spriteScene)
            : base(spriteScene, new DailyRewardsUIScene(), null)
        {
            this.returnView = returnView;
            this.isRecentWin = isRecentWin;
            DailyReturnReward reward = AppManager.User.LastRewardEarned;
            UI.SetReward(reward);
            // Subtracts the reward so the starting total leaves it out: with 50 jewels and a
            // reward of 10, the dialog first shows 40.
            UI.SetTotalJewels(
                AppManager.User.Inventory.Jewels - reward.TotalJewelsEarned,
                true
            );
            UI.SetConsecutiveDays(AppManager.User.Stats.ConsecutiveDaysPlayed);

            UI.OnClose += HandleUIOnClose;
            UI.OnBuyJewels += HandleUIOnBuyJewels;

            this.preserveSpriteScene = true;

            this.OnPlayInComplete += HandleOnPlayInComplete;

            UI.dialogAnim.OnPlayOutComplete += HandleUIdialogAnimOnPlayOutComplete;

        }

        protected override void doPlayIn()
        {
            // Unlike AchievementsView, base.doPlayIn runs before the dialog animation starts.
            base.doPlayIn();
            UI.dialogAnim.PlayIn();
        }

        private void HandleOnPlayInComplete(object sender, EventArgs e)
        {
            // Unsubscribed at once so the total update and the sound run on the first play-in
            // only; here the 40 from the example becomes 50.
            this.OnPlayInComplete -= HandleOnPlayInComplete;
            UI.SetTotalJewels(
                AppManager.User.Inventory.Jewels
            );
            
            if(isRecentWin)
            {
                UI.PlayRewardSound(AppManager.User.LastRewardEarned);
            }
        }

        private void HandleUIdialogAnimOnPlayOutComplete(object sender, EventArgs e)
        {
            // Removed before switching so a later play-out does not switch views again.
            UI.dialogAnim.OnPlayOutComplete -= HandleUIdialogAnimOnPlayOutComplete;
            ViewManager.SetView(returnView);
            PlayOut();
        }

        private void HandleUIOnClose(object sender, EventArgs e)
        {
            UI.dialogAnim.PlayOut();
        }
        
        private void HandleUIOnBuyJewels(object sender, EventArgs e)
        {
            ViewManager.SetView(new BuyJewelsView(this, SpriteScene), false);
        }
        
        protected override void disposeManaged()
        {
            returnView = null;
            base.disposeManaged();
        }
    }
}
