/*
 * Jewel pickups that spin in lockstep. Static fields hold one shared frame index, step timer and
 * the director time of the last advance. In each director tick, the first in-sync jewel to update
 * advances its own animation and publishes the result, and the other jewels copy it. A handler on
 * the TikiState singleton swaps between the normal and multiplier spin animations. Once collected,
 * a jewel leaves the shared clock and plays its collect animation on its own.
 */
using System;
using System.Json;
using elsavex.HighLevel.GameEngine2D.Sprite;
using TikiTerror.Player;
using System.ComponentModel;
using TikiTerror.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core;


namespace TikiTerror.Level.Entity.Sprite
{
	public class JewelAnimationVO
	{
		public SpriteAnimationVO Spin;
		public SpriteAnimationVO Collect;
		public SpriteAnimationVO Spin_Multi;
		public SpriteAnimationVO Collect_Multi;
	}

	public class JewelLevelEntity : AnimatedLevelEntity
	{
		/// <summary>
		/// These are shared by every jewel instance, not kept per jewel.
		/// </summary>
		static int currentSyncFrame = 1;
		static float currentSyncFrameStepTime = 0f;
		static double lastUpdateTime = 0;
		bool isCollected = false;
		
		public JewelAnimationVO Animations { get; private set; }
		
		public JewelLevelEntity (JewelAnimationVO animations) : base (LevelEntityType.Jewel)
		{
			Animations = animations;
			
			// The event keeps this jewel referenced from the singleton until disposeManaged
			// removes the handler.
			TikiState.Instance.PropertyChanged += HandleTikiStateInstancePropertyChanged;
			
			SetAnimation (animations.Spin);
			Play ();
			
			// A new jewel joins the shared frame at once instead of starting from the first frame.
			SetFrame (currentSyncFrame);
			timeSinceFrameStep = currentSyncFrameStepTime;
		}

		void HandleTikiStateInstancePropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsJewelMultiplierEnabled")
			{
				updateGraphic ();
			}		
		}

		void updateGraphic ()
		{
			// A collected jewel keeps its collect animation even if the multiplier flag changes.
			if (isCollected) return;
			if (TikiState.Instance.IsJewelMultiplierEnabled) 
			{
				SetAnimation (Animations.Spin_Multi);
			} 
			else 
			{
				SetAnimation (Animations.Spin);	
			}
		}
		
		protected override void updateAnimation (float dt)
		{
			if (!IsPlaying) return;
			
			if (isCollected) 
			{
				base.updateAnimation (dt);
				return;
			}

			// Only an in-sync jewel, in a director tick later than the last recorded advance,
			// moves the animation. The result is published only if the frame or step time actually
			// changed. A later jewel in the same tick then finds lastUpdateTime equal to the
			// director time and falls through to copying.
			if (lastUpdateTime < Director.Instance.DirectorTime && CurrentFrameIndex == currentSyncFrame)
			{
				int frameBefore = CurrentFrameIndex;
				float stepBefore = timeSinceFrameStep;
				base.updateAnimation (dt);
				
				if (CurrentFrameIndex != frameBefore || timeSinceFrameStep != stepBefore)
				{
					lastUpdateTime = Director.Instance.DirectorTime;
					currentSyncFrame = CurrentFrameIndex;
					currentSyncFrameStepTime = timeSinceFrameStep;
				}
			} 
			else 
			{
				SetFrame (currentSyncFrame);
				timeSinceFrameStep = currentSyncFrameStepTime;
			}
		}
		
		#region AnimatedLevelSprite implementation
		public override void ReactToPlayerCollision (PlayerSprite player)
		{
			SetAnimation (Animations.Collect);
			if (TikiState.Instance.IsJewelMultiplierEnabled) 
			{
				// The yellow tint is specific to this sprite, so it leaves batching.
				IsBatchable = false;
				Sprite.Color = Colors.Yellow;
			}
			Vector2 pos = Display.Position;
			pos.Y -= CurrentAnimation.AnimationBounds.Y / 2f;
			Display.Position = pos;
			Loop = false;
			isCollected = true;
			Play ();
		}
		#endregion
		
		#region IDisposable implementation
		protected override void disposeManaged ()
		{
			TikiState.Instance.PropertyChanged -= HandleTikiStateInstancePropertyChanged;
			base.disposeManaged ();
		}
		#endregion
	}
}
