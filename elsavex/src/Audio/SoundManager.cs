/*
 * Keeps a static registry of sound channels keyed by integer IDs, plus one music channel that is
 * created the first time it is read. A global mute flag is pushed to the music channel, if it
 * exists, and to every registered channel whenever the flag is set, and a new music channel starts
 * with the current flag. Channels added after the flag was set keep their own mute state until it
 * is set again.
 */
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace elsavex.Audio
{
    public class SoundManager
    {

        private static bool muteAllChannels = false;
        public static bool MuteAllChannels
        {
            get { return muteAllChannels; }
            set
            {
                muteAllChannels = value;

                // The music channel exists only once Music has been read, so before that there is
                // nothing to mute here; the getter applies the flag when it creates it.
                if (music != null)
                {
                    music.IsMuted = muteAllChannels;
                }

                foreach (SoundChannel channel in channelLookup.Values)
                {
                    channel.IsMuted = muteAllChannels;
                }
            }
        }


        private static Dictionary<int, SoundChannel> channelLookup = new Dictionary<int, SoundChannel>();


        public static SoundChannel GetChannel(int channel)
        {
            // The Dictionary indexer throws KeyNotFoundException for an ID that was never added.
            return channelLookup[channel];
        }

        public static SoundChannel AddChannel(int id)
        {
            SoundChannel channel = new SoundChannel();
            AddChannel(id, channel);
            return channel;
        }

        public static void AddChannel(int id, SoundChannel channel)
        {
            Common.Assert(!channelLookup.ContainsKey(id), "Sound manager already contains key with channel ID: " + id);
            // Dictionary.Add also throws ArgumentException on a duplicate ID.
            channelLookup.Add(id, channel);
        }


        private static MusicChannel music;
        public static MusicChannel Music
        {
            get
            {
                if (music == null)
                {
                    music = new MusicChannel();
                    music.IsMuted = muteAllChannels;
                }
                return music;
            }
        }
    }
}
