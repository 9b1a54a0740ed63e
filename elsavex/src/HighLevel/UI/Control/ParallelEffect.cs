/*
 * Runs several effects at once and finishes only after each child has raised EffectStopped since
 * the last start.
 */
using System;
using Sce.PlayStation.HighLevel.UI;

namespace elsavex.HighLevel.UI.Control
{
	public class ParallelEffect : Effect
	{
		Effect[] effects;
		int effectsToComplete;

		public ParallelEffect (params Effect[] effects) 
		{
			this.effects = effects;
			foreach (Effect effect in effects) {
				effect.EffectStopped += HandleEffectEffectStopped;
			}
		}

		void HandleEffectEffectStopped (object sender, EventArgs e)
		{
			effectsToComplete++;
		}

		protected override void OnStart ()
		{
			// The counter is reset here because the child subscriptions made in the constructor
			// last across restarts.
			effectsToComplete = 0;
			foreach (Effect effect in effects) {
				effect.Start();
			}
		}

		protected override EffectUpdateResponse OnUpdate (float elapsedTime)
		{
			// An empty array finishes on the first update, since 0 < 0 is false.
			return effectsToComplete < effects.Length ? EffectUpdateResponse.Continue : EffectUpdateResponse.Finish;
		}

		protected override void OnStop ()
		{
			foreach (Effect effect in effects) {
				effect.Stop();
			}
		}
	}
}
