/*
 * Result of a daily return check: whether the daily and weekly rewards were won, their jewel
 * amounts and the weekly powerup counts.
 */
using TikiTerror.Powerup;
using elsavex.Serialization.Collection;

namespace TikiTerror.Reward
{
    public class DailyReturnReward
    {
        public bool WonDailyReward;
        public int DailyJewels;
        public bool WonWeeklyReward;
        public int WeeklyJewels;
        public SerializableDictionary<PowerupType, int> WeeklyPowerups;

        /// <summary>
        /// Derived from the two jewel fields, so it is left out of XML serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int TotalJewelsEarned{ get { return this.DailyJewels + this.WeeklyJewels; } }
    }
}
