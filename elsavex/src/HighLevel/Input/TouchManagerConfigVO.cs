namespace elsavex.HighLevel.Input
{
	/// <summary>
	/// Swipe distances here are squared pixels, and angles are in radians.
	/// </summary>
	public class TouchManagerConfigVO
	{
		// swipe angle thresholds
		public float SwipeHorizontalAngleThresholdRadians;
		public float SwipeVerticalAngleThresholdRadians;
		
		// swipe minimum distances
		public int SwipeVerticalMinimumDistanceSq;
		public int SwipeHorizontalMinimumDistanceSq;

		// initiation
		public int SwipeInitiateMinimumDistanceSq;

		// PROCESS should be run before this fires!...
		public int TapDetectionDelayMilliseconds;

	}
}
