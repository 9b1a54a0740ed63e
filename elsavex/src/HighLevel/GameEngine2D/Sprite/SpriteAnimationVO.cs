using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.GameEngine2D;
using System.Collections.Concurrent;

namespace elsavex.HighLevel.GameEngine2D.Sprite
{
	/// <summary>
	/// Describes one named animation: its atlas, its frames in order, and its timing. The two
	/// timing properties are kept in step with each other.
	/// </summary>
	public class SpriteAnimationVO
	{

		public string Name;
		public string AtlasPath;
		public SpriteFrameVO[] Frames;
		public Vector2 AnimationBounds;

		public int FramesPerSecond
		{
			get { return framesPerSecond; }
			set
			{
				framesPerSecond = value;
				// An fps of 0 gives an infinite seconds per frame here without any assert, unlike
				// the SecondsPerFrame setter.
				secondsPerFrame = 1.0f / framesPerSecond;
			}
		}
		public float SecondsPerFrame
		{
			get
			{
				return secondsPerFrame;
			}
			set
			{
				Common.Assert(value > 0 && !float.IsInfinity(value));
				secondsPerFrame = value;
				// The int cast truncates, so 0.03 s gives 33 fps, and reading it back then gives
				// about 0.0303 s.
				framesPerSecond = (int)(1.0f / secondsPerFrame);
			}
		}

		private int framesPerSecond;  // Frames per second -- assumes constant time between each frame.  Returns as an integer
		private float secondsPerFrame; // Seconds per frame -- this makes it possible to vary the time delay depending on the sprite (adventure link's frames should change faster than a boss's frames)

		public SpriteAnimationVO()
		{
		}

		/// <summary>
		/// An out-of-range frame is clamped to the first or last frame. The frame object is shared
		/// with this animation, not copied.
		/// </summary>
		public SpriteAnimationVO GetSingleFrameAnim(int frame)
		{
			frame = Common.Clamp(frame, 0, Frames.Length - 1);

			SpriteAnimationVO singleAnim = new SpriteAnimationVO();
			singleAnim.Name = Name;
			singleAnim.AtlasPath = AtlasPath;
			singleAnim.Frames = new[] {Frames[frame]};
			singleAnim.AnimationBounds = AnimationBounds;
			singleAnim.FramesPerSecond = framesPerSecond;

			return singleAnim;
		}
	}
}
