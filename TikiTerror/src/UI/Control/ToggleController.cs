/*
 * Drives an on/off switch made of an on button and an off button inside a thumb that slides along
 * a track image. A quick touch on the thumb, or a release on the track, flips the state. A longer
 * touch drags the thumb, clamped to the track, and on release it flips only if it travelled far
 * enough, otherwise snapping back. Setting IsOn shows the matching button, moves the thumb to the
 * matching end and raises OnStateChanged, but only when the value actually changes.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;

namespace TikiTerror.UI.Control
{
	public class ToggleController
	{
		public event EventHandler OnStateChanged;
		
		/// <summary>
		/// A release that comes less than this many milliseconds after touch-down counts as a tap
		/// rather than a drag.
		/// </summary>
		private const float TAP_TIME = 300f;
		
		private Button onBtn;
		private Button offBtn;
		private ImageBox trackImg;
		
		private bool isOn;
		
		private float maxPosX;
		private float minPosX;
		
		private float offBtnCurrPosX;
		private float onBtnCurrPosX;
		private bool touchState;
		
		private Widget thumbWidget;
		
		private DateTime startTime;
		private DateTime endTime;
		
		public ToggleController(Button on, Button off, ImageBox track, string touchSound)
		{
			trackImg = track;
			
			onBtn = on;
			offBtn = off;
			
			new SimpleButtonController(onBtn).TouchSound = touchSound;
			new SimpleButtonController(offBtn).TouchSound = touchSound;
			
			// The on button's parent is what slides, and its X is clamped against the track's X
			// values below.
			thumbWidget = onBtn.Parent;
			
			// Thumb travel range: with track X 10, width 200 and thumb width 60, the thumb runs
			// from 10 (off) to 150 (on).
			maxPosX = trackImg.X + trackImg.Width - thumbWidget.Width;
			minPosX = trackImg.X;
			
			offBtnCurrPosX = 0f;
			onBtnCurrPosX = 0f;
			touchState = false;
			
			// isOn starts false, so this goes through the setter, hiding the off button and
			// placing the thumb at the on end.
			IsOn = true;
			
			addBtnListeners();
		}
		
		private void addBtnListeners()
		{
			trackImg.TouchEventReceived += HandleTrackImgTouchEventReceived;
			offBtn.TouchEventReceived += HandleOffBtnTouchEventReceived;
			onBtn.TouchEventReceived += HandleOnBtnTouchEventReceived;
		}
		
		private void removeBtnListeners()
		{
			trackImg.TouchEventReceived -= HandleTrackImgTouchEventReceived;
			offBtn.TouchEventReceived -= HandleOffBtnTouchEventReceived;
			onBtn.TouchEventReceived -= HandleOnBtnTouchEventReceived;
		}

		void HandleOnBtnTouchEventReceived (object sender, TouchEventArgs e)
		{
			TouchEventType touchType = e.TouchEvents.PrimaryTouchEvent.Type;
			
			// Centres the thumb under the finger, then clamps: a finger at local X 200 with a
			// 60-wide thumb gives 170, clamped to 150.
			float posX = Math.Max(minPosX, Math.Min(thumbWidget.Parent.ConvertScreenToLocal(e.TouchEvents.PrimaryTouchEvent.WorldPosition).X - thumbWidget.Width * 0.5f, maxPosX));
			
			switch (touchType) {
			case TouchEventType.Down:
			case TouchEventType.Enter:
				startTime = DateTime.Now;

				touchState = true;
				// Drag start, used on release to measure how far the thumb moved.
				onBtnCurrPosX = thumbWidget.X;
				break;
			case TouchEventType.Move:
				// Moves are ignored unless a Down or Enter on this button began the touch.
				if(!touchState) {
					return;
				}
				thumbWidget.X = posX;
				break;
			case TouchEventType.Up:
				endTime = DateTime.Now;
				
				touchState = false;
				TimeSpan time = endTime - startTime;
				if(time.TotalMilliseconds < TAP_TIME) {
					IsOn = !isOn;
				} else {
					// After a drag, the travel is compared against a quarter of the track's
					// width; anything shorter snaps the thumb back to its current side.
					if(Math.Abs(onBtnCurrPosX - thumbWidget.X) > (trackImg.Width * 0.25f)) { 
						onBtnCurrPosX = 0f;
						IsOn = !isOn;
					} else {
						onBtnCurrPosX = 0f;
						// The state is unchanged, so the setter would do nothing; updateState is
						// called directly to snap the thumb back.
						updateState();
					}
				}
				break;
			default:
				break;
			}
		}

		void HandleOffBtnTouchEventReceived (object sender, TouchEventArgs e)
		{
			TouchEventType touchType = e.TouchEvents.PrimaryTouchEvent.Type;
			
			float posX = Math.Max(minPosX, Math.Min(thumbWidget.Parent.ConvertScreenToLocal(e.TouchEvents.PrimaryTouchEvent.WorldPosition).X - thumbWidget.Width * 0.5f, maxPosX));
			
			switch (touchType) {
			case TouchEventType.Down:
			case TouchEventType.Enter:
				startTime = DateTime.Now;

				touchState = true;
				offBtnCurrPosX = thumbWidget.X;
				break;
			case TouchEventType.Move:
				if(!touchState) {
					return;
				}
				thumbWidget.X = posX;
				break;
			case TouchEventType.Up:
				endTime = DateTime.Now;
				
				touchState = false;
				TimeSpan time = endTime - startTime;
				if(time.TotalMilliseconds < TAP_TIME) {
					IsOn = !isOn;
				} else {
					if(Math.Abs(offBtnCurrPosX - thumbWidget.X) > (trackImg.Width * 0.25f)) { 
						offBtnCurrPosX = 0f;
						IsOn = !isOn;
					} else {
						offBtnCurrPosX = 0f;
						updateState();
					}
				}
				break;
			default:
				break;
			}
		}
		
		void HandleTrackImgTouchEventReceived (object sender, TouchEventArgs e) {
			TouchEventType touchType = e.TouchEvents.PrimaryTouchEvent.Type;
			switch (touchType) {
			case TouchEventType.Up:
				IsOn = !isOn;
				break;
			default:
				break;
			}
		}
		
		private void updateState() {
			if(isOn) {
				offBtn.Visible = false;
				onBtn.Visible = true;
				thumbWidget.X = maxPosX;
			} else {
				offBtn.Visible = true;
				onBtn.Visible = false;
				thumbWidget.X = minPosX;
			}
		}
		
		public bool IsOn
		{
			get { return isOn; }
			set 
			{ 
				if (value != isOn) {
					isOn = value;
					updateState();
					elsavex.Util.EventUtil.NotifyEvent(OnStateChanged, this);
				} 
			}
		}
	}
}
