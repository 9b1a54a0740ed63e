/*
 * Animated lava sprite that also acts as a level collidable, with its collision box taken from the
 * content bounds, narrowed and offset by the display position. The controller switches it between
 * a looping chase, a non-looping chomp, a held open-mouth frame and a non-looping eat animation. A
 * finished chomp falls back to chasing.
 */
using elsavex.HighLevel.GameEngine2D.Sprite;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.Level.Collision;

namespace TikiTerror.Lava
{
    public class LavaSprite : SpriteAnimated, ILevelCollidable
    {
        #region LevelCollidable Implementation
        Bounds2 localCollisionBounds;

        public bool IsEntityCollidable { get; set; }

        public Bounds2 CollisionBounds {
            get {
                return localCollisionBounds + Display.Position;
            }
        }

        public Vector2 WorldPosition {
            get { return Display.Position; }
        }

        public float Angle {
            get { return Display.Angle; }
        }
        #endregion
        
        public LavaController Controller {
            get;
            private set;
        }

        public LavaSpriteAnimationVO Animations {
            get;
            private set;
        }
        
        /// <summary>
        /// True when playing the chomp animation/sound.
        /// </summary>
        public bool IsChomping {
            get;
            private set;
        }

        #region Constructors
        public LavaSprite (LavaSpriteAnimationVO animations, LavaController controller) {
            this.Animations = animations;
            this.Controller = controller;
            base.OnAnimationComplete += HandleOnAnimationComplete;
            base.Display.Origin = TRS.Local.BottomRight;
            this.IsEntityCollidable = true;
            SetAnimation(animations.Chasing);
            
            // Collision
            this.localCollisionBounds = this.Display.GetlContentLocalBounds ();
            // Scaling X by 0.93 around the Min corner keeps the left edge and trims the right, so
            // a 100-wide box becomes 93 wide.
            localCollisionBounds = localCollisionBounds.Scale (new Vector2(0.93f, 1), new Vector2(localCollisionBounds.Min.X, localCollisionBounds.Min.Y));
        }
        #endregion
        
        /// <summary>
        /// Stops first so the eat animation starts fresh and plays once; the controller waits for
        /// its completion. Unlike the other methods it does not check IsChomping.
        /// </summary>
        internal void EatPlayer () {
            base.Stop ();
            base.Loop = false;
            SetAnimation(Animations.EatPlayer);
            base.Play ();
        }

        /// <summary>
        /// Holds a single frame instead of playing. Progress 0.5 on 9 frames gives frame round(8 ×
        /// 0.5) = 4. Skipped while a chomp plays.
        /// </summary>
        internal void OpenMouth (float progress) {
            if (IsChomping)
                return;

            progress = FMath.Clamp (progress, 0f, 1f);
            base.SetAnimation (Animations.OpenMouth);
            base.Stop ();
            base.SetFrame ((int) FMath.Round ((Animations.OpenMouth.Frames.Length - 1) * progress));
        }
        
        internal void Chase () {
            if (IsChomping)
                return;

            base.SetAnimation (Animations.Chasing);
            base.Loop = true;
            base.Play ();
        }

        /// <summary>
        /// Ignored while already chomping, so a chomp runs to its end.
        /// </summary>
        internal void Chomp () {
            if (IsChomping)
                return;
            
            SetAnimation(Animations.Chomp);
            base.Loop = false;
            this.IsChomping = true;
            base.Play ();
        }
        
        /// <summary>
        /// Acts only on a finished chomp; other completions, such as the eat animation, fall
        /// through.
        /// </summary>
        private void HandleOnAnimationComplete (object sender, System.EventArgs e) {

            // when the chomp is complete, go back to chasing
            if (this.IsChomping) {
                this.IsChomping = false;
                Chase ();
                return;
            }
        }
    }
}
