// Stand-in for the PSM host's Sce.PlayStation.Core.Audio: players keep the state callers read back and output no sound; files are not opened.
using System;

namespace Sce.PlayStation.Core.Audio
{
	public enum SoundStatus
	{
		Stopped = 0,
		Playing,
	}

	public class Sound : IDisposable
	{
		public Sound(string fileName)
		{
		}

		public SoundPlayer CreatePlayer()
		{
			return new SoundPlayer();
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Sounds have no length here: a sound that is not looping is over as soon as it starts.
	/// </summary>
	public class SoundPlayer : IDisposable
	{
		bool playing;

		internal SoundPlayer()
		{
			Volume = 1;
		}

		public bool Loop { get; set; }
		public float Volume { get; set; }

		public SoundStatus Status
		{
			get { return playing && Loop ? SoundStatus.Playing : SoundStatus.Stopped; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Dispose()
		{
			playing = false;
		}
	}

	public class Bgm : IDisposable
	{
		public Bgm(string fileName)
		{
		}

		public BgmPlayer CreatePlayer()
		{
			return new BgmPlayer();
		}

		public void Dispose()
		{
		}
	}

	public class BgmPlayer : IDisposable
	{
		internal BgmPlayer()
		{
			Volume = 1;
		}

		public bool Loop { get; set; }
		public float Volume { get; set; }

		public void Play()
		{
		}

		public void Stop()
		{
		}

		public void Dispose()
		{
		}
	}
}
