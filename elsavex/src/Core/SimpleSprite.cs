using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace elsavex.Core
{
	/// <summary>
	/// A texture drawn straight to the graphics context, for screens shown before the Director
	/// exists (the splash). Width and Height are the texture's size times Scale.
	/// </summary>
	public class SimpleSprite
	{
		private GraphicsContext graphics;
		private Texture2D texture;

		public Vector2 Scale = new Vector2(1, 1);
		public Vector3 Position;

		public SimpleSprite(GraphicsContext graphics, Texture2D texture)
		{
			this.graphics = graphics;
			this.texture = texture;
		}

		public float Width { get { return texture.Width * Scale.X; } }

		public float Height { get { return texture.Height * Scale.Y; } }

		public void Render()
		{
			graphics.SetTexture(0, texture);
			graphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);
		}
	}
}
