using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace elsavex.HighLevel.GameEngine2D.Sprite
{

	/// <summary>
	/// A SpriteUV that draws one atlas frame and positions it about the chosen origin.
	/// </summary>
	public class SpriteFrame : SpriteUV
	{
		public SpriteFrameVO CurrentFrame
		{
			get	{ return currentFrame; }
		}

		public Vector2 Origin
		{
			get { return origin; }
			set {
				// The geometry is recomputed only once a frame has been set. Before that, the
				// origin is just stored.
				origin = value;
				if(currentFrame != null)
					updateSprite();
			}
		}

		SpriteFrameVO currentFrame;
		Vector2 origin;

		public SpriteFrame()
		{
			init();
		}

		public SpriteFrame(TextureInfo texture_info) : base(texture_info)
		{
			init();
		}

		void init()
		{
			// Frames are anchored bottom-left by default, which matches the flipped offsets
			// produced by the atlas parser.
			this.origin = TRS.Local.BottomLeft;
		}

		public void SetSpriteFrame(SpriteFrameVO frame)
		{
			// Comparison is by reference, so assigning the same frame again skips the recompute.
			if (frame == currentFrame)	// if the frames are the same don't do anything
				return;
			
			currentFrame = frame;	// update the currentFrame to hold the new frame...
			updateSprite();			// update the sprite to use the new frame...
		}

		void updateSprite()
		{
			SpriteFrameVO.ApplyToSprite(currentFrame, this, origin);
		}
	}
}
