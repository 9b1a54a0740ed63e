/*
 * Holds one achievement's data. Description is rebuilt on every read by passing RawDescription and
 * the Params map to StringParser.ParseVars.
 */
using System.Collections.Generic;
using elsavex.Util;

namespace TikiTerror.Achievement
{
	public class AchievementVO
	{
		public AchievementID ID;
		public string Name;
		public string RawDescription;
		public string Description {
			get {
				return StringParser.ParseVars(RawDescription, Params);
			}
		}
		public string TrackerType;
		public int JewelReward;
		public Dictionary<string, string> Params;
		public bool IsSecret;

		public AchievementVO ()
		{
		}
	}
}
