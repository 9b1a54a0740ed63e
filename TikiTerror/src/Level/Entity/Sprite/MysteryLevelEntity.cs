/*
 * A level entity of type MysteryPowerup that loops its spin animation until the player touches it.
 * On contact it switches to the collect animation, raises itself, and plays that animation once
 * instead of looping.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using TikiTerror.Level.Collision;
using TikiTerror.Player;
using Sce.PlayStation.HighLevel.GameEngine2D;
using elsavex.HighLevel.GameEngine2D.Sprite;

namespace TikiTerror.Level.Entity.Sprite
{
    public class MysteryLevelEntity : AnimatedLevelEntity
    {
        public MysteryLevelEntityAnimationVO Animations
        {
            get;
            private set;
        }

        public MysteryLevelEntity(MysteryLevelEntityAnimationVO animations) : base(LevelEntityType.MysteryPowerup)
        {
            this.Animations = animations;
            this.SetAnimation(animations.Spin);
            this.Play();
        }

        public override void ReactToPlayerCollision(PlayerSprite player)
        {
            SetAnimation(Animations.Collect);
            Vector2 pos = Display.Position;
            //lift up so it doesn't clip on the ground
            pos.Y -= CurrentAnimation.AnimationBounds.Y / 2f;
            Display.Position = pos;
            
            // Set after the collect animation is selected so that it plays once; the spin
            // animation loops.
            this.Loop = false;
            Play();
        }
    }
}
