/*
 * Reference-counted cache of Sound objects keyed by file path. ReserveSound returns the shared
 * Sound, creating it with a count of zero on first use, and adds one to the count. ReleaseSound
 * subtracts one and disposes and forgets the Sound once the count reaches zero.
 */
using System.Collections.Generic;

using Sce.PlayStation.Core.Audio;

namespace elsavex.Audio {
	static class SoundPool {
		#region Fields
		private static Dictionary<string, uint> soundReserveCount;
		private static Dictionary<string, Sound> activeSounds;
		#endregion

		#region Constructor
		static SoundPool() {
			soundReserveCount = new Dictionary<string, uint>();
			activeSounds = new Dictionary<string, Sound>();
		}
		#endregion

		#region Implementation
		public static Sound ReserveSound(string path) {
			Sound retVal = activeSounds.ContainsKey(path) ? activeSounds[path] : createSound(path);

			soundReserveCount[path] = (uint)++soundReserveCount[path];

			return retVal;
		}

		public static void ReleaseSound(string path) {
			// Two reservations give a count of 2, so only the second release disposes.
			if((uint)--soundReserveCount[path] <= 0) destroySound(path);
		}

		private static Sound createSound(string path) {
			Sound snd = new Sound(path);
			activeSounds.Add(path, snd);
			soundReserveCount.Add(path, 0);

			return snd;
		}

		private static void destroySound(string path) {
			activeSounds[path].Dispose();
			activeSounds.Remove(path);
			soundReserveCount.Remove(path);
		}
		#endregion

	}
}
