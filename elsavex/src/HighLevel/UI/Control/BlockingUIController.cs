/*
 * Blocks touches that land on a widget: while it is blocking, its touch handler sets
 * TouchManager's SkipThisFrame flag.
 */
using Sce.PlayStation.HighLevel.UI;
using elsavex.HighLevel.Input;

namespace elsavex.HighLevel.UI.Control
{
	public class BlockingUIController
	{
		public Widget Display { get; private set; }
		
		public bool IsBlocking { get { return checkIsBlocking(); } }
		
		public BlockingUIController (Widget display)
		{
			Display = display;
			init();
		}

		void init ()
		{
			Display.TouchEventReceived += handleBtnTouchEventReceived;
		}

		void handleBtnTouchEventReceived (object sender, TouchEventArgs e)
		{
			if (IsBlocking) {
				TouchManager.Instance.SkipThisFrame = true;
			}
		}

		/// <summary>
		/// Subclasses can override this; by default a visible display blocks.
		/// </summary>
		protected virtual bool checkIsBlocking ()
		{
			return Display.Visible;
		}
	}
}
