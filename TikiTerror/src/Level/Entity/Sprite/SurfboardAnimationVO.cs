/*
 * Holds the spin and collect animations the factory gives a surfboard pickup.
 */
using elsavex.HighLevel.GameEngine2D.Sprite;
using TikiTerror.Level.Entity.Sprite;

namespace TikiTerror.Level.Entity.Sprite
{
    public class SurfboardAnimationVO
    {
        public SpriteAnimationVO Spin;
        public SpriteAnimationVO Collect;
    }
}
