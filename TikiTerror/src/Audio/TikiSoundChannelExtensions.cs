using elsavex.Audio;

namespace TikiTerror.Audio
{
	/// <summary>
	/// General app sounds
	/// </summary>
	public static class TikiSoundChannelExtensions
	{
		/// <summary>
		/// Gets the channel.
		/// </summary>
		/// <returns>The channel.</returns>
		public static SoundChannel Get(this TikiSoundChannel channel)
		{
			// The enum value doubles as the channel index registered through
			// SoundManager.AddChannel.
			return SoundManager.GetChannel((int)channel);
		}
	}
}
