/*
 * Drives the lava that trails the player at lower X. Each Update either counts down a wait, keeps
 * a fixed gap to the player while following, or accelerates along X, then clamps the position,
 * feeds the gap to the warning music and sets the sprite's mouth. The sprite is attached to the
 * container and registered as a persistent collidable only while its bounds overlap the camera
 * view. The collision handler calls EatPlayer, and the player dies once the eat animation has
 * finished and the player has been seen inside the sprite's collision bounds, in either order.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using elsavex.Core;
using elsavex.Util;
using elsavex.HighLevel.GameEngine2D.Sprite;
using TikiTerror.Core;
using TikiTerror.Camera;
using TikiTerror.Level.Collision;
using TikiTerror.Player;

namespace TikiTerror.Lava
{
    /// <summary>
    /// Represents the lava sprite. Handles its movement and renders the sprite.
    /// </summary>
    public class LavaController : BaseDisposable
    {
        /// <summary>
        /// Backing delegate for OnFollowComplete. Update raises it when the follow timer runs out,
        /// and it is cleared on dispose.
        /// </summary>
        private System.EventHandler followCompleteHandlers;
        public event System.EventHandler OnFollowComplete
        {
            // Lock-free add: combine with the current list and retry the compare-exchange until no
            // other thread changed the field in between.
            add
            {
                System.EventHandler current = this.followCompleteHandlers;
                System.EventHandler ourEventHandler;
        
                do
                {
                    ourEventHandler = current;
                    System.EventHandler newHandler = (System.EventHandler) System.Delegate.Combine (ourEventHandler, value);
                    current = System.Threading.Interlocked.CompareExchange <System.EventHandler> (ref this.followCompleteHandlers, newHandler, ourEventHandler);
                } while (current != ourEventHandler);
            }
            // Same retry loop as add, using Delegate.Remove.
            remove
            {
                System.EventHandler current = this.followCompleteHandlers;
                System.EventHandler ourEventHandler;
                do
                {
                    ourEventHandler = current;
                    System.EventHandler newHandler = (System.EventHandler) System.Delegate.Remove (ourEventHandler, value);
                    current = System.Threading.Interlocked.CompareExchange <System.EventHandler> (ref this.followCompleteHandlers, newHandler, ourEventHandler);
                } while (current != ourEventHandler);
            }
        }
        #region Lava State

        /// <summary>
        /// Every state except Following moves by velocity in Update, Eating included. Waiting makes
        /// Update return before any movement while its timer runs.
        /// </summary>
        enum LavaState
        {
            Following, Waiting, Chasing,
            Eating            
        }

        #endregion

        #region Fields
        
        // config
        private LavaConfigVO config;
        
        // other dependencies
        private ParallaxCamera2D camera;
        private PlayerSprite player;
        private LevelCollisionManager collisionManager;
        private LavaSoundController soundController;

        // views
        private LavaSprite sprite;

        // velocity
        private float currentVelocityX;

        // container node
        private Node container;

        // draw order...
        private int drawOrder;   

        // current state
        private LavaState currentState;

        // timing
        private float followTime;
        /// <summary>
        /// X gap between player and lava, captured when Follow starts and held constant while
        /// following.
        /// </summary>
        private float followDistance;

        // waiting time
        private float waitTime;

        // notification
        private bool lavaCloseNotified;

        // for eating
        private bool playerInMouth;
        /// <summary>
        /// The player dies only once both flags are true, whichever is set last.
        /// </summary>
        private bool eatAnimationComplete;

        #endregion

        #region Constructors

        public LavaController (
            LavaConfigVO config, LavaSpriteAnimationVO spriteAnimations, 
            LavaSoundController soundController,
            ParallaxCamera2D camera, PlayerSprite player,
            LevelCollisionManager collisionManager, 
            Node container, int drawOrder)
        {
            this.config = config;
            this.soundController = soundController;
            this.camera = camera;
            this.player = player;
            this.container = container;
            this.drawOrder = drawOrder;
            this.collisionManager = collisionManager;

            this.sprite = new LavaSprite (spriteAnimations, this);
            this.sprite.Display.Position = new Vector2 (-25, 30); // hide at start
        }

        #endregion

        #region Properties
        
        public Vector2 LavaSize {
            get { return sprite.Display.CalcSizeInPixels (); }
        }

        public LavaConfigVO Config {
            get { return config; }
        }

        public Vector2 WorldPosition {
            get { return sprite.WorldPosition; }
        }
        
        public bool IsWaiting {
            get { return currentState == LavaState.Waiting; }
        }

        #endregion

        #region Public
        
        /// <summary>
        /// Resets the eating flags and enters Chasing. A new game starts at StartVelocityX, places
        /// the lava |playerOffset| behind the player and follows for StartFollowTime. A respawn
        /// waits RespawnStartDelay and keeps the previous speed, capped at 75% of the player's max
        /// run velocity; a max of 8 caps it at 6.
        /// </summary>
        public void StartLava (bool isNewGame, float playerOffset)
        {
            playerInMouth = false;
            eatAnimationComplete = false;
            currentState = LavaState.Chasing;

            this.sprite.IsEntityCollidable = true;
            sprite.Chase ();            
            // Starting as true means the close-by reaction fires only after the lava has left the
            // view and come back, because the off-screen branch of Update clears it.
            lavaCloseNotified = true;
            
            soundController.ResetState ();

            if (isNewGame) {
                currentVelocityX = config.StartVelocityX;

                // attack closer
                Vector2 pos = this.sprite.Display.Position;
                // Abs puts the lava behind the player whatever the sign of the offset.
                pos.X = this.player.Display.Position.X - FMath.Abs (playerOffset);
                sprite.Display.Position = pos;
                Follow (config.StartFollowTime);
            } else {
                Wait (config.RespawnStartDelay);									// wait						
                currentVelocityX = FMath.Min (currentVelocityX, player.Config.MaxRunVelocity * 0.75f);		// slow down apparently...
            }
        }

        /// <summary>
        /// Turns collision off and locks the current X gap, so Update moves the lava in step with
        /// the player until the time runs out, then switches to Chasing.
        /// </summary>
        public void Follow (float time)
        {
            this.sprite.IsEntityCollidable = false;
            currentState = LavaState.Following;
            followDistance = this.player.Display.Position.X - this.sprite.Display.Position.X;
            this.sprite.Chomp ();
            followTime = time;
        }

        public void Wait (float time)
        {
            currentState = LavaState.Waiting;
            waitTime = time;
        }

        /// <summary>
        /// With the timer at zero, the next shouldWait call ends the wait and switches to Chasing.
        /// </summary>
        public void StopWaiting ()
        {
            waitTime = 0;
        }

        /// <summary>
        /// Counts the wait down by dt and returns true while time remains. At zero or below it
        /// resets the timer and switches to Chasing, so the same Update carries on moving.
        /// </summary>
        private bool shouldWait (float dt)
        {
            if (!IsWaiting)
                return false;

            this.waitTime -= dt;

            if (this.waitTime > 0)
                return true;

            this.waitTime = 0;
            this.currentState = LavaState.Chasing;
            return false;
        }

        /// <summary>
        /// dt drives the follow and wait timers, while timeFactor scales acceleration and velocity;
        /// the two are applied independently.
        /// </summary>
        public void Update (float dt, float timeFactor)
        {
            if (shouldWait (dt))
                return;

            // get current state info
            Bounds2 cr = this.camera.GetWorldRenderBounds ();
            Bounds2 sb = this.sprite.Display.GetlContentLocalBounds ();

            // position state
            float x;

            // state transition
            if (currentState == LavaState.Following) {
                // Following ignores velocity: the lava stays followDistance behind the player's
                // current X.
                x = this.player.Display.Position.X - followDistance;
                followTime -= dt;

                if (followTime <= 0) {
                    this.sprite.IsEntityCollidable = true;
                    this.currentState = LavaState.Chasing;
                    // Collision comes back and listeners are notified in the same frame the timer
                    // expires.
                    EventUtil.NotifyEvent (followCompleteHandlers, this);
                }
            } else {
                // velocity state
                currentVelocityX += config.AccelX * timeFactor;
                // Velocity was just raised by AccelX times timeFactor and has no cap here. With
                // velocity 2, AccelX 0.1 and timeFactor 1, the lava moves 2.1 this step.
                x = sprite.Display.Position.X + (currentVelocityX * timeFactor);
            }
            
            // safety, in case velocity gets too fast or player is still...
            x = FMath.Min (x, cr.Min.X + sb.Size.X);
            
            // set new position
            sprite.Display.Position = new Vector2 (x, sprite.Display.Position.Y);
            
             // world relative collision bounds
            Bounds2 localBounds = sb + sprite.Display.Position;
            // Both boxes are built from the clamped position set above, which keeps the lava's X
            // no more than one sprite width past the camera's left edge.
            Bounds2 playerBounds = this.player.LocalCollisionBounds + this.player.Display.Position;
            // Gap from the lava's right edge to the player's left collision edge, negative once
            // they overlap. It is divided by WarnDistance for the music, so 50 over 200 gives
            // 0.25.
            float distance = playerBounds.Min.X - localBounds.Max.X;
            
            // update music...
            this.soundController.UpdateLavaWarnMusic (distance / config.WarnDistance);

            // if overlaping the display bounds
            if (localBounds.Overlaps (cr)) {
                // Adds the sprite only on the first frame it overlaps the view; see showSprite.
                showSprite ();

                switch (this.currentState) {
                case LavaState.Waiting:
                    break;
                case LavaState.Following:
                    updateFollowState ();
                    break;
                case LavaState.Chasing:
                    // The mouth opening uses the same distance as the music.
                    updateChaseState (distance);
                    // notify player lava is close by..
                    if (!lavaCloseNotified) {
                        notifyPlayerLavaIsClose ();
                        lavaCloseNotified = true;
                    }
                    break;
                case LavaState.Eating:
                    // The player counts as in the mouth once its position is left of the sprite's
                    // collision right edge. This is checked every frame while the lava is visible.
                    if (this.player.WorldPosition.X < this.sprite.CollisionBounds.Max.X) {
                        playerInMouth = true;
                        checkEatComplete();
                    }
                    break;
                }
            } else {
                hideSprite ();
                // Cleared so the player is warned again the next time the lava enters view while
                // chasing.
                lavaCloseNotified = false;
            }
        }

        private void notifyPlayerLavaIsClose ()
        {
            this.player.ReactToLavaClose ();
        }

        /// <summary>
        /// While following, an idle sprite has a 1% chance per Update of starting a chomp.
        /// </summary>
        private void updateFollowState ()
        {
            if (this.sprite.IsChomping)
                return;

            // random chomping sounds.. but only when we part of the scene..
            if (RandUtil.Rand.NextDouble () < 0.01) {
                this.sprite.Chomp ();
            }
        }

        private void updateChaseState (float distance)
        {
            if (distance < config.OpenMouthDistance) {
                // A smaller gap opens the mouth wider. With OpenMouthDistance 100 and distance 25,
                // p is 0.75. A negative distance gives p above 1, which OpenMouth clamps.
                float p = 1f - (distance / config.OpenMouthDistance);
                this.sprite.OpenMouth (p);
            } else {
                this.sprite.Chase ();
            }
        }

        private void showSprite ()
        {
            // A null parent marks the sprite as detached, so adding it and registering it happen
            // once per entry into view.
            if (this.sprite.Display.Parent == null) {
                this.container.AddChild (this.sprite.Display, this.drawOrder);
                this.collisionManager.PersistentCollidables.Add (this.sprite);

                // Singleton
                TikiState.Instance.LavaIsClose = true;
            }
        }

        private void hideSprite ()
        {
            if (this.sprite.Display.Parent != null) {
                // Detaches without cleanup (false) and unregisters the sprite, so showSprite can
                // add the same sprite back later.
                this.container.RemoveChild (this.sprite.Display, false);
                this.collisionManager.PersistentCollidables.Remove (this.sprite);

                // Singleton
                TikiState.Instance.LavaIsClose = false;
            }
        }

        /// <summary>
        /// The guard stops repeated collisions during eating from subscribing the handler again or
        /// restarting the animation. Collision is turned off, the non-looping eat animation starts,
        /// and the player and sound are told.
        /// </summary>
        public void EatPlayer ()
        {
            if (currentState == LavaState.Eating)
                return;

            currentState = LavaState.Eating;
            this.sprite.IsEntityCollidable = false;
            sprite.OnAnimationComplete += HandleSpriteEatPlayerAnimationComplete;
            sprite.EatPlayer ();
            player.PrepareToBeEaten ();
            soundController.PlayEatSound ();
        }

        /// <summary>
        /// Unsubscribes at once, so only the first animation completion after EatPlayer counts as
        /// the eat finishing.
        /// </summary>
        private void HandleSpriteEatPlayerAnimationComplete (object sender, System.EventArgs e)
        {
            sprite.OnAnimationComplete -= HandleSpriteEatPlayerAnimationComplete;
            this.eatAnimationComplete = true;
            checkEatComplete();
        }

        /// <summary>
        /// Called from both the animation callback and Update, so death follows whichever of the
        /// two conditions is met last.
        /// </summary>
        private void checkEatComplete() {
            if (eatAnimationComplete && playerInMouth) {
                
                player.Die(PlayerDeathCause.LavaMonster);
            }
        }
        #endregion

        #region Dispose
        
        /// <summary>
        /// Only the sound controller and sprite are disposed here; the remaining references are
        /// just nulled in disposeManaged.
        /// </summary>
        public override void Dispose ()
        {
            Common.DisposeAndNullify<LavaSoundController> (ref soundController);
            Common.DisposeAndNullify<LavaSprite> (ref sprite);

            base.Dispose ();
        }

        protected override void disposeManaged ()
        {
            followCompleteHandlers = null;
            camera = null;
            player = null;
            collisionManager = null;
            container = null;

            base.disposeManaged ();
        }

        protected override void disposeUnManaged ()
        {
            base.disposeUnManaged ();
        }

        #endregion
    }
}
