/*
 * Returns every value declared in the PowerupType enum, obtained through Enum.GetValues and cast
 * to a typed sequence.
 */
using System.Collections.Generic;
using System.Linq;

namespace TikiTerror.Powerup {
	public static class PowerupTypeExtensions {
        public static IEnumerable<PowerupType> GetAll() {
            return System.Enum.GetValues(typeof(PowerupType)).Cast<PowerupType>();
        }
    }
}
