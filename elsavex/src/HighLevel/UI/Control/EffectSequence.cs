using System;
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.UI;

namespace elsavex.HighLevel.UI.Control
{
	/// <summary>
	/// Performs a list of effects in succession
	/// </summary>
	public class EffectSequence
	{
		Queue<Effect> effects;
		
		public event EventHandler OnComplete;

		/// <summary>
		/// Gets the current effect.
		/// </summary>
		/// <value>
		/// The current effect. Null if the sequence is has not been started or is complete
		/// </value>
		public Effect CurrentEffect { get; private set; }
		
		/// <summary>
		/// Gets a value indicating whether this instance is started.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is started; otherwise, <c>false</c>.
		/// </value>
		public bool IsStarted { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="elsavex.HighLevel.UI.Control.EffectSequence"/> class.
		/// </summary>
		public EffectSequence ()
		{
			effects = new Queue<Effect>();
		}
		
		/// <summary>
		/// Add the specified Effect. 
		/// </summary>
		/// <param name='effect'>
		/// Effect object to be executed.
		/// </param>
		public void Add(Effect effect) {
			effects.Enqueue(effect);
		}
		
		/// <summary>
		/// Starts the sequence
		/// </summary>
		public void Start() {
			if (IsStarted) {
				return;
			}

			IsStarted = true;
			nextEffect();
		}
		
		/// <summary>
		/// Stops the sequence
		/// </summary>
		public void Stop() {
			// Stop keeps CurrentEffect set and does not re-queue it. A later Start moves on to the
			// next queued effect.
			if (!IsStarted) {
				return;
			}

			IsStarted = false;
			// Unhook before stopping so that this effect stopping does not advance the sequence.
			CurrentEffect.EffectStopped -= HandleCurrentEffectEffectStopped;
			CurrentEffect.Stop();
		}
		
		/// <summary>
		/// Stops the sequence and clears the effect queue
		/// </summary>
		public void Clear() {
			Stop();
			effects.Clear();
		}

		void nextEffect ()
		{
			// An empty queue completes at once, so Start on an empty sequence raises OnComplete
			// synchronously.
			if (effects.Count == 0) {
				complete();
				return;
			}
						
			CurrentEffect = effects.Dequeue();
			CurrentEffect.EffectStopped += HandleCurrentEffectEffectStopped;
			CurrentEffect.Start();
		}

		void HandleCurrentEffectEffectStopped (object sender, System.EventArgs e)
		{
			// Unhook before moving on so each effect advances the sequence at most once.
			CurrentEffect.EffectStopped -= HandleCurrentEffectEffectStopped;
			nextEffect();
		}

		void complete ()
		{
			IsStarted = false;
			CurrentEffect = null;
			
			if (OnComplete != null) {
				OnComplete(this, EventArgs.Empty);
			}
		}
	}
}
