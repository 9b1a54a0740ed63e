/*
 * Keeps a pool of preloaded ManagedSound instances per sound path so one sound can play several
 * times at once, and applies one shared mute flag to all of them. A sound must be registered with
 * AddSound before PlaySound or TryGetSoundInstance can hand out an instance. Both take the first
 * ready instance in that path's list and reset it first.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core.Audio;
using elsavex.Util;

namespace elsavex.Audio
{
	public class SoundChannel
	{
		bool isMuted;

		Dictionary<string, List<ManagedSound>> activePlayers;

		public bool IsMuted
		{
			get { return isMuted; }

			set {
				isMuted = value;
				updateSounds();
			}
		}

		public SoundChannel ()
		{
			activePlayers = new Dictionary<string, List<ManagedSound>>();
		}

		public void AddSound(string path, int instanceCount = 1) {
			if (!activePlayers.ContainsKey(path)) {
				activePlayers.Add(path, new List<ManagedSound>(instanceCount));
			}

			List<ManagedSound> playerList = activePlayers[path];
			for (int i = 0; i < instanceCount; i++) {
				// New instances take the current mute state, so sounds added after muting stay
				// silent.
				playerList.Add(new ManagedSound(path) { IsMuted = isMuted });
			}
		}
		
		/// <summary>
		/// The path must exist and hold at least instanceCount instances, or the lookup or indexing
		/// throws. With 3 instances, removing 1 disposes index 0 and keeps 2, while removing 3
		/// disposes all and drops the path.
		/// </summary>
		public void RemoveSound(string path, int instanceCount = 1) {
			List<ManagedSound> playerList = activePlayers[path];
			
			for (int i = 0; i < instanceCount; i++) {
				playerList[i].Dispose();
			}

			if (playerList.Count > instanceCount) {
				playerList.RemoveRange (0, instanceCount);
			} else {
				activePlayers.Remove(path);
			}
		}
		
		public ManagedSound PlaySound(string path) {
			ManagedSound snd = getAvailableSound(path);
			if (snd != null) {
				snd.Play();
			}
			return snd;
		}
		
		public bool TryGetSoundInstance(string path, object owner, out ManagedSound sound) {
			sound = getAvailableSound(path);
			bool gotSoundInstance = sound != null;
			if (gotSoundInstance) {
				sound.Owner = owner;
			}
			return gotSoundInstance;
		}

		/// <summary>
		/// Returns null, with a console message, when the path is unknown or every instance is
		/// busy.
		/// </summary>
		ManagedSound getAvailableSound(string path) {
			if (!activePlayers.ContainsKey(path)) {
				Console.WriteLine("Sound has not been added to channel:" + path);
				return null;
			}
			
			List<ManagedSound> playerList = activePlayers[path];
			
			foreach (ManagedSound snd in playerList) {
				if (snd.IsReady) {
					snd.ResetPlayer();
					return snd;
				}
			}

			Console.WriteLine("No available instances: " + path);
			return null;
		}

		void updateSounds() {
			foreach(List<ManagedSound> soundList in activePlayers.Values) {
				soundList.ForEach((snd)=>snd.IsMuted = isMuted);
			}
		}
	}
}
