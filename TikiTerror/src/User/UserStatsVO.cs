/*
 * Holds a player's running statistics. Every property setter goes through SetField, which stores
 * the value and raises PropertyChanged only when the new value differs. TotalDistanceTracker
 * listens this way for "TotalTravelDistance". The Log methods update counters: the dictionaries
 * are created on first use and then changed in place. lastWeekendStart tracks which weekend
 * TotalRoundsThisWeekend belongs to.
 */
using System;
using System.ComponentModel;
using TikiTerror.Powerup;

namespace TikiTerror.User
{
	public class UserStatsVO : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// The handler is copied to a local first, so a listener unsubscribing between the null
			// check and the call cannot cause a null call.
			var handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Returns false and raises nothing when the values are equal; setting TotalTravelDistance
		/// from 100 to 100 notifies no one. For the dictionary properties, the default comparer
		/// compares references, so only assigning a different instance counts as a change.
		/// </summary>
		protected bool SetField<T>(ref T field, T value, string propertyName)
		{
			if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value)) return false;
			field = value;
			// The event fires after the store, so handlers that read the property back, as the
			// distance tracker does, see the new value.
			OnPropertyChanged(propertyName);
			return true;
		}
		
		
		private System.DateTime prevPlayUTC;
		/// <summary>
		/// The previous playable UTC date and time.
		/// </summary>
		public System.DateTime PrevPlayUTC {
			get { return prevPlayUTC; }
			set { SetField(ref prevPlayUTC, value, "PrevPlayUTC"); }
		}

		private uint consecutiveDaysPlayed;
		/// <summary>
		/// The consecutive days played.
		/// </summary>
		public uint ConsecutiveDaysPlayed {
			get { return consecutiveDaysPlayed; }
			set { SetField(ref consecutiveDaysPlayed, value, "ConsecutiveDaysPlayed"); }
		}

		private uint totalRoundsThisWeekend;
		public uint TotalRoundsThisWeekend {
			get { return totalRoundsThisWeekend; }
			set { SetField(ref totalRoundsThisWeekend, value, "TotalRoundsThisWeekend"); }
		}

		private uint totalTravelDistance;
		/// <summary>
		/// Listeners match on the literal "TotalTravelDistance", so renaming this string silently
		/// stops the distance achievement from being checked.
		/// </summary>
		public uint TotalTravelDistance {
			get { return totalTravelDistance; }
			set { SetField(ref totalTravelDistance, value, "TotalTravelDistance"); }
		}

		private uint totalJewelsCollected;
		public uint TotalJewelsCollected {
			get { return totalJewelsCollected; }
			set { SetField(ref totalJewelsCollected, value, "TotalJewelsCollected"); }
		}

		/// <summary>
		/// PropertyChanged fires here only when the whole dictionary is replaced. Increments made
		/// by LogPowerupUse change entries in place and never pass through this setter.
		/// </summary>
		private elsavex.Serialization.Collection.ObservableSerializableDictionary<PowerupType, uint> powerupUseCount;
		public elsavex.Serialization.Collection.ObservableSerializableDictionary<PowerupType, uint> PowerupUseCount {
			get { return powerupUseCount; }
			set { SetField(ref powerupUseCount, value, "PowerupUseCount"); }
		}

		private uint totalSlideDistance;
		public uint TotalSlideDistance {
			get { return totalSlideDistance; }
			set { SetField(ref totalSlideDistance, value, "TotalSlideDistance"); }
		}

		private uint totalGlideDistance;
		public uint TotalGlideDistance {
			get { return totalGlideDistance; }
			set { SetField(ref totalGlideDistance, value, "TotalGlideDistance"); }
		}

		private uint totalObstaclesHitWhileInvincible;
		public uint TotalObstaclesHitWhileInvincible {
			get { return totalObstaclesHitWhileInvincible; }
			set { SetField(ref totalObstaclesHitWhileInvincible, value, "TotalObstaclesHitWhileInvincible"); }
		}

		private uint totalTimesBurned;
		public uint TotalTimesBurned {
			get { return totalTimesBurned; }
			set { SetField(ref totalTimesBurned, value, "TotalTimesBurned"); }
		}

		private uint totalTimesImpaled;
		public uint TotalTimesImpaled {
			get { return totalTimesImpaled; }
			set { SetField(ref totalTimesImpaled, value, "TotalTimesImpaled"); }
		}

		private uint totalJewelsSpent;
		public uint TotalJewelsSpent {
			get { return totalJewelsSpent; }
			set { SetField(ref totalJewelsSpent, value, "TotalJewelsSpent"); }
		}

		private uint totalTikiCupsTokensCollected;
		public uint TotalTikiCupsTokensCollected {
			get { return totalTikiCupsTokensCollected; }
			set { SetField(ref totalTikiCupsTokensCollected, value, "TotalTikiCupsTokensCollected"); }
		}

		private uint totalTikiHutOpens;
		public uint TotalTikiHutOpens {
			get { return totalTikiHutOpens; }
			set { SetField(ref totalTikiHutOpens, value, "TotalTikiHutOpens"); }
		}

		private elsavex.Serialization.Collection.ObservableSerializableDictionary<uint, uint> maskPlayCount;
		public elsavex.Serialization.Collection.ObservableSerializableDictionary<uint, uint> MaskPlayCount {
			get { return maskPlayCount; }
			set { SetField(ref maskPlayCount, value, "MaskPlayCount"); }
		}

		private elsavex.Serialization.Collection.ObservableSerializableDictionary<uint, uint> outfitPlayCount;
		public elsavex.Serialization.Collection.ObservableSerializableDictionary<uint, uint> OutfitPlayCount {
			get { return outfitPlayCount; }
			set { SetField(ref outfitPlayCount, value, "OutfitPlayCount"); }
		}

		private uint totalSpikePitDeaths;
		public uint TotalSpikePitDeaths {
			get { return totalSpikePitDeaths; }
			set { SetField(ref totalSpikePitDeaths, value, "TotalSpikePitDeaths"); }
		}

		private uint totalWaterPitDeaths;
		public uint TotalWaterPitDeaths {
			get { return totalWaterPitDeaths; }
			set { SetField(ref totalWaterPitDeaths, value, "TotalWaterPitDeaths"); }
		}

		private uint totalLavaPitDeaths;
		public uint TotalLavaPitDeaths {
			get { return totalLavaPitDeaths; }
			set { SetField(ref totalLavaPitDeaths, value, "TotalLavaPitDeaths"); }
		}

		private uint totalBoostsCollected;
		public uint TotalBoostsCollected {
			get { return totalBoostsCollected; }
			set { SetField(ref totalBoostsCollected, value, "TotalBoostsCollected"); }
		}

		private uint totalDynamiteCollected;
		public uint TotalDynamiteCollected {
			get { return totalDynamiteCollected; }
			set { SetField(ref totalDynamiteCollected, value, "TotalDynamiteCollected"); }
		}

		private uint totalAlienInvincibilityCollected;
		public uint TotalAlienInvincibilityCollected {
			get { return totalAlienInvincibilityCollected; }
			set { SetField(ref totalAlienInvincibilityCollected, value, "TotalAlienInvincibilityCollected"); }
		}

		private uint totalSurfboardsCollected;
		public uint TotalSurfboardsCollected {
			get { return totalSurfboardsCollected; }
			set { SetField(ref totalSurfboardsCollected, value, "TotalSurfboardsCollected"); }
		}

		private uint totalInvincibleCollisions;
		public uint TotalInvincibleCollisions {
			get { return totalInvincibleCollisions; }
			set { SetField(ref totalInvincibleCollisions, value, "TotalInvincibleCollisions"); }
		}

		private uint consecutiveTikiCupsWins;
		public uint ConsecutiveTikiCupsWins {
			get { return consecutiveTikiCupsWins; }
			set { SetField(ref consecutiveTikiCupsWins, value, "ConsecutiveTikiCupsWins"); }
		}

		private uint furthestDistanceRun;
		public uint FurthestDistanceRun {
			get { return furthestDistanceRun; }
			set { SetField(ref furthestDistanceRun, value, "FurthestDistanceRun"); }
		}

		/// <summary>
		/// Serializers that honour [NonSerialized] skip this field, so after a reload it is
		/// DateTime.MinValue.
		/// </summary>
		[NonSerialized]
		private DateTime lastWeekendStart;

		public UserStatsVO ()
		{
		}

		/// <summary>
		/// log the start of a new round
		/// </summary>
		public void LogNewRoundStarted() {

			// Local time, so the weekend boundaries follow the device's clock and time zone.
			DateTime now = DateTime.Now;
			// Counts rounds only on Saturday or Sunday by local time; any weekday round, or the first
			// round of a later weekend, resets the count, so it never carries from one weekend to the next.
			if (now.DayOfWeek == DayOfWeek.Saturday || now.DayOfWeek == DayOfWeek.Sunday) {
				// A Sunday maps back to the Saturday before it, and a Saturday maps to itself,
				// both at midnight. Both days of one weekend share one key.
				DateTime weekendStart = now.Date.AddDays(now.DayOfWeek == DayOfWeek.Sunday ? -1 : 0);
				// MinValue means no weekend has been recorded yet, so the saved count is continued
				// rather than reset. For example, a stored 3 becomes 4 on the first Saturday round
				// after a reload. A different stored key means a new weekend, and the count
				// restarts at 1.
				bool newWeekend = lastWeekendStart != DateTime.MinValue && lastWeekendStart != weekendStart;
				lastWeekendStart = weekendStart;
				TotalRoundsThisWeekend = (newWeekend ? 0 : TotalRoundsThisWeekend) + 1;
			} else {
				// When the count is already 0, SetField raises no event.
				TotalRoundsThisWeekend = 0;
			}
		}
		
		/// <summary>
		/// logs the powerup use count.
		/// </summary>
		/// <param name="powerup">Powerup.</param>
		public void LogPowerupUse(PowerupType powerup) {
			// The first use creates the dictionary, and that assignment raises PropertyChanged for
			// "PowerupUseCount" once.
			if (PowerupUseCount == null)
				PowerupUseCount = new elsavex.Serialization.Collection.ObservableSerializableDictionary<PowerupType, uint> ();
			
			if ( PowerupUseCount.ContainsKey( powerup ) ) {
				// The increment reads the entry and writes it back through the indexer; a
				// powerup's first use adds an entry of 1 instead.
				++PowerupUseCount[powerup];
			} else {
				PowerupUseCount.Add(powerup, 1);
			}
		}
		
		/// <summary>
		/// logs the play with current clothing.
		/// </summary>
		/// <param name="maskID">Mask I.</param>
		/// <param name="outfitID">Outfit I.</param>
		public void LogPlayWithClothing( uint maskID, uint outfitID ) {
			// log mask
			if (MaskPlayCount == null)
				MaskPlayCount = new elsavex.Serialization.Collection.ObservableSerializableDictionary<uint, uint> ();
			
			// Mask and outfit counts are kept separately: two calls of LogPlayWithClothing(3, 7)
			// leave MaskPlayCount[3] = 2 and OutfitPlayCount[7] = 2.
			if ( MaskPlayCount.ContainsKey( maskID ) ) {
				++MaskPlayCount[maskID];
			} else {
				MaskPlayCount.Add(maskID, 1);
			}
			
			// log outfit
			if (OutfitPlayCount == null)
				OutfitPlayCount = new elsavex.Serialization.Collection.ObservableSerializableDictionary<uint, uint> ();
			
			if ( OutfitPlayCount.ContainsKey( outfitID ) ) {
				++OutfitPlayCount[outfitID];
			} else {
				OutfitPlayCount.Add(outfitID, 1);
			}
			
		}
	}
}
