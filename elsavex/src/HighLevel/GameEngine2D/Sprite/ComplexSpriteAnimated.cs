/*
 * Plays animations in sets of in, loop and out on top of SpriteAnimated. TransitionAnimationTo
 * fills a queue with the current set's out animation, unless it is skipped or absent, then the new
 * in animation, then the new loop animation or, without one, the new out animation. Each
 * completion event plays the next queued item. Only an animation equal to the current set's loop
 * animation is played looping.
 */
using System;
using System.Collections.Generic;

using Common = Sce.PlayStation.HighLevel.GameEngine2D.Base.Common;

namespace elsavex.HighLevel.GameEngine2D.Sprite {
	public class ComplexSpriteAnimated : SpriteAnimated {
		#region Properties
		public override bool Loop {
			set { throw new NotSupportedException("Cannot set loop mode on this type of animated sprite"); }
		}
		#endregion

		#region Fields
		private AnimationSet currentSet;
		private AnimationSet pendingSet;

		private Queue<SpriteAnimationVO> pendingAnimations;

		private bool setAnimAllowed = false;
		#endregion

		#region Constructor
		public ComplexSpriteAnimated() : base() {
			this.currentSet = new AnimationSet();

			this.pendingAnimations = new Queue<SpriteAnimationVO>();

			base.OnAnimationComplete += HandleOnAnimationComplete;
		}
		#endregion

		#region Implementation
		public void TransitionAnimationTo(SpriteAnimationVO animIn, SpriteAnimationVO animLoop, SpriteAnimationVO animOut) {
			this.TransitionAnimationTo(animIn, animLoop, animOut, false);
		}

		public void TransitionAnimationTo(SpriteAnimationVO animIn, SpriteAnimationVO animLoop, SpriteAnimationVO animOut, bool skipOut) {
			if(this.currentSet.animLoop == animLoop && this.currentSet.animIn == animIn) return;

			this.pendingSet.animIn = animIn;
			this.pendingSet.animLoop = animLoop;
			this.pendingSet.animOut = animOut;

			base.loop = false;

			this.pendingAnimations.Clear();

			// When the old out animation plays first, the new set becomes current only after that
			// animation completes.
			if(this.currentSet.animOut != null && !skipOut) this.pendingAnimations.Enqueue(this.currentSet.animOut);
			else setPendingSetToCurrentSet();

			if(animIn != null) this.pendingAnimations.Enqueue(animIn);

			if(animLoop != null) pendingAnimations.Enqueue(animLoop);
			else if(animOut != null) this.pendingAnimations.Enqueue(animOut);

			this.nextAnimation();
		}

		public override void SetAnimation(SpriteAnimationVO animation) {
			Common.Assert(this.setAnimAllowed, "Set animation cannot be called at this time");

			if(CurrentAnimation == animation) return;

			base.SetAnimation(animation);
		}

		private void HandleOnAnimationComplete(object sender, EventArgs e) {
			if(this.currentSet.animOut != null && CurrentAnimation == this.currentSet.animOut) setPendingSetToCurrentSet();

			this.nextAnimation();
		}

		private void nextAnimation() {
			if(this.pendingAnimations.Count == 0) return;

			var newAnim = this.pendingAnimations.Dequeue();
			// The old out animation is dequeued before the pending set is promoted; later items
			// follow it, so they are compared with the new set.
			base.loop = newAnim == this.currentSet.animLoop;

			// The flag lets the assert in SetAnimation pass only for calls made from here.
			this.setAnimAllowed = true;
			this.SetAnimation(newAnim);
			this.setAnimAllowed = false;
		}

		private void setPendingSetToCurrentSet() {
			// AnimationSet is a struct, so this copies it, and emptying the pending set leaves the
			// current one intact.
			this.currentSet = this.pendingSet;
			this.pendingSet.Empty();
		}
		#endregion
	}

	struct AnimationSet {
		public SpriteAnimationVO animIn;
		public SpriteAnimationVO animLoop;
		public SpriteAnimationVO animOut;

		public void Empty() {
			animIn = null;
			animLoop = null;
			animOut = null;
		}
	}
}
