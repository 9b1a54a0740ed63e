/*
 * Holds the player's saved state: inventory with its save time and remote object ID, stats, the
 * first-time and tutorial flags, the last daily reward and completed achievements. The two mute
 * properties store nothing themselves; they read and write the mute flags on SoundManager's SFX
 * channel and music.
 */
using System;
using System.Collections.Generic;
using elsavex.Util;

using TikiTerror.Reward;
using TikiTerror.User;
using TikiTerror.Achievement;
using elsavex.Audio;


namespace TikiTerror.User
{
	public class UserVO
	{
		public UserInventoryVO Inventory;
		public DateTime DateInventorySavedUTC;

		public string InventoryRemoteObjectID;

		public bool SFXMuted {
			get { return SoundManager.GetChannel ((int)TikiTerror.Audio.TikiSoundChannel.SFX).IsMuted; }
			set { SoundManager.GetChannel ((int)TikiTerror.Audio.TikiSoundChannel.SFX).IsMuted = value; }
		}

		public bool MusicMuted {
			get { return SoundManager.Music.IsMuted; }
			set { SoundManager.Music.IsMuted = value; }
		}

		public bool isFirstTimeUser;
		public bool TutorialEnabled;
		public UserStatsVO Stats;		
		public DailyReturnReward LastRewardEarned = null;
		
		public List<AchievementID> CompletedAchievements;
		
	}
}
