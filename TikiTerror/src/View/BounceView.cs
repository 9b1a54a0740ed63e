/*
 * A blank view used between two views. When its play-in completes it clears the UI font cache and
 * culls unused images, then waits three frames. Only after that does it call the factory and set
 * the new view, so the target view is built after the cleanup. Disposal drops the factory
 * reference.
 */
using System;

using elsavex.View;
using elsavex.HighLevel.UI.Control;

using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;

namespace TikiTerror.View
{
	public class BounceView : BaseView
	{
		private Func<BaseView> createTargetView;

		public BounceView(Func<BaseView> createTargetView)
			: base(ViewManager.BlankScene, ViewManager.BlankUIScene, null)
		{
			this.createTargetView	= createTargetView;
			OnPlayInComplete		+= HandleOnPlayInComplete;
		}

		private void HandleOnPlayInComplete(object sender, EventArgs e)
		{
			UIFont.ClearCache();
			ImageAssetTracker.CullUnusedImages();

			new DelayFramesExecutor(3, onHoldViewTimeComplete).Start();
		}

		private void onHoldViewTimeComplete()
		{
			nextView();
		}

		private void nextView()
		{
			BaseView newView	= createTargetView();
			ViewManager.SetView(newView);
		}

		protected override void disposeManaged()
		{
			createTargetView	= null;

			base.disposeManaged();
		}
	}
}
