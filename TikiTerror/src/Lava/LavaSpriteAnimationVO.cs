/*
 * Bundles the four animations the lava sprite switches between: open mouth, chasing, eating,
 * chomping.
 */
using elsavex.HighLevel.GameEngine2D.Sprite;

namespace TikiTerror.Lava
{
    public class LavaSpriteAnimationVO
    {
        public SpriteAnimationVO OpenMouth;
        public SpriteAnimationVO Chasing;
        public SpriteAnimationVO EatPlayer;
        public SpriteAnimationVO Chomp;
    }
}
