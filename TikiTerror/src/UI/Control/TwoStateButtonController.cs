/*
 * Presents a boolean as two stacked buttons, with only the one that matches the state visible.
 * Tapping the visible button flips the state, swaps which button is visible and raises
 * OnStateChanged.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using elsavex.Util;

namespace TikiTerror.UI.Control
{
	public class TwoStateButtonController
	{
		#region events

		public event EventHandler OnStateChanged;

		#endregion events
		#region properties

		public bool IsOn {
			get {
				return isOn;
			}
			set {
				if (value == isOn)
					return;
				
				isOn = value;
				updateState ();
				OnStateChanged.NotifyEvent (this);
			}
		}

		#endregion properties
		#region private

		bool isOn;

		Button onBtn, offBtn;

		#endregion private

		#region constructors

		public TwoStateButtonController (Button onBtn, Button offBtn)
		{
			this.onBtn = onBtn;
			this.offBtn = offBtn;
			// isOn starts false, so this assignment gets past the equality guard and wires the on
			// button. OnStateChanged is also raised here, before callers can subscribe.
			IsOn = true;
		}

		#endregion constructors

		void updateState ()
		{
			if (isOn) {
				// Only the visible button has a handler attached. The setter's guard means
				// updateState runs only on a real change, so a handler is never added twice.
				onBtn.ButtonAction += HandleOnBtnButtonAction;
				offBtn.ButtonAction -= HandleOffBtnButtonAction;

				onBtn.Visible = true;
				offBtn.Visible = false;
			} else {
				onBtn.ButtonAction -= HandleOnBtnButtonAction;
				offBtn.ButtonAction += HandleOffBtnButtonAction;

				onBtn.Visible = false;
				offBtn.Visible = true;
			}
		}

		void HandleOffBtnButtonAction (object sender, TouchEventArgs e)
		{
			IsOn = true;
		}

		void HandleOnBtnButtonAction (object sender, TouchEventArgs e)
		{
			IsOn = false;
		}
	}
}
