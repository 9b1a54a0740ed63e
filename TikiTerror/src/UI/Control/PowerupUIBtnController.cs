/*
 * Wraps a powerup button and its count label, handling the enabled look, touch response and a
 * timed cooldown. InitPowerupButtons builds one controller per slotted powerup. Taps raise
 * OnPowerupBtnActivate only when the button is enabled and no cooldown is running. StartCooldown
 * dims the button until a DelayedExecutor fires, then updateState restores the button's
 * appearance.
 */
using System;
using elsavex.HighLevel.UI.Control;
using Sce.PlayStation.HighLevel.UI;
using TikiTerror.Powerup;
using elsavex.Util;
using TikiTerror.Core;

namespace TikiTerror.UI.Control
{
	public class PowerupUIBtnController : BlockingUIController
	{

		public static PowerupUIBtnController[] InitPowerupButtons (Button[] btns, 
		                                                           Label[] countLabels,
		                                                           PowerupType[] slottedPowerups)
		{
			// The array has one entry per button; entries past the end of slottedPowerups stay
			// null.
			PowerupUIBtnController[] btnControllers = new PowerupUIBtnController[btns.Length];

			using (PowerupBtnTemplate bgTmpl = new PowerupBtnTemplate ()) {
				for (int i = 0; i < btnControllers.Length; i++) {
					
					// Buttons beyond the slotted powerups are hidden and disabled, and they get no
					// controller.
					if (slottedPowerups.Length <= i) {
						// Disable buttons that aren't activated yet
						btns [i].Visible = false;
						btns [i].Enabled = false;
						countLabels [i].Visible = false;
						continue;
					}
					
					PowerupType curPowerupType = slottedPowerups [i];
					PowerupUIBtnController btnController = btnControllers [i] =
						new PowerupUIBtnController (btns [i], countLabels [i], curPowerupType);

					bgTmpl.ApplyPowerupTypeToButton (btnController.Btn, curPowerupType);

				}
			}
			
			return btnControllers;
		}

		#region public properties

		public bool TouchResponse {
			get { return touchResponse; }
			set {
				touchResponse = value;
				updateState ();
			}
		}

		public event EventHandler OnPowerupBtnActivate;


		bool touchResponse;
		/// <summary>
		/// The wrapped display widget is always the Button passed to the constructor.
		/// </summary>
		public Button Btn { get { return (Button)Display; } }

		public bool Enabled {
			get { return Display.Enabled; }
			set {
				if (value != Display.Enabled) {
					Display.Enabled = value;
					updateState ();
				}
			}
		}

		public PowerupType PowerupType { get; private set; }

		#endregion public properties
		
		public PowerupUIBtnController (Button btn, Label countTxt, PowerupType powerupType) : base(btn)
		{
			this.countTxt = countTxt;
			PowerupType = powerupType;
			Display.Focusable = false;
			// This only runs updateState if the button started disabled; the updateState call at
			// the end covers the other case.
			Enabled = true;
			touchResponse = true;
			Btn.ButtonAction += handleBtnButtonAction;
			Label label = countTxt;
			label.Font.FileName = "/Application/assets/font/walibi-holland.ttf";
			label.TouchResponse = false;
			updateState ();
		}

		public void SetCount (int count)
		{
			// Any count of 100 or more is shown as "99+".
			countTxt.Text = count < 100 ? count.ToString () : "99+";
		}

		#region private properties

		Label countTxt;
		 

		#endregion private properties

		#region private methods

		void handleBtnButtonAction (object sender, TouchEventArgs e)
		{
			// Taps made during a cooldown are ignored.
			if (Enabled && cooldownDelay == null) {
				OnPowerupBtnActivate.NotifyEvent (this);
			}
		}

		public void StartCooldown ()
		{
			if (Enabled && cooldownDelay == null) {
				// Cooldown time is scaled by 1000 for DelayedExecutor.
				cooldownDelay = new DelayedExecutor (GameConstants.POWERUP_COOLDOWN_TIME * 1000, onCooldownComplete);
				cooldownDelay.Start ();
				// Not touch-responsive until cooldown has finished
				Btn.Alpha = 0.25f;
				// greyed out
			} else if (cooldownDelay != null) {
				// Calling this again during a cooldown extends it by one more full period instead
				// of restarting it.
				cooldownDelay.Time += GameConstants.POWERUP_COOLDOWN_TIME * 1000;
			}
		}

		DelayedExecutor cooldownDelay;

		void onCooldownComplete ()
		{
			cooldownDelay = null;
			// Clearing the executor is what allows taps and new cooldowns again.
			updateState ();
		}
		
		void updateState ()
		{
			float a = Enabled ? 1 : 0.3f;

			countTxt.Alpha = a;
			Btn.Alpha = a;
			Btn.Enabled = Enabled;
			// ExtraLives buttons are never touch-responsive, whatever the Enabled or TouchResponse
			// values are.
			Btn.TouchResponse = Enabled && PowerupType != PowerupType.ExtraLives && touchResponse;
		}

		#endregion private methods
	}
}
