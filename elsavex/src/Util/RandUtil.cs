/*
 * Exposes one System.Random, created in the static constructor, as a shared field.
 */
using System;

namespace elsavex.Util {
	public static class RandUtil {
		public static Random Rand;

		static RandUtil() {
			Rand = new Random();
		}
	}
}
