/*
 * Falling volcano rock hazard built on the static entity. It starts on its fall frame.
 * FallToGround aims the sprite from the direction toward the target and moves it there linearly
 * over 2.75 seconds, with IsInMotion set until the move ends. While the fall frame shows,
 * collision bounds are trimmed at the min-Y edge. Managed disposal raises OnDispose once and then
 * clears its subscribers.
 */
using System;
using System.Json;
using elsavex.HighLevel.GameEngine2D.Sprite;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.Level.Collision;


namespace TikiTerror.Level.Entity.Sprite
{
	public class VolcanoRockLevelEntity : SimpleLevelEntity
	{
		
		enum ActionTag
		{
			Rotate
		}
		
		public override Bounds2 CollisionBounds {
			get {
				// we give the head a *small* chance to touch a player before it does
				if (Display.CurrentFrame == fallFrame)
				{
					Bounds2 bounds = base.CollisionBounds;
					// The min-Y edge moves in by 20% of the height; e.g. bounds from Y 100 to 150
					// become 110 to 150.
					bounds.Min += new Vector2(0f, bounds.Size.Y * 0.2f);
					return bounds;
				}
				return base.CollisionBounds;
			}
		}
		
		SpriteFrameVO fallFrame;
		SpriteFrameVO stopFrame;
		
		public event EventHandler OnDispose;
		
		public VolcanoRockLevelEntity (string atlasPath, SpriteFrameVO fallFrame, SpriteFrameVO stopFrame) : base (LevelEntityType.VolcanoRock, atlasPath, fallFrame)
		{
			this.fallFrame = fallFrame;
			this.stopFrame = stopFrame;
		}
		
		public void StartSpin ()
		{
			ActionBase rt = Display.GetActionByTag((int) ActionTag.Rotate);
		}
		
		public void FallToGround (Vector2 target)
		{
			IsInMotion = true;
			
			float time = 2.75f;
			
			// The pivot is moved to the quad center so the angle set next rotates the sprite about
			// its middle.
			Display.Pivot = Display.Quad.Center;
			// The angle comes from the direction to the target relative to the X axis, negated,
			// then less a quarter turn.
			Display.Angle = -(target - Display.Position).Angle (Vector2.UnitX) - (float) System.Math.PI / 2f;
			Console.WriteLine (Display.Angle  * 180f / (float) System.Math.PI);
			Sequence seq = new Sequence();
			seq.Add(new MoveTo(target, time) { Tween = (t) => Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Linear(t)});
			seq.Add(new CallFunc(onFallToGroundComplete));
			Display.RunAction(seq);
		}
		
		void onFallToGroundComplete ()
		{
			IsInMotion = false;
			// Any action tagged Rotate is stopped once the rock lands.
			Display.StopActionByTag((int)ActionTag.Rotate);
		}
		
		#region IDisposable implementation
		protected override void disposeManaged ()
		{
			// Subscribers are notified before the base disposal runs, and the list is cleared so
			// they are notified only once.
			if (OnDispose != null) OnDispose (this, EventArgs.Empty);
			OnDispose = null;
			base.disposeManaged ();
		}
		#endregion
	}
}
