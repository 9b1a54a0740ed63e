/*
 * Holds one frame's size, offset, full size and precomputed UV transform, and applies them to a
 * SpriteUV. Several sprites can share one frame description, or each can get its own copy through
 * Clone.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace elsavex.HighLevel.GameEngine2D.Sprite
{
    public class SpriteFrameVO
    {
        public Vector2 FrameOffset;
        public Vector2 FrameSize;
        public Vector2 OriginalSize;
        public Sce.PlayStation.HighLevel.GameEngine2D.Base.TRS Cached_UV_TRS;

        public static void ApplyToSprite(SpriteFrameVO vo, SpriteUV sprite, Vector2 origin)
        {
            sprite.Quad.S = vo.FrameSize;
            // The origin is a fraction of OriginalSize; origin (0.5, 0.5) with OriginalSize (64,
            // 64) and FrameOffset (4, 2) puts the quad at (-28, -30).
            sprite.Quad.T = vo.FrameOffset - (origin * vo.OriginalSize);
            sprite.UV = vo.Cached_UV_TRS;
        }

        public SpriteFrameVO()
        { }

        public SpriteFrameVO Clone()
        {
            return new SpriteFrameVO
            {
                FrameOffset = FrameOffset,
                FrameSize = FrameSize,
                OriginalSize = OriginalSize,
                Cached_UV_TRS = Cached_UV_TRS
            };
        }
    }
}
