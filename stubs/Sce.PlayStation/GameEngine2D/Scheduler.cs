// Stand-in for the PSM host's GameEngine2D scheduler and action manager (run by Director.Update once a frame).
using System.Collections.Generic;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	/// <summary>
	/// Per-frame and interval callbacks of nodes, run by priority (lowest first), then in the order
	/// they were scheduled.
	/// </summary>
	internal static class Scheduler
	{
		class Entry
		{
			internal Node Node;
			internal DSchedulerFunc Func;
			internal float Interval;
			internal int Priority;
			internal double Elapsed;
			internal bool Removed;
		}

		/// <summary>
		/// Tolerance for comparing the summed frame times with an interval given as a float.
		/// </summary>
		const double epsilon = 1e-6;

		static readonly List<Entry> entries = new List<Entry>();

		/// <summary>
		/// Schedules func on node; if it is already scheduled there, its interval and priority change.
		/// </summary>
		internal static void Add(Node node, DSchedulerFunc func, float interval, int priority)
		{
			Entry entry = find(node, func);
			if (entry != null)
			{
				entries.Remove(entry);
				entry.Interval = interval;
			}
			else
			{
				entry = new Entry { Node = node, Func = func, Interval = interval };
			}
			entry.Priority = priority;

			int index = entries.Count;
			while (index > 0 && entries[index - 1].Priority > priority)
				index--;
			entries.Insert(index, entry);
		}

		internal static void Remove(Node node, DSchedulerFunc func)
		{
			Entry entry = find(node, func);
			if (entry != null)
			{
				entry.Removed = true;
				entries.Remove(entry);
			}
		}

		internal static void RemoveAll(Node node)
		{
			foreach (Entry entry in entries)
			{
				if (entry.Node == node)
					entry.Removed = true;
			}
			entries.RemoveAll(e => e.Node == node);
		}

		/// <summary>
		/// Advances every callback of an active node by dt; callbacks scheduled during this call first
		/// run on the next frame.
		/// </summary>
		internal static void Update(float dt)
		{
			foreach (Entry entry in entries.ToArray())
			{
				if (entry.Removed || !entry.Node.IsActive)
					continue;

				entry.Elapsed += dt;
				if (entry.Elapsed + epsilon < entry.Interval)
					continue;

				float elapsed = (float)entry.Elapsed;
				entry.Elapsed = entry.Interval > 0.0f ? System.Math.Max(0.0, entry.Elapsed - entry.Interval) : 0.0;
				entry.Func(elapsed);
			}
		}

		static Entry find(Node node, DSchedulerFunc func)
		{
			foreach (Entry entry in entries)
			{
				if (entry.Node == node && entry.Func == func)
					return entry;
			}
			return null;
		}
	}

	/// <summary>
	/// The running actions of all nodes, advanced in the order they were started.
	/// </summary>
	internal static class ActionManager
	{
		static readonly List<ActionBase> actions = new List<ActionBase>();

		internal static void Add(Node target, ActionBase action)
		{
			if (action.IsRunning)
				action.Stop();
			actions.Remove(action);
			action.Target = target;
			action.Run();
			actions.Add(action);
		}

		internal static void Remove(ActionBase action)
		{
			action.Stop();
			actions.Remove(action);
		}

		internal static void RemoveAll(Node target)
		{
			foreach (ActionBase action in actions.ToArray())
			{
				if (action.Target == target)
					Remove(action);
			}
		}

		/// <summary>
		/// The first running action of target with the tag, or null.
		/// </summary>
		internal static ActionBase Find(Node target, int tag)
		{
			foreach (ActionBase action in actions)
			{
				if (action.Target == target && action.Tag == tag && action.IsRunning)
					return action;
			}
			return null;
		}

		/// <summary>
		/// Advances the actions of active nodes by dt and drops the ones that finished.
		/// </summary>
		internal static void Update(float dt)
		{
			foreach (ActionBase action in actions.ToArray())
			{
				if (!action.IsRunning || !action.Target.IsActive)
					continue;
				action.Update(dt);
			}
			actions.RemoveAll(a => !a.IsRunning);
		}
	}
}
