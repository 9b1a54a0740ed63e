using System;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace elsavex.HighLevel.GameEngine2D.Util
{
	public static class ActionUtil
	{
		/// <summary>
		/// Removes all actions from the node with the given tag.
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="tag">Tag.</param>
		public static bool CancelAllActionsByTag(Node target, int tag)
		{
			// UInt32.MaxValue works as "no limit", because the loop also stops as soon as no
			// tagged action remains.
			return CancelActionByTag(target, tag, UInt32.MaxValue);
		}

		/// <summary>
		/// Removes a specified number of actions from the node with the given tag. There can be zero or more than one actions
		/// associated with a specific tag.
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="tag">Tag.</param>
		/// <param name="count">Count.</param>
		public static bool CancelActionByTag(Node target, Int32 tag, UInt32 count)
		{
			bool succeeded = false;
			do
			{
				ActionBase actionToRemove = target.GetActionByTag(tag);
				if (actionToRemove == null)
					break;

				target.StopAction(actionToRemove);
				succeeded = true;
			} while(--count > 0);
			return succeeded;
		}
	}
}
