/*
 * Shows the credits dialog over a preserved sprite scene and, once closed, returns to the view it
 * was opened from. Closing plays the dialog out first; only when that animation completes does it
 * switch to the return view and play this view out.
 */
using System;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using elsavex.View;
using TikiTerror.UI;
using TikiTerror.Config;

namespace TikiTerror.View
{
	public class CreditsView : BaseView
	{
		private BaseView returnView;

		public new CreditsUIScene UI { get { return base.UI as CreditsUIScene; } }

		public CreditsView(BaseView returnView, Sce.PlayStation.HighLevel.GameEngine2D.Scene spriteScene)
		: base(spriteScene, new CreditsUIScene())
		{
			this.returnView = returnView;

			this.preserveSpriteScene = true;

			UI.OnClose += HandleUIOnBack;
			UI.dialogAnim.OnPlayOutComplete += HandleUIdialogAnimOnPlayOutComplete;
		}

		protected override void doPlayIn()
		{
			UI.dialogAnim.PlayIn();

			base.doPlayIn();
		}

		private void HandleUIdialogAnimOnPlayOutComplete(object sender, System.EventArgs e)
		{
			// Unhooks first so this handler runs once per play-out.
			UI.dialogAnim.OnPlayOutComplete -= HandleUIdialogAnimOnPlayOutComplete;
			
			ViewManager.SetView (this.returnView);
			
			base.PlayOut ();
		}

		private void HandleUIOnBack(object sender, EventArgs e)
		{
			UI.dialogAnim.PlayOut();
		}

		protected override void disposeManaged()
		{
			returnView = null;
			
			base.disposeManaged();
		}
	}
}
