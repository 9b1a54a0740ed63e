/*
 * Runs the player character as a state machine over PlayerState, turning input calls, powerup
 * calls and collision callbacks into acceleration, velocity, animation, sound and events. Public
 * calls such as StartJump, StartSlide, Surf or Die only change the state, velocity or timers.
 * Update then applies the current state's behavior, adds acceleration on top of a gravity baseline
 * and integrates velocity. ApplyMovementAndCheckCollisions moves the sprite through the
 * LevelCollisionManager with a PlayerCollisionHandler built from this sprite. The outfit (this
 * sprite) and a child mask sprite are switched together through
 * TransitionOutfitAndMaskAnimationTo, and each real animation change recomputes the collision
 * bounds.
 */
#region Using Statements
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using elsavex.Debug;
using elsavex.HighLevel.GameEngine2D.Sprite;
using elsavex.Util;
using elsavex.HighLevel.GameEngine2D.Util;

using TikiTerror.Level;
using TikiTerror.Level.Collision;
using TikiTerror.Core;
using TikiTerror.Config;
using TikiTerror.Powerup;

using System;
using System.Linq;
using System.Collections.Generic;
#endregion Using Statements
namespace TikiTerror.Player
{
	public class PlayerSprite : ComplexSpriteAnimated, ILevelCollidable
	{
		/// <summary>
		/// Raised from the end of the death action sequence, so it fires after the death movement
		/// has played out; OnPlayerDeathStart fires as soon as Die runs.
		/// </summary>
		public event EventHandler<PlayerDeathEventArgs> OnPlayerDeathComplete;
		public event EventHandler<PlayerDeathEventArgs> OnPlayerDeathStart;

		public event EventHandler OnJewelEarned;
		public event EventHandler OnTikiCupTokenEarned;
		public event EventHandler OnJewelMultiplierEarned;
		public event EventHandler<PowerupEarnedEventArgs> OnPowerupEarned;

		public event EventHandler OnPlayerHitGround;
		
		#region Public Properties
		public PlayerSpriteConfigVO Config { get; private set; }
		public PlayerCollisionHandler CollisionHandler { get; private set; }

		public bool IsUserControllable { get; private set; }
		public bool IsTerrainCollidable { get; private set; }

		public PlayerDeathCause DeathCause { get; private set; }

		/// <summary>
		/// Units per frame at a time factor of 1; ApplyMovementAndCheckCollisions moves the sprite
		/// by this value times timeFactor. Positive Y is upward, as jumps add to Y and falls are
		/// clamped at negative values.
		/// </summary>
		public Vector2 CurrentVelocity { get { return currentVelocity; } }

		public Bounds2 LocalCollisionBounds { get { return localCollisionBounds; } }

		/// <summary>
		/// Both flags come from timers counted down in Update, so they turn false on their own once
		/// the time runs out.
		/// </summary>
		public bool IsInvincible { get { return (invincibleTimeLeft > 0); } }
		public bool IsAlive { get { return (currentState != PlayerState.Dead); } }
		public bool IsSliding { get { return (currentState == PlayerState.Sliding); } }
		public bool IsGliding { get { return (currentState == PlayerState.Gliding); } }

		public bool IsEntityCollidable { get; set; }
		public Vector2 WorldPosition { get { return Display.Position; } }
		public float Angle { get { return Display.Angle; } }
		/// <summary>
		/// World-space bounds: the local bounds, measured around the bottom-center origin, shifted
		/// by the sprite position.
		/// </summary>
		public Bounds2 CollisionBounds { get { return localCollisionBounds + Display.Position; } }
		#endregion Public Properties

		#region Private Properties
		/// <summary>
		/// Surfing always allows a jump. Running allows it only if HitGround ran since the last
		/// Update cleared the flag, or if ground lies within the jump tolerance below the bounds.
		/// Any other state, such as mid-air, refuses.
		/// </summary>
		private bool canJump { get { return (currentState == PlayerState.Surfing) || 
										   ((currentState == PlayerState.Running) && 
										    (hitGroundThisFrame || isTerrainCloseEnoughToJump())); } }
		#endregion Private Properties

		#region Private Members
		/// <summary>
		/// Length of one flash cycle in seconds, used by both the invincibility and the surf-ending
		/// warnings.
		/// </summary>
		private const float INVINCIBLE_FLASH_SECONDS = 0.25f;
		private const float INVINCIBLE_IN_OUT_TIME = 0.5f;

		/// <summary>
		/// Tags used to find or cancel running actions, so the invincibility fade-in and fade-out
		/// never fight over the tint.
		/// </summary>
		private enum PlayerActionTags
		{
			Death = 0,
			InvincibilityIn = 1,
			InvincibilityOut = 2
		}

		private Vector2 currentVelocity;
		private Bounds2 localCollisionBounds;

		private PlayerSpriteSoundController soundController;

		private Dictionary<PlayerSpriteAnimations, SpriteAnimationVO> outfitAnimations;
		private Dictionary<PlayerSpriteAnimations, SpriteAnimationVO> maskAnimations;
		private ComplexSpriteAnimated mask;

		private PlayerState currentState;
		/// <summary>
		/// Seconds spent in the current state; setState sets it to 0, and timed states such as jump
		/// rise, surf and launches compare it against Config limits.
		/// </summary>
		private float stateTime;
		/// <summary>
		/// Acceleration gathered during one Update; Update resets it to (0, GravityAccel) at its
		/// end, so each state's additions sit on top of gravity.
		/// </summary>
		private Vector2 currentAccel;

		private LevelCollisionManager collisionManager;

		private CollectionNoticeSprite collectionNoticeSprite;

		/// <summary>
		/// X distance moved while sliding, taken from the position change between Updates, and
		/// compared with Config.MinSlideDistance.
		/// </summary>
		private float distanceSlid;

		/// <summary>
		/// Position at the end of the last Update; the slide distance is measured against it after
		/// movement has been applied.
		/// </summary>
		private Vector2 lastPos;

		/// <summary>
		/// Set by HitGround and cleared at the end of Update, so it stays true only until the next
		/// Update finishes.
		/// </summary>
		private bool hitGroundThisFrame;
		/// <summary>
		/// Set whenever the animation really changes and cleared in PostCollisionUpdate;
		/// TripOverObstacle uses it to avoid stacking a trip animation on one already chosen this
		/// frame.
		/// </summary>
		private bool animUpdatedThisFrame;

		private float boostTimeLeft;
		private float invincibleTimeLeft;
		#endregion Private Members

		#region Ctor
		public PlayerSprite(PlayerSpriteConfigVO config, PlayerSpriteSoundController soundController,
		                    Dictionary<PlayerSpriteAnimations, SpriteAnimationVO> outfitAnimations, 
		                    Dictionary<PlayerSpriteAnimations, SpriteAnimationVO> maskAnimations,
		                    LevelCollisionManager collisionManager, CollectionNoticeSprite cupTokenCollectedSprite)
		{
			// The mask copies this origin below, and the collision bounds are scaled around the
			// bottom edge, so changes here move both.
			Display.Origin = TRS.Local.BottomCenter;

			Config = config;

			this.soundController = soundController;

			this.outfitAnimations = outfitAnimations;
			this.maskAnimations = maskAnimations;

			// TransitionOutfitAndMaskAnimationTo indexes both dictionaries with None for "no
			// animation"; mapping None to null keeps those lookups from throwing. This adds the
			// key to the caller's dictionaries.
			if(!this.outfitAnimations.ContainsKey(PlayerSpriteAnimations.None))
			{
				this.outfitAnimations.Add(PlayerSpriteAnimations.None, null);
			}

			if(!this.maskAnimations.ContainsKey(PlayerSpriteAnimations.None))
			{
				this.maskAnimations.Add(PlayerSpriteAnimations.None, null);
			}

			this.collisionManager = collisionManager;

			collectionNoticeSprite = cupTokenCollectedSprite;

			mask = new ComplexSpriteAnimated();
			mask.Display.Origin = Display.Origin;
			
			// As a child of this display, the mask follows the player's position, angle and
			// actions on Display.
			Display.AddChild(mask.Display);

			CollisionHandler = new PlayerCollisionHandler(this);

			TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.None, 
			                                   PlayerSpriteAnimations.Wait, 
			                                   PlayerSpriteAnimations.None);

			Play();
			mask.Play();
		}
		#endregion Ctor

		#region Public Methods
		/// <summary>
		/// A new game starts from Config.StartVelocity; any other start, such as a respawn, begins
		/// at MaxRunVelocity on X with the start Y velocity. Collisions, visibility and control are
		/// switched back on here after Die or UfoPickup turned them off.
		/// </summary>
		public void StartRunning(bool isNewGame)
		{
			IsEntityCollidable = true;
			IsTerrainCollidable = true;

			Display.Visible = true;

			boostTimeLeft = 0;

			distanceSlid = 0;
			
			DeathCause = PlayerDeathCause.None;
			setState(PlayerState.Running);
			
			if(isNewGame)
			{
				currentVelocity = Config.StartVelocity;
			}
			else
			{
				currentVelocity = new Vector2(Config.MaxRunVelocity, Config.StartVelocity.Y);
			}

			Play();

			soundController.PlayStartGameScream();

			IsUserControllable = true;
		}

		/// <summary>
		/// The destination is taken before startOffset is applied, so the player slides from
		/// position+startOffset to position+endOffset at 1300 units per second. Example: a 650-unit
		/// gap gives a 0.5 s linear move. Then BoostSpeed runs while still Introducing, which skips
		/// its sound and stats, the state becomes Running and onStartGameplay is called.
		/// </summary>
		public void StartIntroduction(Vector2 startOffset, Vector2 endOffset, Action onStartGameplay)
		{
			Vector2 origPos = Display.Position;
			Vector2 destPos = origPos + endOffset;

			Display.Position += startOffset;

			setState(PlayerState.Introducing);

			TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.None, PlayerSpriteAnimations.FreeFall, PlayerSpriteAnimations.TumbleFall, true);

			float dist = (destPos - Display.Position).Length();
			const float PIXELS_PER_SECOND = 1300;

			Sequence seq = new Sequence();
			seq.Add(new MoveTo(destPos, dist / PIXELS_PER_SECOND) { Tween = new DTween(t => { return Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.Linear(t); })});
			seq.Add(new CallFunc(BoostSpeed));
			seq.Add(new CallFunc(() => { setState(PlayerState.Running); } ));
			seq.Add(new CallFunc(onStartGameplay));

			Display.RunAction(seq);
		}

		/// <summary>
		/// The content bounds are scaled around (center X, 0), the bottom edge under the
		/// BottomCenter origin, then the bottom is raised by 13 units. While sliding the top drops
		/// to three quarters: a Max.Y of 100 becomes 75. This runs from SetAnimation, so the bounds
		/// follow animation changes, not state changes.
		/// </summary>
		private void updateLocalCollisionBounds()
		{
			localCollisionBounds = Display.GetlContentLocalBounds();
			localCollisionBounds = localCollisionBounds.Scale(Display.Scale, new Vector2(localCollisionBounds.Center.X, 0));
			localCollisionBounds.Min.Y += 13;

			//reduce height for sliding
			if(currentState == PlayerState.Sliding)
			{
				localCollisionBounds.Max.Y *= 0.75f;
			}
			
			animUpdatedThisFrame = true;
		}

		public void ReactToLavaClose()
		{
			soundController.PlayLavaCloseScream();
		}

		/// <summary>
		/// Serves as both jump and cancel: while sliding it leaves the slide unless a ceiling is
		/// close (in a tunnel), while gliding it drops to JumpFalling. Otherwise a jump starts only
		/// if canJump allows it.
		/// </summary>
		public void StartJump()
		{
			if(currentState == PlayerState.Sliding)
			{
				//determine if we should exit slide
				if(!isInTunnel())
				{
					stopSlide();
				}
			}
			else if(currentState == PlayerState.Gliding)
			{
				setState(PlayerState.JumpFalling);
			}
			else if(canJump)
			{
				//kill surfboard
				stopSurf();

				//add the jump affinity velocity
				currentVelocity.Y = FMath.Max(currentVelocity.Y, 0);
				// Only this frame's acceleration gets the jump impulse; JumpRising keeps adding
				// JumpVelocity each Update until the rise time ends or StopJump is called, which
				// gives a variable jump height.
				currentAccel.Y += Config.JumpVelocity;

				setState(PlayerState.JumpRising);
				stateTime = 0;

				//no need to play jump animation here, is played for all states in playerState updateState
			}
		}

		/// <summary>
		/// The tolerance is made negative because ground below gives a negative dy. Example: a
		/// tolerance of 10 and ground 4 units below gives dy -4 &gt; -10, so a jump is allowed.
		/// </summary>
		private bool isTerrainCloseEnoughToJump()
		{
			//true if terrain is slightly below current position

			float dy;
			float maxY = -GameConstants.MAX_PLAYER_HEIGHT_JUMP_TOLERANCE;

			return collisionManager.GetDeltaYToGround(localCollisionBounds + Display.Position, maxY, out dy) && dy > maxY;
		}

		/// <summary>
		/// Ending the rise early switches to falling, cutting the jump short; it does nothing in
		/// other states.
		/// </summary>
		public void StopJump()
		{
			if((currentState == PlayerState.JumpRising) || (currentState == PlayerState.JumpHanging))
			{
				setState(PlayerState.JumpFalling);
			}
		}

		public void StartGlide()
		{
			StartGlide(false);
		}

		/// <summary>
		/// Gliding is allowed only from the jump states or a hand-of-god fall unless force is set,
		/// and it swaps the fall sound loop for the glide loop.
		/// </summary>
		public void StartGlide(bool force)
		{
			if(force || (currentState == PlayerState.JumpFalling) ||
			   (currentState == PlayerState.JumpHanging) ||
			   (currentState == PlayerState.JumpRising) ||
			   (currentState == PlayerState.HandOfGodFalling))
			{
				setState(PlayerState.Gliding);

				soundController.StopFallLoop();
				soundController.StartGlideLoop();
			}
		}

		private void stopGlide()
		{
			soundController.StopGlideLoop();
		}

		public void StartSlide()
		{
			if((currentState == PlayerState.Running) || (currentState == PlayerState.Sliding))
			{
				distanceSlid = 0;

				soundController.StartSlideLoop();

				setState(PlayerState.Sliding, true);
			}
		}

		/// <summary>
		/// Puts the state back to Running and clears the shared tunnel flag; the callers that use
		/// it to cancel a slide call it even when not sliding.
		/// </summary>
		private void stopSlide()
		{
			setState(PlayerState.Running);

			soundController.StopSlideLoop();

			TikiState.Instance.IsPlayerInTunnel = false;
		}

		/// <summary>
		/// True when a ceiling lies less than MAX_PLAYER_TUNNEL_HEIGHT_TOLERANCE above the
		/// collision bounds.
		/// </summary>
		private bool isInTunnel()
		{
			float dy;
			float minY = GameConstants.MAX_PLAYER_TUNNEL_HEIGHT_TOLERANCE;
			
			collisionManager.GetDeltaYToCeiling(localCollisionBounds + Display.Position, minY, out dy);
			
			return collisionManager.GetDeltaYToCeiling(localCollisionBounds + Display.Position, minY, out dy) && dy < minY;
		}

		/// <summary>
		/// Ignored during launches and UFO carrying so ground contact can't end them. The fall
		/// check compares two negative values: with MaxVelocity.Y = -20 and a velocity of -5 the
		/// ratio is 0.25, above 0.2, so the landing sound plays. Sliding, tripping, surfing and the
		/// introduction keep their state, and the other states end in Running.
		/// </summary>
		public void HitGround()
		{
			if((currentState == PlayerState.HandOfGodLaunching) ||
			   (currentState == PlayerState.UfoCarrying) ||
			   (currentState == PlayerState.DynamiteLaunching))
			{
				return;
			}

			EventUtil.NotifyEvent(OnPlayerHitGround, this);

			soundController.StopFallLoop();

			stopGlide();

			//if player is falling fast enough, play an animation and sound
			if((currentVelocity.Y / Config.MaxVelocity.Y) > 0.2f)
			{
				soundController.PlayHitGround(currentState);
			}

			currentVelocity.Y = 0;

			//set to 0 degrees.
			Display.Angle = 0;

			hitGroundThisFrame = true;

			//exceptions to returning to Run
			if((currentState == PlayerState.Sliding) || (currentState == PlayerState.TrippingOverObject) || (currentState == PlayerState.Surfing) || (currentState == PlayerState.Introducing))
			{
				return;
			}

			switch(currentState)
			{
			case PlayerState.JumpFalling:
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.None, PlayerSpriteAnimations.None, PlayerSpriteAnimations.JumpOut);
				break;


			case PlayerState.Gliding:
			case PlayerState.HandOfGodFalling:
			{
				soundController.PlayTumble();
				// skipOut is true, so the tumble plays at once instead of waiting for an out
				// animation.
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.None, PlayerSpriteAnimations.None, PlayerSpriteAnimations.TumbleFall, true);
			}
				break;
			}

			setState(PlayerState.Running);
		}
		
		public void TripOverObstacle(PlayerTripType tripType)
		{
			TripOverObstacle(tripType, false);
		}

		/// <summary>
		/// isTerrain marks trips caused by terrain; if the animation already changed this frame,
		/// the trip animation is skipped, but slide and glide have already been stopped by then.
		/// Surfing, hand-of-god launching and UFO carrying return before stopBoost, so they keep
		/// their boost.
		/// </summary>
		public void TripOverObstacle(PlayerTripType tripType, bool isTerrain)
		{
			//if invincible, nevermind
			if(IsInvincible)
			{
				AppManager.User.Stats.TotalInvincibleCollisions++;
				return;
			}

			if(IsSliding)
			{
				stopSlide();
			}
			stopGlide();

			//If this was a terrain collision back in the same frame and we already played a jump-out animation,
			//we don't want to play a trip animation on top of the jump out.
			if(isTerrain && animUpdatedThisFrame)
			{
				return;
			}
			
			//surf, hand of god and ufo take precedence over everything
			if((currentState == PlayerState.Surfing) || 
			   (currentState == PlayerState.HandOfGodLaunching) || 
			   (currentState == PlayerState.UfoCarrying))
			{
				return;
			}

			switch(tripType)
			{
			case PlayerTripType.Clothesline:
				soundController.PlayClothesLine();
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.ClotheslineFall, PlayerSpriteAnimations.ClothesLineLoop, PlayerSpriteAnimations.GetUp);
				break;

			case PlayerTripType.ClutchBum:
				soundController.PlayBurnButt();
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.ClutchButtFall, getRunLoop(), PlayerSpriteAnimations.None);
				break;

			case PlayerTripType.BurnClutchBum:
				AppManager.User.Stats.TotalTimesBurned++;

				soundController.PlayBurnButt();
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.ClutchButtFall, getRunLoop(), PlayerSpriteAnimations.None);
				break;

			case PlayerTripType.ImpaleClutchBum:
				AppManager.User.Stats.TotalTimesImpaled++;

				soundController.PlaySpearHit();
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.ClutchButtFall, getRunLoop(), PlayerSpriteAnimations.None);
				break;

			case PlayerTripType.FacePlant:
				soundController.PlayFacePlant();
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.FaceplantFall, PlayerSpriteAnimations.FaceplantFallLoop, PlayerSpriteAnimations.GetUp);
				break;

			case PlayerTripType.Tumble:
				soundController.PlayTumble();
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.TumbleFall, getRunLoop(), PlayerSpriteAnimations.None);
				break;

			default:
				// Reached after the slide and glide have already been stopped.
				throw new ArgumentException("Trip type not yet supported");
			}

			stopBoost();
			setState(PlayerState.TrippingOverObject);
		}

		/// <summary>
		/// Boost time adds up: 2 s left plus a SpeedBoostTime of 3 gives 5. Every call also
		/// multiplies the current X velocity.
		/// </summary>
		public void BoostSpeed()
		{
			boostTimeLeft += Config.SpeedBoostTime;
			currentVelocity.X *= Config.SpeedBoostMultiplier;

			//no sounds while we're introducing the player
			if(currentState == PlayerState.Introducing)
			{
				return;
			}

			TikiState.Instance.IsPlayerBoosting = true;
			AppManager.User.Stats.TotalBoostsCollected++;

			soundController.PlaySpeedBoost();
		}

		public bool IsBoosting { get { return (boostTimeLeft > 0); } }

		/// <summary>
		/// Called only while boosting. Any forward acceleration from this frame's state, such as
		/// the run acceleration, is multiplied too.
		/// </summary>
		private void updateBoost(float dt)
		{
			boostTimeLeft -= dt;
			if(boostTimeLeft <= 0)
			{
				stopBoost();
			}

			if(currentAccel.X > 0)
			{
				currentAccel.X *= Config.SpeedBoostMultiplier;
			}
		}

		/// <summary>
		/// Caps X velocity back to MaxRunVelocity, so a boosted speed is lost when the boost ends
		/// or the player trips.
		/// </summary>
		private void stopBoost()
		{
			boostTimeLeft = 0;
			currentVelocity.X = FMath.Min(currentVelocity.X, Config.MaxRunVelocity);

			TikiState.Instance.IsPlayerBoosting = false;
		}

		public void GoInvincible()
		{
			GoInvincible(false);
		}

		/// <summary>
		/// Respawn invincibility replaces the remaining time; powerup invincibility adds to it. The
		/// fade to PLAYER_INVINCIBILITY_ALPHA starts only if no fade-in is running, and any
		/// fade-out is cancelled first so the two tints don't overlap. Sound and stats are only for
		/// the powerup case.
		/// </summary>
		public void GoInvincible(bool isRespawn)
		{
			invincibleTimeLeft = isRespawn ? Config.RespawnInvincibleTime : invincibleTimeLeft + Config.InvincibleTime;

			//only tint if it's not tinting already
			if(Display.GetActionByTag((int)PlayerActionTags.InvincibilityIn) == null)
			{
				ActionUtil.CancelAllActionsByTag(Display, (int)PlayerActionTags.InvincibilityOut);
				ActionUtil.CancelAllActionsByTag(mask.Display, (int)PlayerActionTags.InvincibilityOut);

				Vector4 color = new Vector4(Display.Color.X, Display.Color.Y, Display.Color.Z, GameConstants.PLAYER_INVINCIBILITY_ALPHA);

				Display.RunAction(new TintTo(color, INVINCIBLE_IN_OUT_TIME) { Tag = (int)PlayerActionTags.InvincibilityIn });
				mask.Display.RunAction(new TintTo(color, INVINCIBLE_IN_OUT_TIME) { Tag = (int)PlayerActionTags.InvincibilityIn });
			}

			if(!isRespawn)
			{
				soundController.StartInvincibilityLoop();
				AppManager.User.Stats.TotalAlienInvincibilityCollected++;
			}
		}

		/// <summary>
		/// Leaves the alpha to the fade-in action while it runs. In the last second the alpha
		/// flashes: at 0.875 s left, t is 0 and alpha 1; at 0.9 s, t is 0.2 and alpha 0.88; at 0.75
		/// s, t is 1 and alpha 0.4, so it swings between 0.4 and 1 every 0.25 s.
		/// </summary>
		private void updateInvincible(float dt)
		{
			invincibleTimeLeft -= dt;

			//tint if not blinking
			if(Display.GetActionByTag((int)PlayerActionTags.InvincibilityIn) == null)
			{
				Vector4 color = Display.Color;

				if(invincibleTimeLeft < 1)
				{
					float t = FMath.Abs(((invincibleTimeLeft % INVINCIBLE_FLASH_SECONDS) - (INVINCIBLE_FLASH_SECONDS / 2)) / (INVINCIBLE_FLASH_SECONDS / 2));
					color.A = 1 - (t * 0.6f);
				}
				else
				{
					color.A = GameConstants.PLAYER_INVINCIBILITY_ALPHA;
				}

				Display.Color = color;
				mask.Display.Color = color;
			}

			if(invincibleTimeLeft <= 0)
			{
				stopInvincible();
			}
		}

		/// <summary>
		/// Cancels any fade-in still running and fades both sprites back to full alpha over half a
		/// second.
		/// </summary>
		private void stopInvincible()
		{
			invincibleTimeLeft = 0;
			
			ActionUtil.CancelAllActionsByTag(Display, (int)PlayerActionTags.InvincibilityIn);
			ActionUtil.CancelAllActionsByTag(mask.Display, (int)PlayerActionTags.InvincibilityIn);

			Vector4 color = new Vector4(Display.Color.X, Display.Color.Y, Display.Color.Z, 1);
			Display.RunAction(new TintTo(color, INVINCIBLE_IN_OUT_TIME) { Tag = (int)PlayerActionTags.InvincibilityOut });
			mask.Display.RunAction(new TintTo(color, INVINCIBLE_IN_OUT_TIME) { Tag = (int)PlayerActionTags.InvincibilityOut });

			soundController.StopInvincibilityLoop();
		}
		
		/// <summary>
		/// The state is set with resetTime, so collecting another surfboard while surfing restarts
		/// the SurfPowerupTime countdown. Upward motion is cut, but downward motion is kept.
		/// </summary>
		public void Surf()
		{
			if(IsAlive && (currentState != PlayerState.HandOfGodLaunching && 
			               currentState != PlayerState.DynamiteLaunching && 
			               currentState != PlayerState.UfoCarrying))
			{
				//cancel glide state
				stopGlide();

				//cancel slide state
				stopSlide();

				//cancel upward motion
				if(currentVelocity.Y > 0)
				{
					currentVelocity.Y = 0;
				}

				currentVelocity.X *= Config.SurfBoostMultiplier;

				setState(PlayerState.Surfing, true);

				AppManager.User.Stats.TotalSurfboardsCollected++;

				soundController.StartSurfLoop();
			}
		}

		/// <summary>
		/// Same flash as the invincibility warning, driven by the surf time left, and full alpha
		/// before the last second.
		/// </summary>
		private void updateSurfCompleteWarning(float surfTimeLeft)
		{
			Vector4 color = Display.Color;
			
			if(surfTimeLeft < 1)
			{
				float t = FMath.Abs(((surfTimeLeft % INVINCIBLE_FLASH_SECONDS) - (INVINCIBLE_FLASH_SECONDS / 2)) / (INVINCIBLE_FLASH_SECONDS / 2));
				color.A = 1 - (t * 0.6f);
			}
			else
			{
				color.A = 1;
			}
			
			Display.Color = color;
			mask.Display.Color = color;
		}
		
		/// <summary>
		/// Besides the sound, it resets both sprites to full alpha in case the surf warning left
		/// them faded.
		/// </summary>
		private void stopSurf()
		{
			Vector4 color = Display.Color;
			color.A = 1;
			Display.Color = color;
			mask.Display.Color = color;

			soundController.StopSurfLoop();
		}

		/// <summary>
		/// resetTime restarts the launch timer when dynamite hits during a launch. X velocity
		/// becomes exactly MaxRunVelocity and downward motion stops before Update starts adding
		/// DynamiteLaunchAccel.
		/// </summary>
		public void DynamiteBlast()
		{
			if(IsAlive && (currentState != PlayerState.HandOfGodLaunching))
			{
				//cancel surf state
				stopSurf();
				
				//cancel slide state
				stopSlide();
				
				//cancel glide state
				stopGlide();
				
				setState(PlayerState.DynamiteLaunching, true);
				
				currentVelocity.X = Config.MaxRunVelocity;
				
				//cancel downward motion
				if(currentVelocity.Y < 0)
				{
					currentVelocity.Y = 0;
				}

				AppManager.User.Stats.TotalDynamiteCollected++;

				soundController.PlayDynamiteExplosion();
				soundController.StartFallLoop();
			}
		}
		
		/// <summary>
		/// Returns false without effect when dead, so the caller can tell whether the launch
		/// happened.
		/// </summary>
		public bool HandOfGodBlast()
		{
			if(IsAlive)
			{
				//cancel surf state
				stopSurf();
				
				//cancel slide state
				stopSlide();
				
				//cancel glide state
				stopGlide();
				
				setState(PlayerState.HandOfGodLaunching);
				
				currentVelocity.X = Config.MaxRunVelocity;
				
				//cancel downward motion
				if(currentVelocity.Y < 0)
				{
					currentVelocity.Y = 0;
				}

				soundController.StartFallLoop();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Turns off both kinds of collision and zeroes all motion; Update keeps zeroing them each
		/// frame while carried, until UfoDrop.
		/// </summary>
		public bool UfoPickup()
		{
			if(IsAlive)
			{
				stopSurf();
				stopSlide();
				stopGlide();

				IsTerrainCollidable = false;
				IsEntityCollidable = false;

				setState(PlayerState.UfoCarrying);

				currentVelocity = Vector2.Zero;
				currentAccel = Vector2.Zero;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Collisions come back on and the state becomes HandOfGodFalling, which HitGround turns
		/// into Running and from which StartGlide may start a glide.
		/// </summary>
		public void UfoDrop(Vector2 velocity)
		{
			IsEntityCollidable = true;
			IsTerrainCollidable = true;
			
			currentVelocity = velocity;

			setState(PlayerState.HandOfGodFalling);
		}

		private PlayerSpriteAnimations getRunLoop()
		{
			return IsBoosting ? PlayerSpriteAnimations.BoostRun : PlayerSpriteAnimations.Run;
		}

		/// <summary>
		/// Order matters: the state's behavior first adds to currentAccel, then boost and
		/// invincibility timers run, then the acceleration is scaled by timeFactor and added to
		/// velocity. X above MaxVelocity.X gets MaxSpeedFriction added, Y is kept no lower than
		/// MaxVelocity.Y, and the acceleration is reset to gravity for the next frame.
		/// </summary>
		public void Update(float dt, float timeFactor)
		{
			stateTime += dt;
			
			//update state-specific behaviors
			switch(currentState)
			{
			case PlayerState.Waiting:
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.None, PlayerSpriteAnimations.Wait, PlayerSpriteAnimations.None);
				break;

			case PlayerState.Running:
				//run acceleration
				if(currentVelocity.X < Config.MaxRunVelocity)
				{
					// Adds only what is missing up to the cap: with MaxRunVelocity 10, X velocity
					// 9.5 and RunAccel 2, it adds 0.5.
					currentAccel.X += FMath.Min(Config.RunAccel, FMath.Max((Config.MaxRunVelocity - currentVelocity.X), 0));
				}

				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.None, getRunLoop(), PlayerSpriteAnimations.None);

				soundController.UpdateStepSound(dt);
				break;

			case PlayerState.Gliding:
				//glide consumes x and falls slowly
				currentAccel.X += currentVelocity.X * Config.GlideDragFactor;

				//clamp fall velocity to the glide fall velocity
				if(currentVelocity.Y <= Config.GlideFallVelocity)
				{
					currentVelocity.Y = Config.GlideFallVelocity;
					currentAccel.Y -= Config.GravityAccel;
				}
				else if(currentVelocity.Y > 0)
				{
					currentAccel.Y -= currentVelocity.Y / 4;
				}

				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.GlideIn, PlayerSpriteAnimations.GlideLoop, PlayerSpriteAnimations.GlideOut);
				break;

			case PlayerState.TrippingOverObject:
				// Trip slow-down is applied only while X velocity is larger than the size of
				// TripAndFallAccel, so it can't push the player backwards. Example: an accel of -3
				// at velocity 2 adds nothing.
				if(stateTime >= Config.TripAndFallTime)
				{
					setState(PlayerState.Running);
				}
				else if(currentVelocity.X > FMath.Abs(Config.TripAndFallAccel))
				{
					currentAccel.X += Config.TripAndFallAccel;
				}
				break;

			case PlayerState.Sliding:
				// Position moved during the last ApplyMovementAndCheckCollisions, since lastPos
				// was stored at the end of the previous Update.
				distanceSlid += Display.Position.X - lastPos.X;

				//after the minimum slide distance, keep sliding only while in a tunnel
				if(distanceSlid >= Config.MinSlideDistance)
				{
					if(isInTunnel())
					{
						TikiState.Instance.IsPlayerInTunnel = true;
						// Setting the distance to half the minimum makes the tunnel check run
						// again after another half minimum: with 200, it restarts at 100 and
						// checks again after 100 more units.
						distanceSlid = Config.MinSlideDistance / 2;
					}
					else
					{
						stopSlide();
					}
				}

				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.SlideIn, PlayerSpriteAnimations.SlideLoop, PlayerSpriteAnimations.SlideOut);
				break;

			case PlayerState.Surfing:
				if(stateTime >= Config.SurfPowerupTime)
				{
					stopSurf();
					// The state is still Surfing here, so canJump allows it and the surf ends in a
					// jump.
					StartJump();
				}
				else
				{
					float dy;
					
					if(!collisionManager.GetDeltaYToGround(localCollisionBounds + Display.Position, float.MinValue, out dy) || dy >= -Config.SurfHeight)
					{
						//hold the board at surf height above close terrain
						if(dy >= -Config.SurfHeight)
						{
							// Keeps the bottom SurfHeight above the ground: with SurfHeight 20 and
							// ground 5 units below (dy -5), the sprite moves up 15.
							Display.Position = new Vector2(Display.Position.X, Display.Position.Y + dy + Config.SurfHeight);
						}

						currentVelocity.Y = 0;
						currentAccel.Y = 0;
					}

					updateSurfCompleteWarning(Config.SurfPowerupTime - stateTime);
				}

				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.SurfIn, PlayerSpriteAnimations.SurfLoop, PlayerSpriteAnimations.SurfOut);
				break;
				
			case PlayerState.JumpRising:
				// Added every frame until JumpRiseMaxTime; then JumpHanging takes over until
				// JumpHangMaxTime.
				currentAccel.Y += Config.JumpVelocity;

				//state to JumpHanging after rise max time reached
				if(stateTime >= Config.JumpRiseMaxTime)
				{
					setState(PlayerState.JumpHanging);
				}

				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.JumpIn, PlayerSpriteAnimations.None, PlayerSpriteAnimations.None);
				break;
				
			case PlayerState.JumpHanging:
				//hangtime. cancel gravity accel if velocity <= 0
				if(currentVelocity.Y <= 0)
				{
					// Subtracting gravity from the (0, GravityAccel) baseline leaves no vertical
					// acceleration, so once the upward speed is gone the player floats for the
					// hang time.
					currentAccel.Y -= Config.GravityAccel;
				}

				//state to JumpFalling after hang max time reached
				if(stateTime >= Config.JumpHangMaxTime)
				{
					setState(PlayerState.JumpFalling);
				}

				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.JumpIn, PlayerSpriteAnimations.None, PlayerSpriteAnimations.None);
				break;
				
			case PlayerState.JumpFalling:
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.None, PlayerSpriteAnimations.FreeFall, PlayerSpriteAnimations.None);
				break;
				
			case PlayerState.DynamiteLaunching:
				if(stateTime <= Config.DynamiteLaunchTime)
				{
					// Added every frame for the launch time, then the state switches to the
					// falling state shared with the hand-of-god launch.
					currentAccel += Config.DynamiteLaunchAccel;
				}
				else
				{
					setState(PlayerState.HandOfGodFalling);
				}

				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.None, PlayerSpriteAnimations.Blast, PlayerSpriteAnimations.None);
				break;

			case PlayerState.HandOfGodLaunching:
				if(stateTime <= Config.HandOfGodLaunchTime)
				{
					currentAccel += Config.HandOfGodLaunchAccel;
				}
				else
				{
					setState(PlayerState.HandOfGodFalling);
				}

				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.None, PlayerSpriteAnimations.Blast, PlayerSpriteAnimations.None);
				break;

			case PlayerState.HandOfGodFalling:
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.None, PlayerSpriteAnimations.FreeFall, PlayerSpriteAnimations.None);
				break;

			case PlayerState.UfoCarrying:
				currentVelocity = Vector2.Zero;
				currentAccel = Vector2.Zero;

				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.UfoIn, PlayerSpriteAnimations.UfoLoop, PlayerSpriteAnimations.UfoOut);
				break;

			case PlayerState.Dead:
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.Dead, PlayerSpriteAnimations.DeadHold, PlayerSpriteAnimations.None);
				break;

			case PlayerState.Introducing:
				// Nothing is set here, so the falling animation chosen in StartIntroduction keeps
				// playing during the scripted move.
				break;
				
			default:
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.None, getRunLoop(), PlayerSpriteAnimations.None);
				break;
			}
			
			if(IsBoosting)
			{
				updateBoost(dt);
			}

			if(IsInvincible)
			{
				updateInvincible(dt);
			}

			// Scaling here means state and gravity acceleration both follow timeFactor, the same
			// factor that scales velocity into movement.
			currentAccel *= timeFactor;

			//adjust velocity by accel vector
			//clamp velocity by config max velocity for x and y
			Config.MaxRunVelocity += Config.MaxRunVelocityAccel * timeFactor;
			currentVelocity.X += currentAccel.X;
			if(currentVelocity.X > Config.MaxVelocity.X)
			{
				currentVelocity.X += Config.MaxSpeedFriction;
			}

			currentVelocity.Y = FMath.Max(currentVelocity.Y + currentAccel.Y, Config.MaxVelocity.Y);
			
			//clear accel for next frame (accel is added only once per frame), add only gravity accel
			currentAccel = new Vector2(0, Config.GravityAccel);

			lastPos = Display.Position;

			hitGroundThisFrame = false;
		}

		/// <summary>
		/// Runs after collisions, so TripOverObstacle can still see whether a terrain collision
		/// changed the animation during the same frame.
		/// </summary>
		public void PostCollisionUpdate(float dt, float timeFactor)
		{
			animUpdatedThisFrame = false;
		}

		//resetTime: if true reset state time to 0 even if new state is same as old
		private void setState(PlayerState state)
		{
			setState(state, false);
		}

		/// <summary>
		/// Setting the same state again does nothing unless resetTime is set; otherwise stateTime
		/// restarts at 0.
		/// </summary>
		private void setState(PlayerState state, bool resetTime)
		{
			if((state == currentState) && !resetTime)
			{
				return;
			}
			
			stateTime = 0;
			
			currentState = state;
		}

		/// <summary>
		/// Dead players don't move here, since death movement is played by actions on Display. The
		/// terrain pass may shorten the move to a stop point; entity collisions are checked at the
		/// final position, and the handler applies what both passes collected.
		/// </summary>
		public void ApplyMovementAndCheckCollisions(float dt, float timeFactor)
		{
			if(!IsAlive)
			{
				return;
			}
			
			Vector2 dest = Display.Position + (currentVelocity * timeFactor);

			if(IsTerrainCollidable)
			{
				dest = collisionManager.HandleTerrainCollisionsBetween(LocalCollisionBounds, Display.Position, dest, CollisionHandler);
			}

			Display.Position = dest;

			if(IsEntityCollidable)
			{
				collisionManager.HandleLevelCollidableCollisionsBetween(this, CollisionHandler);
			}
			
			CollisionHandler.ApplyHandledCollisions();
		}

		/// <summary>
		/// If gliding, StartJump turns the glide into a fall, and StopJump ends any rise. Then
		/// horizontal motion stops and Y velocity and acceleration are capped at GravityAccel*10
		/// and GravityAccel. Control is taken away, but the player stays alive and collidable.
		/// </summary>
		public void PrepareToBeEaten()
		{
			if(!IsAlive)
			{
				return;
			}

			//if gliding, cancel glide (could be gliding when attacked at wait or complete interstitials
			if(IsGliding)
			{
				StartJump();
			}

			//cancel any momentum
			currentVelocity.X = 0;
			StopJump();
			currentVelocity.Y = FMath.Min(currentVelocity.Y, Config.GravityAccel * 10);
			currentAccel.Y = FMath.Min(currentAccel.Y, Config.GravityAccel);

			currentAccel.X = 0;
			IsUserControllable = false;
		}

		/// <summary>
		/// Returns at once if already dead, so death events fire once per life. Control and
		/// collisions go off and horizontal motion stops. An unsupported cause throws after the
		/// state has already become Dead.
		/// </summary>
		public void Die(PlayerDeathCause cause)
		{
			if(!IsAlive)
			{
				return;
			}
			
			setState(PlayerState.Dead);
			
			IsEntityCollidable = false;
			IsUserControllable = false;
			IsTerrainCollidable = false;

			//no motion
			currentVelocity.X = 0;
			currentAccel.X = 0;

			DeathCause = cause;

			soundController.StopAllLoops();

			Sequence deathSeq;

			//do play dead animation
			switch(cause)
			{
			case PlayerDeathCause.LavaMonster:
				soundController.PlayBurnDeath();
				Display.Visible = false;

				// The sprite is hidden and the sequence is empty, so death complete follows right
				// after death start.
				deathSeq = new Sequence();
				break;
				
			case PlayerDeathCause.SpikePitFall:
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.Dead, PlayerSpriteAnimations.DeadHold, PlayerSpriteAnimations.None);
				currentVelocity.Y = currentAccel.Y = 0;

				AppManager.User.Stats.TotalTimesImpaled++;
				AppManager.User.Stats.TotalSpikePitDeaths++;

				soundController.PlaySpikeDeath();
				deathSeq = getPitFallSequence();
				break;
				
			case PlayerDeathCause.LavaPitFall:
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.Dead, PlayerSpriteAnimations.DeadHold, PlayerSpriteAnimations.None);
				currentVelocity.Y = currentAccel.Y = 0;

				AppManager.User.Stats.TotalTimesBurned++;
				AppManager.User.Stats.TotalLavaPitDeaths++;

				soundController.PlayPitDeath();
				soundController.PlayBurnDeath();
				deathSeq = getPitFallSequence();
				break;
				
			case PlayerDeathCause.PitFall:
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.Dead, PlayerSpriteAnimations.DeadHold, PlayerSpriteAnimations.None);
				currentVelocity.Y = currentAccel.Y = 0;

				soundController.PlayPitDeath();
				deathSeq = getPitFallSequence();
				break;
				
			case PlayerDeathCause.WallSplat:
				TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations.Dead, PlayerSpriteAnimations.DeadHold, PlayerSpriteAnimations.None);
				currentVelocity.Y = currentAccel.Y = 0;

				soundController.PlayPitDeath();
				deathSeq = getWallSplatSequence();
				break;
				
			default:
				throw new Exception("Death cause not supported: " + Enum.GetName(typeof(PlayerDeathCause), cause));
			}

			notifyPlayerDeathStart(cause);

			//notify death complete once the death sequence has finished
			deathSeq.Add(new CallFunc(() => { notifyPlayerDeathComplete(DeathCause); } ));

			Display.RunAction(deathSeq);
		}

		/// <summary>
		/// Rises 250 units over 0.6 s easing out, then drops 1000 over 1.2 s easing in, ending 750
		/// below the death point.
		/// </summary>
		private Sequence getPitFallSequence()
		{
			Sequence seq = new Sequence() { Tag = (int)PlayerActionTags.Death };
			seq.Add(new MoveBy(new Vector2(0, 250), 0.6f) { Tween = new DTween(t => { return Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.PowEaseOut(t, 2); } )});
			seq.Add(new MoveBy(new Vector2(0, -1000), 1.2f) { Tween = new DTween(t => { return Sce.PlayStation.HighLevel.GameEngine2D.Base.Math.PowEaseIn(t, 2); } )});

			return seq;
		}

		/// <summary>
		/// Moves 150 units left while dropping by Y+200, so the sprite always ends at Y = -200
		/// whatever its starting height.
		/// </summary>
		private Sequence getWallSplatSequence()
		{
			Sequence seq = new Sequence() { Tag = (int)PlayerActionTags.Death };
			seq.Add(new MoveBy(new Vector2(-150, -(Display.Position.Y + 200)), 1.5f));

			return seq;
		}

		public void EarnJewel()
		{
			EventUtil.NotifyEvent(OnJewelEarned, this);
		}

		public void EarnTikiCupToken()
		{
			showCollectionNotice(collectionNoticeSprite.CommonFrames.TikiCup, null);
			EventUtil.NotifyEvent(OnTikiCupTokenEarned, this);
		}

		public void EarnJewelMultiplier()
		{
			EventUtil.NotifyEvent(OnJewelMultiplierEarned, this);
		}

		/// <summary>
		/// Picks an index in [0, count) and casts it to PowerupType. Only ExtraLives, HandOfGod and
		/// UFO have a notice frame; any other type gets null, showCollectionNotice returns early
		/// and OnPowerupEarned is not raised.
		/// </summary>
		public void EarnRandomPowerup()
		{
			PowerupType type = (PowerupType)RandUtil.Rand.Next(PowerupTypeExtensions.GetAll().Count());
			SpriteFrameVO frame;

			switch(type)
			{
			case PowerupType.ExtraLives:
				frame = collectionNoticeSprite.CommonFrames.ExtraLife;
				break;
			case PowerupType.HandOfGod:
				frame = collectionNoticeSprite.CommonFrames.HandOfGod;
				break;
			case PowerupType.UFO:
				frame = collectionNoticeSprite.CommonFrames.UFO;
				break;
			default:
				frame = null;
				break;
			}

			showCollectionNotice(frame, () => EventUtil.NotifyEvent(OnPowerupEarned, this, new PowerupEarnedEventArgs(type, collectionNoticeSprite)));
		}
		
		/// <summary>
		/// The notice is placed at the horizontal middle and top of the local collision bounds. The
		/// callback is passed to ShowOnTarget, so it runs from the notice sprite rather than here.
		/// </summary>
		private void showCollectionNotice(SpriteFrameVO frame, Action onFadeOut)
		{
			if(frame == null)
			{
				return;
			}
			
			Vector2 destPos = new Vector2(LocalCollisionBounds.Min.X + 0.5f * (LocalCollisionBounds.Max.X - LocalCollisionBounds.Min.X), LocalCollisionBounds.Max.Y);
			
			collectionNoticeSprite.ShowOnTarget(Display, destPos, frame, onFadeOut);
		}

		private void notifyPlayerDeathStart(PlayerDeathCause cause)
		{
			if(OnPlayerDeathStart != null)
			{
				OnPlayerDeathStart(this, new PlayerDeathEventArgs(cause));
			}
		}

		private void notifyPlayerDeathComplete(PlayerDeathCause cause)
		{
			if(OnPlayerDeathComplete != null)
			{
				OnPlayerDeathComplete(this, new PlayerDeathEventArgs(cause));
			}
		}

		public void TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations animIn, PlayerSpriteAnimations animLoop, PlayerSpriteAnimations animOut)
		{
			TransitionOutfitAndMaskAnimationTo(animIn, animLoop, animOut, false);
		}

		/// <summary>
		/// Each key is looked up in both dictionaries, so a key missing from either throws; None
		/// maps to null. The same in, loop and out animations go to this sprite and the mask, which
		/// keeps them in step.
		/// </summary>
		public void TransitionOutfitAndMaskAnimationTo(PlayerSpriteAnimations animIn, PlayerSpriteAnimations animLoop, PlayerSpriteAnimations animOut, bool skipOut)
		{
			TransitionAnimationTo(outfitAnimations[animIn], outfitAnimations[animLoop], outfitAnimations[animOut], skipOut);
			mask.TransitionAnimationTo(maskAnimations[animIn], maskAnimations[animLoop], maskAnimations[animOut], skipOut);
		}

		/// <summary>
		/// Returns early when the animation is the same, so the bounds and the per-frame animation
		/// flag change only on a real switch.
		/// </summary>
		public override void SetAnimation(SpriteAnimationVO animation)
		{
			if(CurrentAnimation == animation)
			{
				return;
			}

			base.SetAnimation(animation);
			updateLocalCollisionBounds();
		}
		#endregion Public Methods

		#region Protected Methods
		/// <summary>
		/// Stops sounds and drops references and all event subscribers so listeners aren't kept
		/// alive by this sprite.
		/// </summary>
		protected override void disposeManaged()
		{
			soundController.StopAllLoops();

			outfitAnimations = null;
			maskAnimations = null;

			collisionManager = null;
			CollisionHandler = null;

			OnPlayerDeathComplete = null;				
			OnPlayerDeathStart = null;
			OnJewelEarned = null;
			OnTikiCupTokenEarned = null;
			OnJewelMultiplierEarned = null;
			OnPowerupEarned = null;
			OnPlayerHitGround = null;
			
			base.disposeManaged();
		}

		protected override void disposeUnManaged()
		{
			// The mask is a child display owned by this sprite, so it is disposed along with it.
			Common.DisposeAndNullify(ref mask);

			base.disposeUnManaged();
		}
		#endregion Protected Methods
	}
}
