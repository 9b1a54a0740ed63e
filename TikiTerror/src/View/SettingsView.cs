/*
 * Edits the user's sound and tutorial settings in a dialog over a preserved sprite scene and saves
 * them on exit only if something changed. Checkboxes start from the user record, with the mute
 * flags inverted into enabled states, and each toggle writes straight back to that record and
 * marks a save as needed. Play-out saves asynchronously first when required, then plays the dialog
 * out, and calls the base play-out only after that animation completes.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using elsavex.View;
using TikiTerror.UI;
using TikiTerror.Audio;
using TikiTerror.Config;
using TikiTerror.UI.Control;
using elsavex.Audio;

namespace TikiTerror.View
{
	public class SettingsView : BaseView
	{
		private BaseView returnView;
		private AsyncSaveUserController saveController;
		/// <summary>
		/// Set by any toggle, even one switched back to its first state, so PlayOut then saves.
		/// </summary>
		private bool saveRequired;

		public new SettingsUIScene UI { get { return base.UI as SettingsUIScene; } }

		public SettingsView(BaseView returnView, Sce.PlayStation.HighLevel.GameEngine2D.Scene spriteScene)
		: base(spriteScene, new SettingsUIScene())
		{
			this.returnView = returnView;

			this.preserveSpriteScene = true;

			UI.SFXEnabledChecked = !AppManager.User.SFXMuted;
			UI.MusicEnabledChecked = !AppManager.User.MusicMuted;
			UI.TutorialChecked = AppManager.User.TutorialEnabled;

			UI.OnClose += HandleUIOnBack;
			UI.OnCredits += HandleUIOnCredits;
			UI.OnMusicToggled += HandleUIOnMusicToggled;
			UI.OnSFXToggled += HandleUIOnSFXToggled;
			UI.OnTutorialToggled += HandleUIOnTutorialToggled;
		}

		protected override void doPlayIn()
		{
			UI.dialogAnim.PlayIn();

			base.doPlayIn();
		}

		private void HandleUIOnTutorialToggled(object sender, EventArgs e)
		{
			this.saveRequired = true;
			AppManager.User.TutorialEnabled = UI.TutorialChecked;
		}

		private void HandleUIOnSFXToggled(object sender, EventArgs e)
		{
			this.saveRequired = true;
			AppManager.User.SFXMuted = !UI.SFXEnabledChecked;
		}

		private void HandleUIOnMusicToggled(object sender, EventArgs e)
		{
			this.saveRequired = true;
			AppManager.User.MusicMuted = !UI.MusicEnabledChecked;
		}

		private void HandleUIOnCredits(object sender, EventArgs e)
		{
			// Passes this view as the credits' return view and shares its sprite scene, so closing
			// the credits comes back here.
			ViewManager.SetView(new CreditsView(this, this.SpriteScene), false);
		}

		private void HandleUIOnBack(object sender, EventArgs e)
		{
			ViewManager.SetView(this.returnView);
		}

		public override void PlayOut()
		{
			if (this.saveRequired)
			{
				this.saveController = new AsyncSaveUserController();
				// The dialog play-out waits until the save calls back.
				this.saveController.Save(this.continuePlayOut);
			}
			else
			{
				continuePlayOut();
			}
		}

		private void continuePlayOut()
		{
			UI.dialogAnim.OnPlayOutComplete += HandleUIdialogAnimOnPlayOutComplete;
			UI.dialogAnim.PlayOut();
		}

		private void HandleUIdialogAnimOnPlayOutComplete(object sender, System.EventArgs e)
		{
			UI.dialogAnim.OnPlayOutComplete -= HandleUIdialogAnimOnPlayOutComplete;
			
			base.PlayOut();
		}

		protected override void disposeManaged()
		{
			returnView = null;

			// Only set when PlayOut had to save.
			if (this.saveController != null)
			{
				this.saveController.Dispose();
			}

			base.disposeManaged();
		}
	}
}
