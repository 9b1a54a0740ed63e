using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using elsavex.Core.Texture;
using elsavex.Core;
using elsavex.Util;


namespace elsavex.HighLevel.GameEngine2D.Sprite
{
	/// <summary>
	/// Plays a SpriteAnimationVO on a SpriteFrame and holds a pooled texture reference for the
	/// current animation's atlas until the animation changes or the object is disposed.
	/// </summary>
	public class SpriteAnimated : BaseDisposable
	{
		public event EventHandler OnAnimationComplete;

		public SpriteFrame Display
		{
			get;
			private set;
		}

		public SpriteAnimationVO CurrentAnimation
		{
			get;
			private set;
		}

		public bool IsPlaying
		{
			get;
			private set;
		}

		public int CurrentFrameIndex
		{
			get;
			private set;
		}

		public virtual bool Loop 
		{ 
			get { return loop; } 
			set { loop = value; } 
		}

		protected bool loop;
		protected float timeSinceFrameStep;

		public SpriteAnimated()
		{
			Display = new SpriteFrame();
			CurrentFrameIndex = -1;
			loop = true;
		}

		/// <summary>
		/// Passing null unloads the current animation, but the SetFrame(0) that follows then
		/// asserts, because an animation must be set.
		/// </summary>
		public virtual void SetAnimation(SpriteAnimationVO animation)
		{
			if (CurrentAnimation == animation)	// if the animations are the same then there is nothing to do...
				return;
			
			// The atlas texture is released before the new one is acquired only when the atlas
			// path differs, so switching between animations on one sheet keeps its pool reference.
			if (animation == null || CurrentAnimation == null || animation.AtlasPath != CurrentAnimation.AtlasPath)	// if the new animation uses a different spritesheet, unload current animation (and it's spritesheet), load new animation and it's spritesheet
			{
				unloadCurrentAnimation();
				CurrentAnimation = animation;
				loadCurrentAnimation();
			}
			else	// ...if the animation that we are changing to uses the spritesheet that is currently loaded, just set the animation
			{
				CurrentAnimation = animation;
			}
			
			// The index is reset before SetFrame so the new animation starts on its own first
			// frame, whatever index the old one was on.
			CurrentFrameIndex = -1;	// reset the current frame index and go to the first frame
			SetFrame(0);
		}
		
		/// <summary>
		/// Play asserts that an animation is set. Calling it twice does not schedule the update a
		/// second time.
		/// </summary>
		public void Play()
		{
			if (IsPlaying)
				return;
			enforceAnimationSet();

			timeSinceFrameStep = 0;
			IsPlaying = true;
			Display.Schedule(updateAnimation);
		}

		public void Stop()
		{
			if (!IsPlaying)
				return;
			
			Display.Unschedule(updateAnimation);
			IsPlaying = false;
		}

		public void SetFrame(int frame)
		{
			SetFrame(frame, true);
		}

		/// <summary>
		/// With wrap, an index past the end starts over from the front. Without it, the index stays
		/// on the last frame, which is how a non-looping animation holds its end pose.
		/// </summary>
		public void SetFrame(int frame, bool wrap)
		{
			enforceAnimationSet();

			if(wrap)
				frame = Common.WrapIndex(frame, CurrentAnimation.Frames.Length);
			else
				frame = Common.ClampIndex(frame, CurrentAnimation.Frames.Length);
			
			CurrentFrameIndex = frame;				// set current frame index
			SpriteFrameVO v = CurrentAnimation.Frames[CurrentFrameIndex];
			Display.SetSpriteFrame(v);
		}

		/// <summary>
		/// Copying the leftover time lets two sprites step on the same tick, even when they do not
		/// share a frame number.
		/// </summary>
		public void SyncFrameStepsTo(SpriteAnimated target, bool syncFrameNumber)
		{
			timeSinceFrameStep = target.timeSinceFrameStep;
			if(syncFrameNumber)
				SetFrame(target.CurrentFrameIndex);
		}

		protected virtual void updateAnimation(float dt)
		{
			if(IsPlaying)
			{
				timeSinceFrameStep += dt;
				// Several frames can pass in one tick. For example, at 24 fps (about 0.0417 s per
				// frame), a 0.1 s tick gives 2 steps and carries about 0.0167 s into the next
				// tick.
				int frameSteps = (int)(timeSinceFrameStep / CurrentAnimation.SecondsPerFrame);
				if(frameSteps > 0)
				{
					// debt time to leverage time variance across all platforms and lag spikes
					timeSinceFrameStep -= (CurrentAnimation.SecondsPerFrame * frameSteps);

					// play the animation at the frame step count and loop unless cross the bounds of the final frame.  If so
					// fire off an event
					SetFrame(CurrentFrameIndex + frameSteps, loop);
					// Once clamped on the last frame, every later step lands there again, so the
					// event fires on each step until the sprite is stopped.
					if(!loop && CurrentFrameIndex == (CurrentAnimation.Frames.Length - 1))
					{
						OnAnimationComplete.NotifyEvent(this);
					}
				}
			}
		}

		void loadCurrentAnimation()
		{
			// Each acquire here is matched by one ReleaseTexture in unloadCurrentAnimation for the
			// same path.
			Display.TextureInfo = new TextureInfo(TexturePool.AquireTexture(CurrentAnimation.AtlasPath));
		}
		
		void unloadCurrentAnimation()
		{
			if (CurrentAnimation == null)	// nothing to unload...
				return;
			
			TexturePool.ReleaseTexture(CurrentAnimation.AtlasPath);
			Display.TextureInfo = null;
			CurrentFrameIndex = -1;
		}

		void enforceAnimationSet()
		{
			Common.Assert(CurrentAnimation != null);
		}

		protected override void disposeManaged()
		{
			// release listeners
			OnAnimationComplete = null;

			// pass on disposes
			base.disposeManaged();
		}

		/// <summary>
		/// Gives back the atlas texture reference held for the current animation.
		/// </summary>
		protected override void disposeUnManaged()
		{
			unloadCurrentAnimation();

			// pass on disposes
			base.disposeUnManaged();
		}
	}
}
