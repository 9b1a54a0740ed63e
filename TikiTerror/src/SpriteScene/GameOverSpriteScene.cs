/*
 * Builds a game-over scene holding one background sprite, scaled to cover the camera view while
 * keeping the texture's aspect ratio and centred on it. The texture comes from TexturePool by
 * path, and Dispose releases it by the same path after removing the sprite, so acquiring and
 * releasing stay paired.
 */
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using elsavex.Core.Texture;

namespace TikiTerror.SpriteScene
{
	public class GameOverSpriteScene : Scene, IDisposable
	{
		#region Constructors

		public GameOverSpriteScene()
		{
			init();
		}

		#endregion

		#region Private Members

		private void init()
		{
			// Setting the view from the viewport first means CalcBounds below measures the visible
			// area.
			this.Camera.SetViewFromViewport();
			TextureInfo	loadingTextureInfo	= new TextureInfo(TexturePool.AquireTexture("/Application/assets/gameover_bg.png"));
			SpriteUV	loadingSprite		= new SpriteUV(loadingTextureInfo);

			Vector2		loadingTexSizef		= loadingTextureInfo.TextureSizef;
			float		texAspect			= loadingTexSizef.X / loadingTexSizef.Y;
			Bounds2		camBounds			= Camera.CalcBounds();
			Vector2		bgSize				= camBounds.Size;
			float		widthScaleF			= loadingTexSizef.X / bgSize.X;
			float		heightScaleF		= loadingTexSizef.Y / bgSize.Y;
			float		bgScale;

			// The smaller texture-to-view ratio is chosen so the sprite covers the view. For a
			// 1024x512 texture (aspect 2) on a 960x544 view (about 1.76), the height ratio 512/544
			// gives 1088x544, which fills the height and runs past both sides.
			if(texAspect < camBounds.Aspect)
				bgScale					= widthScaleF;
			else
				bgScale					= heightScaleF;

			loadingSprite.Quad.S				= new Vector2(loadingTexSizef.X / bgScale, loadingTexSizef.Y / bgScale);
			// CenterSprite puts the quad around the sprite's origin, so placing it at the bounds
			// centre centres the image.
			loadingSprite.CenterSprite();

			loadingSprite.Position				= camBounds.Center;

			this.AddChild(loadingSprite);

		}

		#endregion

		#region Dispose Pattern

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				this.RemoveAllChildren(true);
				// The path must match the one used in init so the pool's count for this texture
				// goes back down.
				TexturePool.ReleaseTexture("/Application/assets/gameover_bg.png");
			}
		}

		#endregion
	}
}
