/*
 * Reads return-reward settings from the core game config: a daily jewel amount picked by streak
 * length, and a fixed weekly jewel and powerup reward.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace TikiTerror.Config
{
	public static class ReturnRewardConfigLookup
	{
		private static XElement xml;
		
		static ReturnRewardConfigLookup ()
		{
			xml = GameConfig.CoreConfig.Element("ReturnRewardConfig");
		}
		
		public static int GetJewelRewardForConsecutiveDays(uint consecutiveDays) {
			var jewelElements = xml.Element("DailyRewards").Elements("JewelReward");
			// The streak wraps: with three JewelReward entries, day 4 picks index 4 % 3 = 1; no
			// entries makes the modulo throw.
			return Int32.Parse(jewelElements.ElementAt((int)(consecutiveDays % jewelElements.Count())).Value);
		}
		
		public static WeeklyRewardDescriptorVO GetWeeklyRewardDescriptor() {
			XElement weeklyElement = xml.Element("WeeklyReward");
			return new WeeklyRewardDescriptorVO { 
				Jewels = Int32.Parse(weeklyElement.Element("Jewels").Value),
				TotalPowerups = UInt32.Parse(weeklyElement.Element("TotalPowerups").Value),
			};
		}
	}
	
	public class WeeklyRewardDescriptorVO {
		
		public int Jewels;
		public uint TotalPowerups;
		
	}
}
