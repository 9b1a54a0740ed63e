/*
 * Reads the Tiki Cups section of the core game config: the chance to win, and weighted groups of
 * typed, counted rewards.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

namespace TikiTerror.Config
{
	public static class TikiCupsConfigLookup
	{
		private static XElement xml;
		
		static TikiCupsConfigLookup ()
		{
			xml = GameConfig.CoreConfig.Element("TikiCupsConfig");
		}
		
		public static IEnumerable<TikiCupRewardGroup> GetRewards() {
			// The result is a lazy query, so each enumeration re-reads the XML and builds new
			// group objects; a missing attribute or bad value throws only then.
			return xml.Element("Rewards").Elements("RewardGroup").Select(el => new TikiCupRewardGroup {
				Odds = Convert.ToSingle(el.Attribute("odds").Value),
				IsMajor = Boolean.Parse(el.Attribute("isMajor").Value),
				Rewards = parseRewards(el.Elements("Reward"))
			});
		}
		
		private static IEnumerable<TikiCupReward> parseRewards(IEnumerable<XElement> rewards) {
			// Each type attribute must match a TikiCupRewardType name exactly, or Enum.Parse
			// throws.
			return rewards.Select(el => new TikiCupReward {
				Type = (TikiCupRewardType)Enum.Parse(typeof(TikiCupRewardType), el.Attribute("type").Value),
				Quantity = Int32.Parse(el.Attribute("quantity").Value)
			});
		}
		
		public static Single GetOddsToWin() {
			return Convert.ToSingle(xml.Element("OddsToWin").Value);
		}
	}
	
	public class TikiCupRewardGroup {
		
		public Single Odds;
		public Boolean IsMajor;
		public IEnumerable<TikiCupReward> Rewards;
	}
	
	public class TikiCupReward {
		
		public TikiCupRewardType Type;
		public Int32 Quantity;
	}
}
