/*
 * Groups the sound names the player sprite uses together with the channel they play on. Most
 * fields hold one name each, and LavaCloseScreams and StepSounds hold several variants.
 */
using elsavex.Audio;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using TikiTerror.Audio;

namespace TikiTerror.Player
{
	public class PlayerSpriteSoundVO
	{
		public SoundChannel SndChannel;
		public string Fall;
		public string HitGroundHeavy;
		public string HitGroundMedium;
		public string HitGroundLight;
		public string DynamiteExplosion;
		public string SurfLoop;
		public string InvincibilityLoop;
		public string SpeedBoost;
		public string StartGameScream;
		/// <summary>
		/// These arrays hold several alternative clips rather than a single name.
		/// </summary>
		public string[] LavaCloseScreams;
		public string[] StepSounds;
		public string SlideLoop;
		public string GlideLoop;
		public string FacePlant;
		public string ClothesLine;
		public string Tumble;
		public string BurnButt;
		public string Burn;
		public string Spike;
		public string Spear;
		public string Death;
	}
}
