// Stand-in for the PSM host's Sce.PlayStation.HighLevel.UI event argument types and gesture detectors.
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.UI
{
	public class TouchEvent
	{
		public TouchEventType Type { get; internal set; }
		/// <summary>Screen pixel position (top left 0,0).</summary>
		public Vector2 WorldPosition { get; internal set; }
		/// <summary>Position in the receiving widget's coordinates.</summary>
		public Vector2 LocalPosition { get; internal set; }
		public int FingerID { get; internal set; }
	}

	public class TouchEventCollection : IEnumerable<TouchEvent>
	{
		private readonly List<TouchEvent> events = new List<TouchEvent>();

		public TouchEvent PrimaryTouchEvent { get { return events.Count > 0 ? events[0] : null; } }

		internal void Add(TouchEvent touchEvent)
		{
			events.Add(touchEvent);
		}

		public IEnumerator<TouchEvent> GetEnumerator()
		{
			return events.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return events.GetEnumerator();
		}
	}

	public class TouchEventArgs : EventArgs
	{
		public TouchEventCollection TouchEvents { get; private set; }

		public TouchEventArgs(TouchEventCollection touchEvents)
		{
			TouchEvents = touchEvents;
		}
	}

	public class DialogEventArgs : EventArgs
	{
		public DialogResult Result { get; private set; }
		public bool CancelHide { get; set; }

		public DialogEventArgs(DialogResult result)
		{
			Result = result;
		}
	}

	public class UpdateEventArgs : EventArgs
	{
		public float ElapsedTime { get; private set; }

		public UpdateEventArgs(float elapsedTime)
		{
			ElapsedTime = elapsedTime;
		}
	}

	public class TapEventArgs : EventArgs
	{
		public Widget Source { get; private set; }
		public Vector2 WorldPosition { get; private set; }

		public TapEventArgs(Widget source, Vector2 worldPosition)
		{
			Source = source;
			WorldPosition = worldPosition;
		}
	}

	public class ListPanelItemSelectChangedEventArgs : EventArgs
	{
		public int Index { get; private set; }

		public ListPanelItemSelectChangedEventArgs(int index)
		{
			Index = index;
		}
	}

	public abstract class GestureDetector
	{
		public Widget TargetWidget { get; internal set; }
	}

	/// <summary>
	/// Raises TapDetected when a touch goes down and up on its widget without moving far.
	/// </summary>
	public class TapGestureDetector : GestureDetector
	{
		public event EventHandler<TapEventArgs> TapDetected;

		/// <summary>
		/// This stub never detects anything from touch input. TapDetected fires only when RaiseTap
		/// is called, whereas the UI toolkit's detector raises it from touches on its widget.
		/// </summary>
		internal void RaiseTap(Vector2 worldPosition)
		{
			if (TapDetected != null)
				TapDetected(this, new TapEventArgs(TargetWidget, worldPosition));
		}
	}
}
