// Stand-in for the PSM host's Sce.PlayStation.HighLevel.UI Scene, Dialog and Transition: lifecycle and events, nothing drawn.
using System;

namespace Sce.PlayStation.HighLevel.UI
{
	/// <summary>
	/// A UI screen. UISystem.SetScene runs OnShowing (Showing) and OnShown (Shown); each UISystem.Update runs
	/// OnUpdate(elapsed ms) and then raises Updated.
	/// </summary>
	public class Scene
	{
		public event EventHandler<EventArgs> Showing;
		public event EventHandler<EventArgs> Shown;
		public event EventHandler<UpdateEventArgs> Updated;

		public Scene()
		{
			RootWidget = new RootWidget();
			DesignWidth = UISystem.ScreenWidth;
			DesignHeight = UISystem.ScreenHeight;
		}

		public RootWidget RootWidget { get; private set; }
		public float DesignWidth { get; set; }
		public float DesignHeight { get; set; }
		public string Title { get; set; }

		protected virtual void OnShowing()
		{
			if (Showing != null)
				Showing(this, EventArgs.Empty);
		}

		protected virtual void OnShown()
		{
			if (Shown != null)
				Shown(this, EventArgs.Empty);
		}

		protected virtual void OnUpdate(float elapsedTime)
		{
		}

		internal void RunShowing()
		{
			OnShowing();
		}

		internal void RunShown()
		{
			OnShown();
		}

		internal void RunUpdate(float elapsedTime)
		{
			OnUpdate(elapsedTime);
			if (Updated != null)
				Updated(this, new UpdateEventArgs(elapsedTime));
		}
	}

	/// <summary>
	/// Scene transitions are never used at run time (every caller passes null); present for the callers to compile.
	/// </summary>
	public abstract class Transition
	{
		public event EventHandler<EventArgs> TransitionStopped;

		protected void OnTransitionStopped()
		{
			if (TransitionStopped != null)
				TransitionStopped(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// A modal window over the scene, full screen unless sized otherwise, centred on the screen when shown.
	/// Show: Showing, then the show effect, then Shown. Hide: Hiding (a handler may set CancelHide), then the hide
	/// effect, then Hidden with Result.
	/// </summary>
	public class Dialog : Widget
	{
		private bool open;
		private bool hiding;
		private Effect runningShowEffect;
		private Effect runningHideEffect;

		public event EventHandler<EventArgs> Showing;
		public event EventHandler<EventArgs> Shown;
		public event EventHandler<DialogEventArgs> Hiding;
		public event EventHandler<DialogEventArgs> Hidden;

		public Dialog() : this(null, null)
		{
		}

		public Dialog(Effect showEffect, Effect hideEffect)
		{
			ShowEffect = showEffect;
			HideEffect = hideEffect;
			SetSize(UISystem.ScreenWidth, UISystem.ScreenHeight);
		}

		public Effect ShowEffect { get; set; }
		public Effect HideEffect { get; set; }
		public DialogResult Result { get; set; }
		public bool HideOnTouchOutside { get; set; }
		public DialogBackgroundStyle BackgroundStyle { get; set; }
		public UIColor BackgroundFilterColor { get; set; }
		public UIColor CustomBackgroundColor { get; set; }
		public ImageAsset CustomBackgroundImage { get; set; }
		public NinePatchMargin CustomBackgroundNinePatchMargin { get; set; }

		/// <summary>On screen: from Show until Hidden.</summary>
		internal bool IsOpen { get { return open; } }

		public void Show()
		{
			if (open)
				return;
			open = true;
			hiding = false;
			Visible = true;
			SetPosition((UISystem.ScreenWidth - Width) / 2f, (UISystem.ScreenHeight - Height) / 2f);
			UISystem.OpenDialog(this);
			if (Showing != null)
				Showing(this, EventArgs.Empty);
			if (!open)
				return;
			if (ShowEffect != null)
			{
				runningShowEffect = ShowEffect;
				runningShowEffect.Widget = this;
				runningShowEffect.EffectStopped += showEffectStopped;
				runningShowEffect.Start();
			}
			else
			{
				raiseShown();
			}
		}

		private void showEffectStopped(object sender, EventArgs e)
		{
			endShowEffect(false);
			raiseShown();
		}

		private void endShowEffect(bool stop)
		{
			if (runningShowEffect == null)
				return;
			Effect effect = runningShowEffect;
			runningShowEffect = null;
			effect.EffectStopped -= showEffectStopped;
			if (stop)
				effect.Stop();
		}

		private void raiseShown()
		{
			Console.WriteLine("[screen] dialog " + GetType().Name + " shown");
			if (Shown != null)
				Shown(this, EventArgs.Empty);
		}

		public void Hide()
		{
			if (!open || hiding)
				return;
			DialogEventArgs args = new DialogEventArgs(Result);
			if (Hiding != null)
				Hiding(this, args);
			// A Hiding handler may itself have hidden the dialog (re-entrant Hide) or cancelled.
			if (args.CancelHide || !open || hiding)
				return;
			hiding = true;
			endShowEffect(true);
			if (HideEffect != null)
			{
				runningHideEffect = HideEffect;
				runningHideEffect.Widget = this;
				runningHideEffect.EffectStopped += hideEffectStopped;
				runningHideEffect.Start();
			}
			else
			{
				finishHide();
			}
		}

		private void hideEffectStopped(object sender, EventArgs e)
		{
			runningHideEffect.EffectStopped -= hideEffectStopped;
			runningHideEffect = null;
			finishHide();
		}

		private void finishHide()
		{
			open = false;
			hiding = false;
			UISystem.CloseDialog(this);
			Console.WriteLine("[screen] dialog " + GetType().Name + " hidden");
			if (Hidden != null)
				Hidden(this, new DialogEventArgs(Result));
		}

		protected override void DisposeSelf()
		{
			endShowEffect(true);
			if (runningHideEffect != null)
			{
				runningHideEffect.EffectStopped -= hideEffectStopped;
				runningHideEffect.Stop();
				runningHideEffect = null;
			}
			open = false;
			UISystem.CloseDialog(this);
			base.DisposeSelf();
		}
	}
}
