/*
 * Keeps the current user's record. It loads the record from an encrypted local file or builds a
 * first-run default, syncs the inventory with the server by comparing save timestamps, grants
 * daily and weekly return rewards based on network time, and writes the user back both locally and
 * remotely. lastUserSaved holds the encrypted inventory bytes last known to match the server. Sync
 * seeds it and each successful upload updates it, so a save with identical bytes skips the
 * network. Remote saves finish through callbacks while local saves are synchronous. The reward
 * methods act on AppManager.User and AppManager.UserController rather than on this instance's own
 * fields.
 */
using System;
using System.IO;
using System.Linq;
using elsavex.Serialization;
using elsavex.Serialization.Collection;
using TikiTerror.Config;
using TikiTerror.User.Net;
using elsavex.Util;
using TikiTerror.Reward;
using elsavex.Core;
using TikiTerror.Core;

namespace TikiTerror.User
{
	public class UserController
	{
		public UserVO User { get; private set; }
		private byte[] lastUserSaved;

		public UserController () { }

		/// <summary>
		/// A missing file creates a blank user in memory only, without writing it. Any other error
		/// returns Fail_LoadError and leaves User unchanged. The specific catch has to come before
		/// the general one.
		/// </summary>
		public InitLocalUserDataResult InitLocalUserData()
		{
			Console.WriteLine("Loading local user data");
			InitLocalUserDataResult result;
			try
			{
				User = loadLocalUserData ();
				result = InitLocalUserDataResult.Success_DataLoaded;
				Console.WriteLine("Local user data loaded");
			}
			catch(FileNotFoundException)
			{
				Console.WriteLine("No local user data found. Creating a new user");
				User = createBlankUserVO ();
				result = InitLocalUserDataResult.Success_NewUserCreated;
			}
			catch(Exception)
			{
				Console.WriteLine("Loading local user data failed");
				result = InitLocalUserDataResult.Fail_LoadError;
			}
			return result;
		}

		public void ForceCreateNewUser()
		{
			User = createBlankUserVO ();
			// Writes only the local file. The server copy changes on the next SaveUser.
			saveUserLocal();
		}

		private UserVO loadLocalUserData()
		{
			// Throwing here is what routes InitLocalUserData into its new-user branch.
			if (!File.Exists (AssetPath.LOCAL_USER_STATE)) 
				throw new FileNotFoundException();
		
			byte[] fileData = File.ReadAllBytes (AssetPath.LOCAL_USER_STATE);
			// The local file uses LOCAL_DATA_HASH_KEY, while the inventory sent to the server uses
			// REMOTE_DATA_HASH_KEY.
			UserVO result = XMLUtil.DecryptAndDeserializeData<UserVO>(GameConfig.LOCAL_DATA_HASH_KEY, fileData);
			return result;
		}

		/// <summary>
		/// Asynchronous call to read current remote inventory and sync with local inventory. 
		/// Server and Local inventories will be the same after callback.
		/// </summary>
		/// <param name="onSyncResult">Callback on sync result</param>
		public void SyncUserInventoryRemote(Action<SyncUserInventoryResult> onSyncResult)
		{
			Console.WriteLine ("Syncing user inventory data with server");

			// Each handler disposes the loader after use. ResultData is read before Dispose
			// because disposal nulls it.
			var loader = new LoadUserInventoryRemote ();
			loader.OnFail += (sender, e) => 
			{
				Console.WriteLine ("Request server for user inventory data failed.");
				onSyncResult(SyncUserInventoryResult.PullRemoteInventoryFailed);
				loader.Dispose ();
			};
			loader.OnSuccess += (sender, e) =>
			{
				Console.WriteLine ("Request server for user inventory received");
				handleRemoteInventoryData(onSyncResult, loader.ResultData, loader.ResultDataTimestampUtc, loader.ResultObjectId);
				loader.Dispose ();
			};
			Console.WriteLine ("Requesting current user inventory data from server");
			loader.Request (AppManager.USER_ID);
		}

		private void handleRemoteInventoryData(Action<SyncUserInventoryResult> onSyncResult, byte[] data, DateTime dataTimestampUtc, string serverObjectId)
		{
			Console.WriteLine ("Decrypting/Deserializing remote inventory data");
			User.InventoryRemoteObjectID = serverObjectId; //Set inventory Object ID here because inventory may be null after decryption step.
			UserInventoryVO remoteInventory;
			try
			{
				// No server record gives null data. That yields a null inventory rather than a
				// failure.
				remoteInventory = data == null ? null : XMLUtil.DecryptAndDeserializeData<UserInventoryVO> (GameConfig.REMOTE_DATA_HASH_KEY, data);
			}
			catch(Exception)
			{
				Console.WriteLine ("Decrypting/Deserializing remote inventory data failed!");
				onSyncResult (SyncUserInventoryResult.PullRemoteInventoryFailed);
				return;
			}

			lastUserSaved = data; //setup cache to check if we need to re-upload inventory data on subsequent saves
			Console.WriteLine ("Comparing local inventory data to server inventory data...");
			// The newer timestamp wins. Server newer replaces the local inventory and adopts its
			// time. Local newer uploads it through SaveUser, which also rewrites the local file.
			// Equal timestamps leave both sides alone.
			if (dataTimestampUtc > User.DateInventorySavedUTC)
			{
				Console.WriteLine ("Server inventory is newer. Overwriting local");
				User.Inventory = remoteInventory;
				User.DateInventorySavedUTC = dataTimestampUtc;
				onSyncResult (SyncUserInventoryResult.PulledRemoteInventory);
			}
			else if (dataTimestampUtc < User.DateInventorySavedUTC)
			{
				Console.WriteLine ("Local inventory is newer. Saving local inventory to server");
				// Maps the save outcome onto the sync result, so a skipped upload of unchanged
				// bytes still counts as PushedLocalInventory.
				SaveUser ((result) => 
				{
					if(result.wasSuccessful ())
						onSyncResult(SyncUserInventoryResult.PushedLocalInventory);
					else
						onSyncResult (SyncUserInventoryResult.PushLocalInventoryFailed);
				});
			}
			else
			{
				Console.WriteLine ("Server and local inventory data are the same. Do nothing");
				onSyncResult (SyncUserInventoryResult.DidNothing);
			}
		}

		/// <summary>
		/// Checks for daily reward and preforms reward grant/update if necessary
		/// </summary>
		/// <returns><c>true</c>, if for daily reward was checked, <c>false</c> otherwise.</returns>
		/// <param name="result">Receives result that indicates whether a daily reward was claimed. 
		///   Result is always valid. Method return value indicates whether result is valid</param>
		public bool CheckForDailyReward(out bool result)
		{
			// Returns false only when network time cannot be fetched. In that case no counters
			// change beyond creating an empty LastRewardEarned.
			if (AppManager.User.LastRewardEarned == null)
				AppManager.User.LastRewardEarned = new DailyReturnReward ();

			Console.WriteLine ("Checking for daily reward");
			DateTime serverTime;
			try{
				Console.WriteLine("Getting network time");
				serverTime = new NetworkTime ().GetDateTime (true);
				Console.WriteLine(serverTime + " - Network UTC time");
				Console.WriteLine(DateTime.UtcNow + " - Local UTC Time");
			}
			catch(NoServerFoundException e){
				Console.WriteLine("Could not get Network Time:"+e.ToString());
				result = false;
				return false;
			}
			// Days are compared on the local calendar. PrevPlayUTC is later set to this localized
			// value, so both sides of each comparison use local dates.
			DateTime localizedServerTime = TimeZone.CurrentTimeZone.ToLocalTime(serverTime);
			bool claimReward = false;

			// Example: PrevPlayUTC on the 10th gives tomorrow on the 11th. Play on the 11th
			// increments the streak and grants a reward. Play again on the 10th grants nothing.
			// Play on the 13th resets the streak to 0 but still grants a reward.
			DateTime tomorrow = AppManager.User.Stats.PrevPlayUTC.AddDays(1);
			if(tomorrow.Date == localizedServerTime.Date){
				//user has played on the day after the date at File.PrevPlayUTC set their consecutive days played
				AppManager.User.Stats.ConsecutiveDaysPlayed ++;
				Console.WriteLine("Incrementing daily reward. It's the next day.");
				result = true;
				claimReward = true;
			}
			else if(AppManager.User.Stats.PrevPlayUTC.Date != localizedServerTime.Date){
				//user has not played on the day after the data at file.PrevPlayUTC. reset The counter.
				AppManager.User.Stats.ConsecutiveDaysPlayed = 0;
				Console.WriteLine("Resetting daily reward it's been more than one day");
				Console.WriteLine(localizedServerTime + " - Network UTC time");
				Console.WriteLine(AppManager.User.Stats.PrevPlayUTC + " - LastPlay");

				claimReward = true;
			}
			else{
				Console.WriteLine("No Daily Reward. Hasn't been a day yet");
			}

			if(claimReward)
			{
				AppManager.User.Stats.PrevPlayUTC = localizedServerTime;
				claimDailyRewardPrize ();
				//Save in a blocking fashion
				var waitHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset);
				AppManager.UserController.SaveUser ((saveResult) => 
					{
						waitHandle.Set();
					});
				waitHandle.WaitOne();
				waitHandle.Dispose();
				result = true;
			}
			else
				result = false;

			return true;
		}
		/// <summary>
		/// The daily jewels come from the streak length. A weekly bonus is added when the streak is
		/// a positive multiple of 6 (6, 12, ...), so a streak just reset to 0 never gets one.
		/// </summary>
		private void claimDailyRewardPrize()
		{
			var reward = new DailyReturnReward ();
			reward.WonDailyReward = true;
			reward.DailyJewels = ReturnRewardConfigLookup.GetJewelRewardForConsecutiveDays (AppManager.User.Stats.ConsecutiveDaysPlayed);

			if (AppManager.User.Stats.ConsecutiveDaysPlayed > 0 && AppManager.User.Stats.ConsecutiveDaysPlayed % 6 == 0) 
			{
				var weeklyReward = ReturnRewardConfigLookup.GetWeeklyRewardDescriptor ();
				reward.WonWeeklyReward = true;
				reward.WeeklyJewels = weeklyReward.Jewels;
				var powerupTypes = Powerup.PowerupTypeExtensions.GetAll ();
				var numPowerUpTypes = powerupTypes.Count ();
				// Every type is seeded with 0 so that each random draw below has an entry to
				// increment, and all types appear in the stored reward.
				reward.WeeklyPowerups = new SerializableDictionary<Powerup.PowerupType, int> ();
				foreach(var ptype in powerupTypes)
					reward.WeeklyPowerups.Add (ptype, 0);
				for (int i = 0; i < weeklyReward.TotalPowerups; i++) 
				{
					// Next(n) returns 0 to n-1, so each draw picks one type uniformly. With
					// TotalPowerups 3 the result could be {HandOfGod:2, UFO:1, ExtraLives:0}.
					var prize = powerupTypes.ElementAt (RandUtil.Rand.Next(numPowerUpTypes));
					reward.WeeklyPowerups[prize]++;
				}
			}

			applyDailyReturnRewardPrize(reward);
			AppManager.User.LastRewardEarned = reward;
		}

		/// <summary>
		/// Adds the reward to the live inventory. Each weekly entry, zero counts included, is added
		/// to the user's existing count for that type.
		/// </summary>
		private void applyDailyReturnRewardPrize(DailyReturnReward reward)
		{
			if (reward.WonDailyReward) 
				AppManager.User.Inventory.Jewels += reward.DailyJewels;

			if (reward.WonWeeklyReward)
			{
				AppManager.User.Inventory.Jewels += reward.WeeklyJewels;
				foreach(var pkv in reward.WeeklyPowerups)
					AppManager.User.Inventory.PowerupInventory[pkv.Key] += pkv.Value;
			}
		}

		/// <summary>
		/// Save user data locally + remote (remote save only occurs if inventory data has changed)
		/// </summary>
		/// <param name="onSaveResult">Callback fires after save is complete.</param>
		public void SaveUser(Action<SaveUserInventoryResult> onSaveResult)
		{
			// The remote save runs first because it stamps DateInventorySavedUTC. The local file
			// written next then carries that new time. When the data is unchanged, onSaveResult
			// runs before the local write.
			saveUserInventoryRemote (onSaveResult);
			saveUserLocal ();
		}

		/// <summary>
		/// Saves user inventory asynchronously. If inventory data is unchanged, invokes onSaveResult immediategly.
		/// </summary>
		/// <param name="onSaveResult">Callback with result of save</param>
		private void saveUserInventoryRemote(Action<SaveUserInventoryResult> onSaveResult)
		{
			Console.WriteLine ("Saving user inventory data to server");
			var data = XMLUtil.SerializeAndEncryptObject (GameConfig.REMOTE_DATA_HASH_KEY, User.Inventory);

			//Check local cache to see if we need to comm to server.
			if(data != null && lastUserSaved != null && data.SequenceEqual(lastUserSaved))
			{
				Console.WriteLine("Cancelling save inventory to server. Local and server inventory are the same");
				onSaveResult(SaveUserInventoryResult.Success_SaveNotRequired);
				return;
			}

			var saver = new SaveUserInventoryRemote();
			saver.onFail += (sender, e) => 
			{
				Console.WriteLine("Sending inventory data to server failed!");
				saver.Dispose();
				onSaveResult(SaveUserInventoryResult.Fail_RemoteConnectionFailed);
			};
			saver.onSuccess += (sender, e) => 
			{
				Console.WriteLine("Sending inventory data to server complete");
				// Keeping the returned ID makes the next save a PUT to the same record. The cache
				// advances only on success, so a failed upload is retried on the next save.
				User.InventoryRemoteObjectID = saver.ResponseObjectID;
				lastUserSaved = data;
				saver.Dispose();
				onSaveResult(SaveUserInventoryResult.Success_SaveComplete);
			};

			// The timestamp advances even if the upload then fails. At the next sync the local
			// inventory therefore looks newer and is pushed again.
			User.DateInventorySavedUTC = DateTime.UtcNow;
			Console.WriteLine("Sending inventory data to server... (UTC:" +User.DateInventorySavedUTC+")");
			saver.Submit (AppManager.USER_ID, data, User.DateInventorySavedUTC, User.InventoryRemoteObjectID);
		}

		/// <summary>
		/// Saves user data synchronously
		/// </summary>
		private void saveUserLocal()
		{
			Console.WriteLine ("Saving user data locally");
			var data = XMLUtil.SerializeAndEncryptObject (GameConfig.LOCAL_DATA_HASH_KEY, User);
			try
			{
				// Only IOException is caught and reported as a disk-space error. Other exceptions
				// propagate to the caller.
				File.WriteAllBytes (AssetPath.LOCAL_USER_STATE, data);
			}
			catch(IOException)
			{//No space left on device
				TikiState.Instance.ShowOutOfDiskSpaceError();
			}
			
			Console.WriteLine ("Saving user data locally complete");
		}

		private UserVO createBlankUserVO()
		{//Initial user state for first time
			// DateInventorySavedUTC starts at MinValue, so any server record with a later
			// timestamp wins the first sync. The new user owns mask 0 and outfit 0, matching the
			// IDs set on PlayerData.
			var result = new UserVO ();
			result.DateInventorySavedUTC = DateTime.MinValue;

			result.TutorialEnabled = true;
			result.isFirstTimeUser = true;
			
			result.Stats = new UserStatsVO
			{
				PowerupUseCount = new ObservableSerializableDictionary<Powerup.PowerupType, uint>(),
				MaskPlayCount = new ObservableSerializableDictionary<uint, uint>(),
				OutfitPlayCount = new ObservableSerializableDictionary<uint, uint>()
			};
			result.Inventory = new UserInventoryVO
			{
				PlayerData = new Player.PlayerVO 
				{ 
					OutfitID = 0,
					MaskID = 0,
				},
				PowerupInventory = new SerializableDictionary<TikiTerror.Powerup.PowerupType, int>
				{
					{ Powerup.PowerupType.HandOfGod, 1 },
					{ Powerup.PowerupType.UFO, 1},
					{ Powerup.PowerupType.ExtraLives, 3 }
				},
				MasksOwned = new System.Collections.ObjectModel.ObservableCollection<uint>
				{ 0}, //Start with default mask
				OutfitsOwned = new System.Collections.ObjectModel.ObservableCollection<uint>
				{ 0} //Start with default Outfit
			};
			result.CompletedAchievements = new System.Collections.Generic.List<Achievement.AchievementID> ();
			
			return result;
		}
	}
}
