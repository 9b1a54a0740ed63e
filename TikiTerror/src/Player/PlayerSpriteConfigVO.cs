using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace TikiTerror.Player
{
	/// <summary>
	/// Plain holder of player tuning values with public fields and no constructor or defaults, so
	/// any value left unset stays zero.
	/// </summary>
	public class PlayerSpriteConfigVO
	{
		/// <summary>
		/// Vector2 is a struct, so reading this or the other Vector2 fields gives a copy, and
		/// changing that copy does not change the config.
		/// </summary>
		public Vector2 StartVelocity;
		public float GravityAccel;
		public float RunAccel;							// acceleration of the run
		public float MaxRunVelocity;
		/// <summary>
		/// Unlike MaxRunVelocity this is a Vector2, so it carries separate x and y values.
		/// </summary>
		public Vector2 MaxVelocity;
		public float MaxSpeedFriction;
		public float JumpVelocity;						// jump velocity
		public float JumpRiseMaxTime;					// maximum amount of rise time for the jump
		public float JumpHangMaxTime;
		public float GlideFallVelocity;
		public float GlideDragFactor;
		public float MinSlideDistance;					// minimum distance for the slide to happen
		public float TripAndFallTime;
		public float TripAndFallAccel;
		public float MaxRunVelocityAccel;
		public float SpeedBoostTime;
		/// <summary>
		/// Kept apart from SurfBoostMultiplier, so the speed boost and the wave ride each have
		/// their own multiplier.
		/// </summary>
		public float SpeedBoostMultiplier;
		public float InvincibleTime;					// number of seconds the player is invincible after a health refill
		public float RespawnInvincibleTime;				// number of seconds the player is invincible after a respawn
		public float SurfPowerupTime;					// number of seconds we should ride the wave after a surf powerup
		public float SurfBoostMultiplier;				// multiplier for the boost when riding a wave
		public float SurfHeight;						// the height charging up the surf group should be set to
		public float HandOfGodLaunchTime;				// time for Hand of God vertical launch
		public Vector2 HandOfGodLaunchAccel;			// accel for the Hand of God vertical launch
		public float DynamiteLaunchTime;				// time for Dynamite horizontal launch
		public Vector2 DynamiteLaunchAccel;				// accel for the Dynamite horizontal launch
		public float UfoCarryTime;						// time for UFO carry
		public Vector2 UfoCarryDistance;				// x and y offset for where player should be poisitioned in the UFO
		public float JewelMultiplyMultiplier;			// multiplier for jewels
		public float JewelMultiplyTime;					// time for jewels to last
	}
}
