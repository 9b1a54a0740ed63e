/*
 * Builds a per-account user ID string once, when the class is first used, and sets up app-wide
 * sound and the user controller through Init. Init must run before User is read, since User goes
 * through UserController, which stays null until initUser assigns it. Init registers the global
 * SFX channel and its sounds, then hooks MusicController to view changes so the music fades out,
 * switches track and fades back in whenever a view needs a different track.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Services;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using elsavex.View;
using elsavex.Audio;
using elsavex.Serialization.Collection;
using System;
using System.Linq;
using TikiTerror.User;
using TikiTerror.Store;

using TikiTerror.UI;
using TikiTerror.View;
using TikiTerror.Tracking;

using TikiTerror.Audio;
using TikiTerror.Core;

namespace TikiTerror.Config
{
	public static class AppManager
	{
		/// <summary>
		/// The user identifier.
		/// </summary>
		public static readonly string USER_ID;

		/// <summary>
		/// Static user controller
		/// </summary>
		/// <returns>The user.</returns>
		public static UserVO User { get { return AppManager.UserController.User; } }

		/// <summary>
		/// Static user controller
		/// </summary>
		/// <returns>The user.</returns>
		public static UserController UserController { get; private set; }

		/// <summary>
		/// Initializes the <see cref="AppManager"/> class.
		/// </summary>
		static AppManager()
		{
			// Generate USER_ID from PSN AccountInformation
			byte[] accountInfo = AccountInformation.UniqueID;
			// Reversing the whole array on little-endian hosts also reverses the order of the
			// 4-byte groups read below.
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(accountInfo);
			}
			
			string tmpUserID = string.Empty;
			// Each 4-byte group becomes one signed int followed by a dash, so 8 bytes give two
			// numbers and a non-empty result ends with a dash.
			for (int i = 0; i < accountInfo.Length; i += 4)
			{
				tmpUserID += BitConverter.ToInt32(accountInfo, i) + "-";
			}
			USER_ID = tmpUserID;
		}

		/// <summary>
		/// Initialize the game app manager
		/// </summary>
		public static void Init()
		{
			initSound();
			initUser();
		}

		/// <summary>
		/// Inits the user.
		/// </summary>
		private static void initUser()
		{
			UserController = new UserController();
			System.Console.WriteLine("UserController Initialized");
		}

		/// <summary>
		/// Inits the sound.
		/// </summary>
		static void initSound()
		{
			SoundChannel channel = SoundManager.AddChannel ((int)TikiSoundChannel.SFX);
			
			foreach (string path in AssetPath.SFX_GLOBAL)
			{
				channel.AddSound(path, 2);
			}
			
			MusicController.Init ();
			
			System.Console.WriteLine("Sound Manager Initialized");
		}

		static class MusicController
		{
			const string DEFAULT_MUSIC = "/Application/assets/audio/TTMUSUI.mp3";

			/// <summary>
			/// Holds the latest requested track; a fade already in progress plays whatever this
			/// holds when it completes, so quick view changes end on the last request.
			/// </summary>
			static string targetSound;
			static bool isTransitioning;

			public static void Init()
			{
				//Add Music Controller

				ViewManager.OnViewChange += HandleViewManagerOnViewChange;
			}

			static void HandleViewManagerOnViewChange(object sender, elsavex.View.ViewChangeEventArgs e)
			{
				string targetMusic;

				if (e.NewView is TikiCupsView)
				{
					targetMusic = "/Application/assets/audio/TTMUSCUP.mp3";
				}
				else
				{
					targetMusic = DEFAULT_MUSIC;
				}

				// Only a change of track starts a fade: out to 0, switch track, then back in to 1.
				if (targetMusic != SoundManager.Music.CurrentMusicPath)
				{
					targetSound = targetMusic;

					if (isTransitioning)
					{
						return;
					}
					else
					{
						isTransitioning = true;

						SoundManager.Music.VolumeTo (0, GameConstants.MUSIC_TRANSITION_TIME, AnimationUtility.LinearInterpolator, () =>
						{
							SoundManager.Music.Play(targetSound);
							isTransitioning = false;

							SoundManager.Music.VolumeTo (1, GameConstants.MUSIC_TRANSITION_TIME, AnimationUtility.LinearInterpolator);
						});
					}
				}
				else
				{
					// The track is already current, so volume is brought back up only if it was
					// left below 1 and no fade is pending.
					if (!isTransitioning && SoundManager.Music.Volume < 1)
					{
						SoundManager.Music.VolumeTo (1, GameConstants.MUSIC_TRANSITION_TIME, AnimationUtility.LinearInterpolator);
					}
				}
			}
		}
	}
}
