/*
 * Base for tutorial dialogs that close on any touch, whether inside or outside the dialog, by
 * calling Hide. After the first Shown, the children stop taking touches so taps reach the dialog.
 * The first Hiding unhooks the touch and hiding handlers, so each of these runs at most once per
 * instance.
 */
namespace TikiTerror.UI.Base
{

	using Sce.PlayStation.Core.Environment;
	using Sce.PlayStation.HighLevel.UI;

	public abstract class TutorialDialog : Dialog
	{
		public TutorialDialog(Effect showEffect, Effect hideEffect) : base(showEffect, hideEffect)
		{
			this.HideOnTouchOutside = true;

			this.TouchResponse = true;

			TouchEventReceived += HandleHandleTouchEventReceived;
			Shown += HandleHandleShown;
			Hiding += HandleHandleHiding;
		}

		void HandleHandleShown (object sender, System.EventArgs e)
		{
			Shown -= HandleHandleShown;
			
			foreach(Widget child in Children)
				child.TouchResponse = false;
		}

		void HandleHandleHiding (object sender, DialogEventArgs e)
		{
			cleanup();
		}

		void HandleHandleTouchEventReceived (object sender, TouchEventArgs e)
		{
			this.Hide();
		}

		void cleanup()
		{
			Hiding -= HandleHandleHiding;
			TouchEventReceived -= HandleHandleTouchEventReceived;
		}
	}
}
