/*
 * Turns raw touch data from each frame into tap and swipe callbacks through a singleton that is
 * created on first access. Initialize must run before ProcessTouchData because it stores the
 * screen size and creates the touch table. Touches are handled only while Config is set and
 * Enabled is true. Each touch ID keeps one TouchLifeCycleVO across frames. Down records the
 * position and time, ClassifyTouch then marks the touch as a tap or a gesture, and Up fires
 * OnTapUp for a tap or runs DetectGestures for a gesture.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace elsavex.HighLevel.Input
{
	public class TouchManager
	{	
		public delegate void TapDownDelegate(TouchLifeCycleVO vo);
		public delegate void TapUpDelegate(TouchLifeCycleVO vo);
		public delegate void SwipeGestureDelegate (SwipeGestureVO vo);

		#region singleton

		static TouchManager sz_instance;

		public static TouchManager Instance
		{
			get 
			{ 
				if (sz_instance == null)
				{
					sz_instance = new TouchManager();
				}

				return sz_instance; 
			}
		}

		#endregion

		public TapDownDelegate			OnTapDown;
		public TapUpDelegate			OnTapUp;
		public SwipeGestureDelegate	OnSwipe;

		// skip
		public bool SkipThisFrame;

		/// <summary>
		/// Entries are added the first time an ID is seen and are never removed, so a later press
		/// with the same ID reuses its object.
		/// </summary>
		Dictionary<int, TouchLifeCycleVO> m_activeTouches;
		int m_ScreenWidth;
		int m_ScreenHeight;
		bool m_enabled;

		TouchManagerConfigVO configVO;

		public TouchManagerConfigVO Config
		{
			get { return configVO; }
			set { configVO = value; }
		}

		public bool Enabled
		{
			get { return m_enabled; }
			set
			{
				// Enabling asserts that Config is set; disabling is always allowed.
				Common.Assert(!value || Config != null, "Config must be set for the Touch manager to be enabled");
				m_enabled = value;
			}
		}

		private TouchManager()
		{
		}

		public void Initialize(GraphicsContext graphics)
		{
			m_ScreenWidth = graphics.Screen.Width;
			m_ScreenHeight = graphics.Screen.Height;
			m_activeTouches = new Dictionary<int, TouchLifeCycleVO>();
		}

		public void ProcessTouchData(List<TouchData> touches)
		{	
			if (m_enabled == false || SkipThisFrame || configVO == null)
			{	
				// Every early return clears the flag, so setting SkipThisFrame drops only one
				// frame of input.
				SkipThisFrame = false;
				return;
			}

			long currentTime = elsavex.Util.StopWatchUtil.StopWatch.ElapsedMilliseconds;

			int i;
			int numTouches = touches.Count;
						
			TouchData nativeTouchData;
			TouchLifeCycleVO tlVO;

			for (i = 0; i < numTouches; i++)
			{
				nativeTouchData = touches[i];

				if (m_activeTouches.ContainsKey(nativeTouchData.ID) == false)
				{
					tlVO = m_activeTouches[nativeTouchData.ID] = new TouchLifeCycleVO(nativeTouchData.ID);
					System.Console.WriteLine ("CREATING TOUCH POINT WITH ID " + nativeTouchData.ID);
				}
				else
				{
					tlVO = m_activeTouches[nativeTouchData.ID];
				}

				// start/down
				if (nativeTouchData.Status == TouchStatus.Down)
				{
					tlVO.isDown = true;
					// Clearing these flags lets a reused touch ID start a fresh tap-or-gesture
					// decision.
					tlVO.hasFiredOnDown = false;
					tlVO.isGesture = false;

					tlVO.worldPositionOnDown = ConvertTouchToWorldPoint(nativeTouchData);
					tlVO.onDownTimeStamp = currentTime;
				}

				// up
				else if (nativeTouchData.Status == TouchStatus.Up && tlVO.isDown)
				{
					// Only touches that were seen going down reach this branch. A stray Up without
					// an earlier Down fails every branch and does nothing.
					tlVO.isDown = false;
					tlVO.worldPositionOnUp = ConvertTouchToWorldPoint(nativeTouchData);

					// released before the tap detection delay, classify it now
					if (tlVO.isGesture == false && tlVO.hasFiredOnDown == false)
					{
						// A touch released before the tap delay has run out is classified at its
						// release point.
						ClassifyTouch(tlVO, tlVO.worldPositionOnUp);
					}
					
					if (tlVO.isGesture)
					{
						DetectGestures(tlVO);
					}
					else if (tlVO.hasFiredOnDown == true && OnTapUp != null)
					{
						OnTapUp(tlVO);
					}
				}
				
				// move
				else if(tlVO.isDown && tlVO.isGesture == false && tlVO.hasFiredOnDown == false && currentTime - tlVO.onDownTimeStamp >= configVO.TapDetectionDelayMilliseconds)
				{
					// The touch is still held after TapDetectionDelayMilliseconds with no decision
					// made, so it is classified at its current point and a held tap fires
					// OnTapDown before release. Example: with a delay of 150, a press at 1000 ms
					// is classified on the first frame at or after 1150 ms.
					System.Console.WriteLine ("TOUCH MOVE PROCESS TIME EXPIRED");
					ClassifyTouch(tlVO, ConvertTouchToWorldPoint(nativeTouchData));
				}
			}
		}

		/// <summary>
		/// A touch that has moved far enough from where it went down is a gesture; otherwise it is a
		/// tap, and OnTapDown fires.
		/// </summary>
		void ClassifyTouch(TouchLifeCycleVO tlVO, Vector2 worldPoint)
		{
			Vector2 diff = worldPoint.Subtract(tlVO.worldPositionOnDown);
			// Squared lengths avoid a square root. With SwipeInitiateMinimumDistanceSq at 400, a
			// move of (12,16) gives 400 and becomes a gesture, while (12,15) gives 369 and is a
			// tap.
			float lengthSq = diff.LengthSquared();

			// gesture detected, don't fire on down!...
			if(lengthSq >= configVO.SwipeInitiateMinimumDistanceSq)
			{
				tlVO.isGesture = true;
			}
			else
			{
				// This flag is set even when no OnTapDown listener exists, so the touch still
				// counts as a tap when OnTapUp is raised later.
				tlVO.hasFiredOnDown = true;

				if(OnTapDown != null)
				{
					OnTapDown(tlVO);
				}
			}
		}

		Vector2 ConvertTouchToWorldPoint(TouchData touchData)
		{
			// Adds 0.5 and scales by the screen size. A coordinate of -0.5 maps to 0, and on a
			// 960-pixel-wide screen X = 0 maps to 480.
			Vector2 worldPosition = new Vector2((0.5f + touchData.X) * m_ScreenWidth, (0.5f + touchData.Y) * m_ScreenHeight);
			
			return worldPosition;
		}

		void DetectGestures(TouchLifeCycleVO tlVO)
		{
			Vector2 velocity = tlVO.worldPositionOnUp.Subtract (tlVO.worldPositionOnDown);
			// Only two directions are tested: near 0 radians for left-to-right and near -1.57
			// (about minus a quarter turn) for top-to-bottom. The first match wins, and any other
			// angle or a missing OnSwipe fires nothing.
			float radians = velocity.Angle (Vector2.UnitX);

			// SWIPE LEFT TO RIGHT!...
			if (IsValidSwipe(radians, velocity, 0, configVO.SwipeHorizontalAngleThresholdRadians, configVO.SwipeHorizontalMinimumDistanceSq ) && OnSwipe != null)
			{
				System.Console.WriteLine("LEFT TO RIGHT SWIPE");
				OnSwipe(new SwipeGestureVO(tlVO, SwipeGestureVO.Direction.LEFT_TO_RIGHT));
			}
			// SWIPE TOP TO BOTTOM!...
			else if (IsValidSwipe(radians, velocity, -1.57f, configVO.SwipeVerticalAngleThresholdRadians, configVO.SwipeVerticalMinimumDistanceSq ) && OnSwipe != null)
			{
				System.Console.WriteLine("TOP TO BOTTOM SWIPE");
				OnSwipe(new SwipeGestureVO(tlVO, SwipeGestureVO.Direction.TOP_TO_BOTTOM));
			}
		}

		bool IsValidSwipe(float radians, Vector2 direction, float targetRadians, float halfThresholdInRadians, float minimumLengthSq)
		{
			// The angle window is inclusive. A target of 0 with a half threshold of 0.3 accepts
			// -0.3 through 0.3, and the squared swipe length must then reach the minimum.
			if(radians >= targetRadians-halfThresholdInRadians && radians <= targetRadians+halfThresholdInRadians)
			{
				float lengthThatWasSwiped = direction.LengthSquared();
				if(lengthThatWasSwiped >= minimumLengthSq)
					return true;
			}
			return false;
		}
	}
}
