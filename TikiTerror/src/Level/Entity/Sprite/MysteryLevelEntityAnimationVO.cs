/*
 * Holds the two animations a mystery entity uses: Spin while idle and Collect on pickup.
 */
using elsavex.HighLevel.GameEngine2D.Sprite;

namespace TikiTerror.Level.Entity.Sprite
{
    public class MysteryLevelEntityAnimationVO
    {
        public SpriteAnimationVO Spin;
        public SpriteAnimationVO Collect;

        public MysteryLevelEntityAnimationVO()
        {

        }
    }
}
