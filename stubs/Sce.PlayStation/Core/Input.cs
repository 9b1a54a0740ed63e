// Stand-in for the PSM host's Sce.PlayStation.Core.Input (touch and game pad), driven by commands read from standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;

namespace Sce.PlayStation.Core.Input
{
	[Flags]
	public enum GamePadButtons
	{
		Left = 1 << 0,
		Up = 1 << 1,
		Right = 1 << 2,
		Down = 1 << 3,
		Square = 1 << 4,
		Triangle = 1 << 5,
		Circle = 1 << 6,
		Cross = 1 << 7,
		Start = 1 << 8,
		Select = 1 << 9,
		L = 1 << 10,
		R = 1 << 11,
		Enter = 1 << 16,
		Back = 1 << 17,
	}

	public struct GamePadData
	{
		/// <summary>Buttons held.</summary>
		public GamePadButtons Buttons;
		/// <summary>Buttons pressed this frame.</summary>
		public GamePadButtons ButtonsDown;
		/// <summary>Buttons released this frame.</summary>
		public GamePadButtons ButtonsUp;
	}

	public static class GamePad
	{
		public static GamePadData GetData(int deviceIndex)
		{
			return HostInput.Pad;
		}
	}

	public enum TouchStatus
	{
		None = 0,
		Down,
		Up,
		Move,
		Canceled,
	}

	/// <summary>
	/// X and Y are normalized to the screen centre: -0.5 (left, top) to 0.5 (right, bottom).
	/// </summary>
	public struct TouchData
	{
		public int ID;
		public TouchStatus Status;
		public float X;
		public float Y;
	}

	public static class Touch
	{
		/// <summary>
		/// This frame's touch: Down on the frame it starts, Move while held, Up on the frame it ends;
		/// empty when there is none.
		/// </summary>
		public static List<TouchData> GetData(int deviceIndex)
		{
			List<TouchData> touches = new List<TouchData>();
			if (HostInput.TouchStatus != TouchStatus.None)
			{
				touches.Add(new TouchData
				{
					ID = 0,
					Status = HostInput.TouchStatus,
					X = HostInput.TouchX / FrameBuffer.ScreenWidth - 0.5f,
					Y = HostInput.TouchY / FrameBuffer.ScreenHeight - 0.5f,
				});
			}
			return touches;
		}
	}

	/// <summary>
	/// The scripted input: one command a line, from standard input (read by a background thread
	/// started at the first frame) or, in-process, from Enqueue (then standard input is never read
	/// and running out of commands does not end the process). SystemEvents.CheckEvents calls
	/// NextFrame at the top of each frame. Pixel coordinates have 0,0 at the top left of the
	/// 960x544 screen, and a touch acts only on a point inside it. Commands: tap X Y | tap NAME |
	/// down X Y | move X Y | up | swipe X1 Y1 X2 Y2 | press BUTTON | release BUTTON | wait N |
	/// minimize | restore | show | quit. Blank lines and lines starting with # are skipped.
	/// </summary>
	internal static class HostInput
	{
		/// <summary>Frames a swipe takes to move from its start to its end.</summary>
		const int SwipeMoveFrames = 6;
		/// <summary>Frames a swipe stays down at its end before it lifts, so that it lasts long
		/// enough to be told from a tap.</summary>
		const int SwipeHoldFrames = 12;

		static readonly object sync = new object();
		static readonly BlockingCollection<string> lines = new BlockingCollection<string>();
		static readonly Queue<Action> steps = new Queue<Action>();
		static bool inProcess;
		static bool readerStarted;
		static int waitFrames;
		static bool touchHeld;

		internal static GamePadData Pad;
		internal static TouchStatus TouchStatus;
		internal static float TouchX;
		internal static float TouchY;

		/// <summary>
		/// Queues commands (one a line) for the coming frames, for in-process tests.
		/// </summary>
		public static void Enqueue(string command)
		{
			lock (sync)
			{
				inProcess = true;
				foreach (string line in command.Split('\n'))
				{
					if (!lines.IsAddingCompleted)
					{
						lines.Add(line.TrimEnd('\r'));
					}
				}
			}
		}

		/// <summary>
		/// Starts a frame: clears last frame's edges, then applies a step of a tap or swipe in
		/// progress, or counts down a wait, or takes commands until one uses this frame.
		/// </summary>
		internal static void NextFrame()
		{
			Pad.ButtonsDown = 0;
			Pad.ButtonsUp = 0;
			TouchStatus = touchHeld ? TouchStatus.Move : TouchStatus.None;
			if (steps.Count > 0)
			{
				steps.Dequeue()();
				return;
			}
			if (waitFrames > 0)
			{
				waitFrames--;
				return;
			}
			startReader();
			string line;
			while (lines.TryTake(out line))
			{
				if (apply(line))
				{
					return;
				}
			}
			lock (sync)
			{
				if (!inProcess && lines.IsCompleted)
				{
					exit();
				}
			}
		}

		static void startReader()
		{
			lock (sync)
			{
				if (inProcess || readerStarted)
				{
					return;
				}
				readerStarted = true;
			}
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
				{
					lines.Add(line);
				}
				lock (sync)
				{
					if (!inProcess)
					{
						lines.CompleteAdding();
					}
				}
			});
			reader.IsBackground = true;
			reader.Name = "host input reader";
			reader.Start();
			// Give a piped script a moment to arrive, so that it starts on the first frame.
			if (Console.IsInputRedirected)
			{
				SpinWait.SpinUntil(() => lines.Count > 0 || lines.IsAddingCompleted, 500);
			}
		}

		/// <summary>
		/// Applies one command; true when it uses this frame.
		/// </summary>
		static bool apply(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				return false;
			}
			string[] args = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			float x1, y1, x2, y2;
			switch (args[0].ToLowerInvariant())
			{
			case "tap":
				if (args.Length == 3 && point(args, 1, out x1, out y1))
				{
					tap(x1, y1);
					return true;
				}
				if (args.Length == 2)
				{
					if (!UISystem.FindWidgetCenter(args[1], out x1, out y1))
					{
						return fail("no visible widget named " + args[1], line);
					}
					if (onScreen(x1, y1))
					{
						tap(x1, y1);
						return true;
					}
					return fail("the centre of " + args[1] + " is off the screen", line);
				}
				return fail("expected tap X Y or tap NAME, on the screen", line);
			case "down":
				if (args.Length == 3 && point(args, 1, out x1, out y1))
				{
					press(x1, y1);
					return true;
				}
				return fail("expected down X Y, on the screen", line);
			case "move":
				if (args.Length == 3 && point(args, 1, out x1, out y1) && touchHeld)
				{
					TouchX = x1;
					TouchY = y1;
					return true;
				}
				return fail("expected move X Y, on the screen, while the touch is down", line);
			case "up":
				if (args.Length == 1 && touchHeld)
				{
					release();
					return true;
				}
				return fail("expected up while the touch is down", line);
			case "swipe":
				if (args.Length == 5 && point(args, 1, out x1, out y1) && point(args, 3, out x2, out y2))
				{
					swipe(x1, y1, x2, y2);
					return true;
				}
				return fail("expected swipe X1 Y1 X2 Y2, on the screen", line);
			case "press":
			case "release":
				GamePadButtons button;
				if (args.Length == 2 && !char.IsDigit(args[1][0]) && Enum.TryParse(args[1], true, out button))
				{
					if (args[0].ToLowerInvariant() == "press")
					{
						Pad.Buttons |= button;
						Pad.ButtonsDown |= button;
					}
					else
					{
						Pad.Buttons &= ~button;
						Pad.ButtonsUp |= button;
					}
					return true;
				}
				return fail("expected " + args[0] + " BUTTON (one of " + string.Join(", ", Enum.GetNames(typeof(GamePadButtons))) + ")", line);
			case "wait":
				int frames;
				if (args.Length == 2 && int.TryParse(args[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out frames) && frames >= 0)
				{
					if (frames == 0)
					{
						return false;
					}
					waitFrames = frames - 1;
					return true;
				}
				return fail("expected wait N", line);
			case "minimize":
				SystemEvents.RaiseMinimized();
				return true;
			case "restore":
				SystemEvents.RaiseRestored();
				return true;
			case "show":
				UISystem.PrintVisibleWidgets();
				return false;
			case "quit":
				if (inProcess)
				{
					return fail("quit is ignored in-process", line);
				}
				exit();
				return true;
			default:
				return fail("unknown command", line);
			}
		}

		/// <summary>
		/// Reads the pixel point at args[index], args[index + 1]; false unless it lies on the screen.
		/// </summary>
		static bool point(string[] args, int index, out float x, out float y)
		{
			y = 0;
			return float.TryParse(args[index], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse(args[index + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
				&& onScreen(x, y);
		}

		static bool onScreen(float x, float y)
		{
			return x >= 0 && x < FrameBuffer.ScreenWidth && y >= 0 && y < FrameBuffer.ScreenHeight;
		}

		static bool fail(string reason, string line)
		{
			Console.Error.WriteLine("[input] skipped `" + line + "`: " + reason);
			return false;
		}

		static void press(float x, float y)
		{
			touchHeld = true;
			TouchStatus = TouchStatus.Down;
			TouchX = x;
			TouchY = y;
		}

		static void release()
		{
			touchHeld = false;
			TouchStatus = TouchStatus.Up;
		}

		static void tap(float x, float y)
		{
			press(x, y);
			steps.Enqueue(release);
		}

		static void swipe(float x1, float y1, float x2, float y2)
		{
			press(x1, y1);
			for (int i = 1; i <= SwipeMoveFrames; i++)
			{
				float t = (float)i / SwipeMoveFrames;
				float x = x1 + (x2 - x1) * t;
				float y = y1 + (y2 - y1) * t;
				steps.Enqueue(() =>
				{
					TouchX = x;
					TouchY = y;
				});
			}
			for (int i = 0; i < SwipeHoldFrames; i++)
			{
				steps.Enqueue(() => { });
			}
			steps.Enqueue(release);
		}

		static void exit()
		{
			Console.Out.Flush();
			Console.Error.Flush();
			System.Environment.Exit(0);
		}
	}
}
