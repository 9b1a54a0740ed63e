/*
 * Jewel multiplier powerup that spins in a loop until touched. On player collision it switches to
 * the collect animation, tints it yellow, shifts it up by half the animation height and plays it
 * once.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using elsavex.HighLevel.GameEngine2D.Sprite;
using TikiTerror.Player;

namespace TikiTerror.Level.Entity.Sprite
{
    public class JewelMultiplierLevelEntity : AnimatedLevelEntity
    {
        /// <summary>
        /// Kept so the collision handler can switch from Spin to Collect.
        /// </summary>
        public JewelMultiplierAnimationVO Animations{ get; private set; }

        public JewelMultiplierLevelEntity(JewelMultiplierAnimationVO animations) :
            base(LevelEntityType.JewelMultiplierPowerup)
        {
            this.Animations = animations;

            this.SetAnimation(animations.Spin);
            this.Play();
        }

        public override void ReactToPlayerCollision(PlayerSprite player)
        {
            this.SetAnimation(this.Animations.Collect);
            // Takes the sprite out of batched drawing so its own colour and animation can change
            // on their own.
            this.IsBatchable = false;
            this.Display.Color = Colors.Yellow;

            Vector2 pos = this.Display.Position;
            // Offset is half the collect animation's height. For example, a height of 64 lowers
            // Position.Y by 32.
            pos.Y -= this.CurrentAnimation.AnimationBounds.Y / 2;
            this.Display.Position = pos;

            // The collect animation plays once and is not repeated.
            this.Loop = false;
            this.Play();
        }
    }
}
