using System.Collections.Generic;
using elsavex.Core;
using elsavex.View;
using TikiTerror.UI;
using elsavex.Util;
using TikiTerror.Config;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TikiTerror.Achievement
{
	/// <summary>
	/// Queues earned achievements and shows them one at a time on whichever view is current, moving
	/// the single banner panel between views.
	/// </summary>
	public class AchievementNoticeController : BaseDisposable
	{
		private AchievementEarnedPanel ui;
		private BaseView currentAttach;
		
		private Queue<AchievementVO> pendingNotices;
		
		public AchievementNoticeController ()
		{
			pendingNotices = new Queue<AchievementVO>();
			
			// Nothing is attached until the first view change, so notices enqueued before then
			// wait in the queue.
			ViewManager.OnViewChange += HandleViewManagerOnViewChange;
		}
		
		/// <summary>
		/// This function is called by anyone who wants to display an achievement earned
		/// placed it in the queue if not ready and display at the end of current view's update cycle
		/// Prepare AchievementInfoVO first and enqueue it.
		/// </summary>
		/// <param name="vo">Vo.</param>
		public void EnqueueAchievementNotice(AchievementVO vo) {
			pendingNotices.Enqueue(vo);
		}

		void HandleViewManagerOnViewChange (object sender, ViewChangeEventArgs e)
		{
			// first time? nope. create it. that's it
			if (ui == null) {
				// One panel is made lazily and reused across every view.
				ui = new TikiTerror.UI.AchievementEarnedPanel ();
			}
			
			attachTo( e.NewView );
		}
		
		private void attachTo ( BaseView view )
		{
			// remove old if it's not null, to make sure we don't double attach
			if (currentAttach != null) {
				// Detaching from the old view first keeps the panel in one tree and stops the old
				// view's updates from dequeuing notices.
				currentAttach.UI.RootWidget.RemoveChild( ui );
				currentAttach.UI.Updated -= HandleCurrentAttachUIUpdated;
			}
			
			currentAttach = view;
			
			// A null new view leaves the panel detached, and notices stay queued until a view
			// appears.
			if (currentAttach != null) {
				// attach root widget
				currentAttach.UI.RootWidget.AddChildLast( ui );
				currentAttach.UI.Updated += HandleCurrentAttachUIUpdated;
			}
		}

		void HandleCurrentAttachUIUpdated (object sender, Sce.PlayStation.HighLevel.UI.UpdateEventArgs e)
		{
			// At most one notice is dequeued per update, and only when the panel has finished the
			// previous one.
			if (ui.IsReady
			    && pendingNotices.Count > 0) {
				ui.ShowAchievement(pendingNotices.Dequeue());
			}
		}


		protected override void disposeManaged ()
		{
			// Unhooked in the managed phase so no view change recreates the panel after it is
			// disposed below.
			ViewManager.OnViewChange -= HandleViewManagerOnViewChange;
			attachTo( null );
			
			base.disposeManaged ();
		}

		protected override void disposeUnManaged ()
		{
			Common.DisposeAndNullify<AchievementEarnedPanel>(ref ui);
			
			base.disposeUnManaged ();
		}
	}
}
