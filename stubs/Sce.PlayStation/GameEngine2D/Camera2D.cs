// Stand-in for the PSM host's GameEngine2D.Base.Camera2D (the 2D view onto a scene, sized from the 960x544 screen; it renders nothing).
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	/// <summary>
	/// Axis-aligned view: Center in world units and the world height shown on screen. The width follows
	/// from the screen's aspect ratio.
	/// </summary>
	public class Camera2D
	{
		public Vector2 Center;

		float height;
		float screenWidth;
		float screenHeight;

		public Camera2D(GraphicsContextAlpha gl, DrawHelpers draw_helpers)
		{
			screenWidth = 960.0f;
			screenHeight = 544.0f;
			if (gl != null && gl.Context != null)
			{
				screenWidth = gl.Context.Screen.Width;
				screenHeight = gl.Context.Screen.Height;
			}
			SetViewFromViewport();
		}

		float aspect
		{
			get { return screenWidth / screenHeight; }
		}

		/// <summary>
		/// One world unit per pixel, the bottom-left corner of the screen at the world origin.
		/// </summary>
		public void SetViewFromViewport()
		{
			height = screenHeight;
			Center = new Vector2(screenWidth * 0.5f, screenHeight * 0.5f);
		}

		/// <summary>
		/// Shows a world height of height with the view's bottom-left corner at bottom_left.
		/// </summary>
		public void SetViewFromHeightAndBottomLeft(float height, Vector2 bottom_left)
		{
			this.height = height;
			Center = new Vector2(bottom_left.X + height * aspect * 0.5f, bottom_left.Y + height * 0.5f);
		}

		/// <summary>
		/// The world rectangle the view shows.
		/// </summary>
		public Bounds2 CalcBounds()
		{
			Vector2 half = new Vector2(height * aspect * 0.5f, height * 0.5f);
			return new Bounds2(new Vector2(Center.X - half.X, Center.Y - half.Y), new Vector2(Center.X + half.X, Center.Y + half.Y));
		}

		/// <summary>
		/// Half the view's width along X.
		/// </summary>
		public Vector2 X()
		{
			return new Vector2(height * aspect * 0.5f, 0.0f);
		}

		/// <summary>
		/// Half the view's height along Y.
		/// </summary>
		public Vector2 Y()
		{
			return new Vector2(0.0f, height * 0.5f);
		}

		/// <summary>
		/// World units per screen pixel.
		/// </summary>
		public float GetPixelSize()
		{
			return height / screenHeight;
		}
	}
}
