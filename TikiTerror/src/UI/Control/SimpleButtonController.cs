/*
 * Gives a Button press feedback. On touch down or enter, it shrinks the button and any extra
 * widgets to 85% scale, greys the background filter and plays a sound. On up or leave, it bounces
 * them back to full size and white. Each reaction is one ParallelEffect fed into a shared
 * EffectSequence: a press clears what is queued, while a release is appended.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using elsavex.HighLevel.UI.Control;
using TikiTerror.Audio;

namespace TikiTerror.UI.Control
{
	public class SimpleButtonController
	{
		const float EFFECT_TIME = 400f;
		const string DEFAULT_AUDIO = "/Application/assets/audio/TTBTN1.wav";
		
		Button target;
		EffectSequence currentEffect;
		Widget[] children;
		int childCount;
		public string TouchSound = DEFAULT_AUDIO;
		public SimpleButtonController (Button target) : this(target, null)
		{
		}

		public SimpleButtonController (Button target, params Widget[] children)
		{
			this.target = target;
			this.children = children;
			// Both constructors reach this one. The single-argument form passes a null array,
			// which gives zero children.
			childCount = children != null ? children.Length : 0;
			for(int i = 0; i < childCount; i++){
				// The MiddleCenter pivot makes the zoom effects scale each widget about its
				// middle.
				children[i].PivotType = PivotType.MiddleCenter;
			}
			currentEffect = new EffectSequence();
			target.PivotType = PivotType.MiddleCenter;
			target.TouchEventReceived += HandleTargetTouchEventReceived;
		}
		void HandleTargetTouchEventReceived (object sender, TouchEventArgs e)
		{
			var evtType = e.TouchEvents.PrimaryTouchEvent.Type;
			switch(evtType){
			case TouchEventType.Down:
			case TouchEventType.Enter:
				showDown();
				// Setting TouchSound to null silences presses; a release never plays a sound.
				if(TouchSound != null) TikiSoundChannel.SFX.Get().PlaySound(TouchSound);
				break;
			case TouchEventType.Up:
			case TouchEventType.Leave:
				showUp();
				break;
			}
		}
		void showDown(){
			// Slots 0 to childCount-1 hold the child zooms, then come the colour effect and the
			// button's own zoom.
			Effect[] effects = new Effect[childCount + 2];
			
			for(int i = 0; i < childCount; i++){
				effects[i] = new ZoomEffect(children[i],EFFECT_TIME,.85f, ZoomEffectInterpolator.EaseOutQuad);
			}
			effects[childCount] = new UIColorEffect(new UIColor(.75f, .75f, .75f, target.BackgroundFilterColor.A), ()=> target.BackgroundFilterColor, value => target.BackgroundFilterColor = value, EFFECT_TIME, AnimationUtility.EaseOutQuadInterpolator);
			effects[childCount + 1] = new ZoomEffect(target, EFFECT_TIME, .85f, ZoomEffectInterpolator.EaseOutQuad);
			ParallelEffect ef = new ParallelEffect(effects);
			runEffect(ef, true);
		}
		void showUp(){
			Effect[] effects = new Effect[childCount + 2];
			for(int i = 0; i < childCount; i++){
				effects[i] = new ZoomEffect(children[i],EFFECT_TIME,1f, ZoomEffectInterpolator.Custom)
					{CustomInterpolator = AnimationUtility.BounceInterpolator};
			}
			effects[childCount] = new UIColorEffect(new UIColor(1f, 1f, 1f, target.BackgroundFilterColor.A), ()=> target.BackgroundFilterColor, value => target.BackgroundFilterColor = value, EFFECT_TIME, AnimationUtility.EaseOutQuadInterpolator);
			effects[childCount + 1] = new ZoomEffect(target, EFFECT_TIME, 1f, ZoomEffectInterpolator.Custom)
					{CustomInterpolator = AnimationUtility.BounceInterpolator};
			ParallelEffect ef = new ParallelEffect(effects);
			runEffect(ef, false);
		}
	
		void runEffect(Effect effect, bool clearQueue){
			// Stopping and clearing first lets a new press cut off any running release animation.
			if(clearQueue){
				currentEffect.Stop();
				currentEffect.Clear();
			}
			currentEffect.Add(effect);
			// Start is called only when the sequence has not started, so an effect added to a
			// running sequence just joins it.
			if(!currentEffect.IsStarted){
				currentEffect.Start();
			}
		}
	}
}
