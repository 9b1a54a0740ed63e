/*
 * Wraps a SpriteUV that shows the embedded debug grid texture from the shared TexturePool at its
 * own pixel size, centred on its position. Disposal releases the pool entry taken in the
 * constructor.
 */
using elsavex.Core.Texture;
using Sce.PlayStation.HighLevel.GameEngine2D;
using elsavex.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace elsavex.HighLevel.GameEngine2D.Debug
{
    public class DebugGridSprite : BaseDisposable
    {
        public SpriteUV Display { get; private set; }

        public DebugGridSprite()
        {
            Display = new SpriteUV(
                new TextureInfo(
                    TexturePool.AquireTexture("elsavex.assets.debug.grid.png", true)
                )
            );

            Display.Quad.S = Display.TextureInfo.TextureSizef;
            Display.CenterSprite();
        }

        protected override void disposeUnManaged()
        {
            // The name must match the one acquired in the constructor, or the pool reference would
            // not be released.
            TexturePool.ReleaseTexture("elsavex.assets.debug.grid.png");

            base.disposeUnManaged();
        }
    }
}
