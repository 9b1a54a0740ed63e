/*
 * Presents the achievement rows in a scrolling list and raises OnBack when the back button is
 * tapped. The constructor builds the widgets through InitializeWidget and then hands the panels
 * and back button to a DialogAnimationControl. InitAchievementList must be called afterwards to
 * give the list its row count and its item updater, which fills each row from the stored list by
 * row index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using elsavex.Util;
using TikiTerror.UI.Control;
using elsavex.Audio;




namespace TikiTerror.UI
{
    public partial class AchievementsUIScene : Scene
    {
        /// <summary>
        /// 戻るボタンが押された時に発生するイベントです。
        /// </summary>
        public event EventHandler OnBack
        {
            // Adds the handler without a lock: the combined delegate is stored only if m_onBack
            // still holds the value it was built from, otherwise the loop retries with the newer
            // value, so a concurrent subscription is not lost.
            add
            {
                EventHandler handler = m_onBack;
                EventHandler expectedHandler;
                do
                {
                    expectedHandler = handler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(expectedHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref m_onBack, newHandler, expectedHandler);
                }
                while (handler != expectedHandler);
            }
            // Uses the same compare-and-swap retry as add, built with Delegate.Remove instead of
            // Delegate.Combine.
            remove
            {
                EventHandler handler = m_onBack;
                EventHandler expectedHandler;
                do
                {
                    expectedHandler = handler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(expectedHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref m_onBack, newHandler, expectedHandler);
                }
                while (handler != expectedHandler);
            }
        }

        /// <summary>
        /// AchievementsUISceneのコンストラクタです。
        /// </summary>
        public AchievementsUIScene()
        {
            // This must run first, because every widget field used below is created there.
            this.InitializeWidget();
            // titleImg is drawn above the list and in landscape covers the whole inner panel, so
            // it is set not to respond to touch.
            this.titleImg.TouchResponse = false;
            new SimpleButtonController(backBtn);

            dialogAnim = new DialogAnimationControl(
                             Panel_1,
                             leafPanel,
                             blackOverlayPanel,
                             new Button[]{
                                   backBtn
                                             },
                             true
                             );

            this.addBtnListeners();

        }

        public void InitAchievementList(List<TikiTerror.Achievement.AchievementVO> achiev)
        {
            achievements = achiev;
            // Gives the list one section with a row per achievement, counted at this call; for
            // example, 12 achievements give rows 0 to 11.
            this.achievementList.Sections = new ListSectionCollection()
						   {
							   new ListSection ("Section", achievements.Count)
						   };
            this.achievementList.SetListItemUpdater(this.onUpdateListItem);

        }

        private List<TikiTerror.Achievement.AchievementVO> achievements;

        private void onUpdateListItem(ListPanelItem item)
        {
            // The cast holds because InitializeWidget registers AchievementsListPanelItem.Creator
            // as the list's item creator.
            AchievementsListPanelItem listItem = (AchievementsListPanelItem)item;
            listItem.SetAchievement(achievements[listItem.Index]);
        }

        private void addBtnListeners()
        {
            backBtn.ButtonAction += this.HandleBackBtnButtonAction;
        }
        private void removeBtnListeners()
        {
            backBtn.ButtonAction -= this.HandleBackBtnButtonAction;
        }
        private void HandleBackBtnButtonAction(object sender, TouchEventArgs e)
        {
            elsavex.Util.EventUtil.NotifyEvent(m_onBack, this);
        }

        private EventHandler m_onBack;

    }
    


     
}
