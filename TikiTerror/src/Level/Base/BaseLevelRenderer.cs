/*
 * Base for level renderers that pair a camera with a display node of type T; subclasses implement
 * Update and can ask for the camera's visible area in world or node-local coordinates.
 */
using elsavex.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.Camera;
using Sce.PlayStation.Core;

namespace TikiTerror.Level.Base
{
	public abstract class BaseLevelRenderer<T> : BaseDisposable where T : Node
	{
		public T Display { get; private set; }
		protected ParallaxCamera2D camera;
		
		public BaseLevelRenderer(ParallaxCamera2D camera, T display)
		{
			this.camera = camera;
			this.Display = display;
		}
		
		protected Bounds2 getWorldRenderBounds ()
		{
			return camera.GetWorldRenderBounds ();
		}
		
		protected Bounds2 getLocalRenderBounds()
		{
			Bounds2 bounds = getWorldRenderBounds();
			// e.g. world bounds starting at x 100 with Display at x 40 give local bounds starting
			// at x 60.
			return bounds - Display.Position;
		}
		
		protected override void disposeManaged()
		{
			Display = default(T);
			camera = null;
			
			base.disposeManaged ();
		}
		
		public abstract void Update ();
	}
}
