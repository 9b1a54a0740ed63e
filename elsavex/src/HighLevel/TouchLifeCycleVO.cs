/*
 * Carries one touch ID's state across frames: the press and decision flags, the down and up
 * positions in pixels, and the down time in milliseconds.
 */
using Sce.PlayStation.Core;

namespace elsavex.HighLevel
{
	public class TouchLifeCycleVO
	{
		public int id;
        public bool isDown;
		public bool hasFiredOnDown;
		public bool isGesture;
		public Vector2 worldPositionOnDown;
		public Vector2 worldPositionOnUp;
		
		// used for detection
		public long onDownTimeStamp;
		
		public TouchLifeCycleVO (int _id)
		{
			id = _id;
		}
	}
}
