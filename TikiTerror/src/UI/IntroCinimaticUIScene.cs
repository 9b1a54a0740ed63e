/*
 * Plays the intro as a slideshow that cross-fades a queue of slide images, then raises OnComplete.
 * Two image boxes take turns as the visible front image and a hidden back image that loads the
 * next slide. A small state machine, polled in OnUpdate, waits for the back image to load,
 * cross-fades it in over the front one, and then waits a fixed time before the next slide. When a
 * transition ends, the two boxes swap roles and the next slide is queued for loading. The skip
 * button, or running out of slides, cancels any running fade and finishes the slideshow.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;
using elsavex.HighLevel.UI.Control;
using elsavex.Util;
using TikiTerror.Config;
using TikiTerror.UI.Control;
using TikiTerror.Core;

namespace TikiTerror.UI
{
	public class IntroCinimaticUIScene : global::Sce.PlayStation.HighLevel.UI.Scene, IDisposable
	{
		private Panel sceneBackgroundPanel;
		private ImageBox img1;
		private ImageBox img2;
		private Button skipBtn;
		private LayoutOrientation _currentLayoutOrientation = default(LayoutOrientation);
		private void InitializeWidget()
		{
			InitializeWidget(global::Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal);
		}
		/// <summary>
		/// Children are added in this order, so they draw background first, then img1, then img2,
		/// with the skip button on top.
		/// </summary>
		private void InitializeWidget(global::Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			
			sceneBackgroundPanel = new global::Sce.PlayStation.HighLevel.UI.Panel();
			sceneBackgroundPanel.Name = "sceneBackgroundPanel";
			img1 = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			img1.Name = "img1";
			img2 = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			img2.Name = "img2";
			skipBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
			skipBtn.Name = "skipBtn";
			sceneBackgroundPanel.BackgroundColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0f, 0f, 0f, 1f);
			RootWidget.AddChildLast(sceneBackgroundPanel);
			RootWidget.AddChildLast(img1);
			RootWidget.AddChildLast(img2);
			RootWidget.AddChildLast(skipBtn);
			img1.Image = null;
			img1.ImageScaleType = global::Sce.PlayStation.HighLevel.UI.ImageScaleType.AspectInside;
			img2.Image = null;
			img2.ImageScaleType = global::Sce.PlayStation.HighLevel.UI.ImageScaleType.AspectInside;
			skipBtn.TextColor = new global::Sce.PlayStation.HighLevel.UI.UIColor(0f, 0f, 0f, 1f);
			skipBtn.TextFont = new global::Sce.PlayStation.HighLevel.UI.UIFont(global::Sce.PlayStation.Core.Imaging.FontAlias.System, 25, global::Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			skipBtn.Style = ButtonStyle.Custom;
			skipBtn.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings() {BackgroundNormalImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Cinematic/skip_btn.png"), BackgroundPressedImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Cinematic/skip_btn.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new global::Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0) };
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}
	
		public void SetWidgetLayout(global::Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			switch(orientation)
			{
				case LayoutOrientation.Vertical:
				DesignWidth = 544f;
				DesignHeight = 960f;
				sceneBackgroundPanel.SetPosition( 0f, 0f);
				sceneBackgroundPanel.SetSize( 544f, 960f);
				sceneBackgroundPanel.Anchors = (global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Bottom | global::Sce.PlayStation.HighLevel.UI.Anchors.Left | global::Sce.PlayStation.HighLevel.UI.Anchors.Right);
				sceneBackgroundPanel.Visible = true;
				img1.SetPosition( 339f, 56f);
				img1.SetSize( 200f, 200f);
				img1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				img1.Visible = true;
				img2.SetPosition( 168f, 143f);
				img2.SetSize( 200f, 200f);
				img2.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				img2.Visible = true;
				skipBtn.SetPosition( 715f, 467f);
				skipBtn.SetSize( 214f, 56f);
				skipBtn.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				skipBtn.Visible = true;
				break;
				default:
				DesignWidth = 960f;
				DesignHeight = 544f;
				sceneBackgroundPanel.SetPosition( 0f, 0f);
				sceneBackgroundPanel.SetSize( 960f, 544f);
				sceneBackgroundPanel.Anchors = (global::Sce.PlayStation.HighLevel.UI.Anchors.Top | global::Sce.PlayStation.HighLevel.UI.Anchors.Bottom | global::Sce.PlayStation.HighLevel.UI.Anchors.Left | global::Sce.PlayStation.HighLevel.UI.Anchors.Right);
				sceneBackgroundPanel.Visible = true;
				img1.SetPosition( 0f, 0f);
				img1.SetSize( 960f, 544f);
				img1.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				img1.Visible = true;
				img2.SetPosition( 0f, 0f);
				img2.SetSize( 960f, 544f);
				img2.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
				img2.Visible = true;
				skipBtn.SetPosition( 828f, 470f);
				skipBtn.SetSize( 116f, 58f);
				skipBtn.Anchors = (global::Sce.PlayStation.HighLevel.UI.Anchors.Bottom | global::Sce.PlayStation.HighLevel.UI.Anchors.Height | global::Sce.PlayStation.HighLevel.UI.Anchors.Right | global::Sce.PlayStation.HighLevel.UI.Anchors.Width);
				skipBtn.Visible = true;
				break;
			}
			
			// Kept so the Showing and Shown handlers can branch on the active orientation.
			this._currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage()
		{
		}
		

		
		private void onShowing(object sender, System.EventArgs e)
		{
			switch(this._currentLayoutOrientation)
			{
				case LayoutOrientation.Vertical:
				break;
				default:
				break;
			}
		}
		
		private void onShown(object sender, System.EventArgs e)
		{
			switch(this._currentLayoutOrientation)
			{
				case LayoutOrientation.Vertical:
				break;
				default:
				break;
			}
		}
		
		public event EventHandler OnComplete = null;
		
		private readonly Action BLANK_ACTION = () => {};

		/// <summary>
		/// None applies before Start and after Dispose, and ChangingImages applies while a fade
		/// runs. OnUpdate does nothing in ChangingImages, Complete or None, because the fade's stop
		/// callback or the skip button drives those steps.
		/// </summary>
		private enum CinematicState {
			None,
			WaitingOnTimer,
			WaitingOnImage,
			ChangingImages,
			Complete,
		}
		private Queue<string> pendingImages;
		private CinematicState currentState = CinematicState.None;
		/// <summary>
		/// The front image on screen. bgImage always sits just below it in the child list and holds
		/// the slide to fade in next.
		/// </summary>
		private ImageBox currentImage;
		private ImageBox bgImage;
		/// <summary>
		/// Seconds or ticks as OnUpdate supplies them; setState resets this whenever the state
		/// changes.
		/// </summary>
		private float stateTime = 0;
		private Effect imgTransition;


		/// <summary>
		/// InitializeWidget must run first because skipBtn is created there. The slide paths are
		/// copied into a queue that Start and prepNextImage consume.
		/// </summary>
		public IntroCinimaticUIScene()
		{
			InitializeWidget();
			this.Showing += HandleHandleShowing;
			pendingImages = new Queue<string>(AssetPath.CINEMATIC_SLIDES);
			SimpleButtonController skipBtnController = new SimpleButtonController(skipBtn);
			skipBtn.ButtonAction += HandleSkipBtnButtonAction;
		}

		void HandleSkipBtnButtonAction (object sender, TouchEventArgs e)
		{
			complete();
		}
		
		/// <summary>
		/// Removes itself, so it runs only for the first Showing event.
		/// </summary>
		void HandleHandleShowing (object sender, EventArgs e)
		{
			this.Showing -= HandleHandleShowing;
		}
		
		/// <summary>
		/// Both boxes start transparent. The first slide loads into the lower box, img1, so the
		/// first fade reveals it over an empty img2. Dequeue throws if the slide list is empty.
		/// </summary>
		public void Start()
		{
			img1.Alpha = 0;
			img2.Alpha = 0;
			currentImage = img2;
			bgImage = img1;
			bgImage.Image = new ImageAsset(pendingImages.Dequeue(), true);
			setState(CinematicState.WaitingOnImage);
		}
		
		/// <summary>
		/// For slides A and B, the flow is: Start loads A, wait until it is ready, then fade. After
		/// the swap, load B and time out, then fade. After the next swap the queue is empty, so the
		/// back image is null and nextImage completes.
		/// </summary>
		protected override void OnUpdate (float elapsedTime)
		{
			base.OnUpdate (elapsedTime);
			
			stateTime += elapsedTime;
			switch(currentState)
			{
			case CinematicState.WaitingOnTimer:
				if(stateTime >= GameConstants.CINEMATIC_TIME_PER_IMG)
				{
					nextImage();
				}
				break;
			case CinematicState.WaitingOnImage:
				if(bgImage.Image.Ready)
				{
					nextImage();
				}
				break;
			}
		}
		
		/// <summary>
		/// A null back image means prepNextImage found no slides left, so the slideshow ends. An
		/// unready image sends the state back to polling in OnUpdate.
		/// </summary>
		private void nextImage()
		{
			if(bgImage.Image == null)
			{
				complete();
				return;
			}
			if(!bgImage.Image.Ready)
			{
				setState(CinematicState.WaitingOnImage);
				return;
			}
			// Both 1000f fades run together: the back image fades in while the front one fades
			// out.
			imgTransition = new ParallelEffect(new FadeInEffect(bgImage, 1000f, FadeInEffectInterpolator.EaseOutQuad), 
			                                   new FadeOutEffect(currentImage, 1000f, FadeOutEffectInterpolator.EaseOutQuad));
			imgTransition.EffectStopped += HandleCurrentImageFadeEffectStopped;
			// Setting ChangingImages stops OnUpdate from calling nextImage again while the fade
			// runs.
			setState(CinematicState.ChangingImages);
			imgTransition.Start();
		}

		/// <summary>
		/// Detaches first so this effect's handler runs once. The boxes then swap and the next
		/// slide starts loading, and only then does the per-image timer start.
		/// </summary>
		void HandleCurrentImageFadeEffectStopped (object sender, EventArgs e)
		{
			imgTransition.EffectStopped -= HandleCurrentImageFadeEffectStopped;
			imgTransition = null;
			prepNextImage();
			setState(CinematicState.WaitingOnTimer);
		}
		
		private void prepNextImage()
		{
			ImageBox imgTmp = currentImage;
			currentImage = bgImage;
			bgImage = imgTmp;
			
			// Moves the new back image just before the new front one in the child list, so it
			// draws underneath and is hidden until it fades in.
			RootWidget.RemoveChild(bgImage);
			RootWidget.InsertChildBefore(bgImage, currentImage);
			
			// Releases the slide that has just faded out before the box is reused.
			if(bgImage.Image != null)
			{
				bgImage.Image.Dispose();
				bgImage.Image = null;
			}
			
			// If no slides remain the image stays null, which nextImage reads as the end.
			if(pendingImages.Count > 0)
			{
				bgImage.Image = new ImageAsset(pendingImages.Dequeue(), true);
			}
		}
		
		/// <summary>
		/// Setting the same state again is ignored, so stateTime keeps counting instead of
		/// restarting.
		/// </summary>
		private void setState(CinematicState state)
		{
			if(state == currentState)
				return;
			currentState = state;
			stateTime = 0;
		}
		
		/// <summary>
		/// Detaches before Stop so that stopping a fade early can never run the swap-and-load
		/// handler.
		/// </summary>
		private void cancelTransition()
		{
			if(imgTransition == null)
				return;
			imgTransition.EffectStopped -= HandleCurrentImageFadeEffectStopped;
			imgTransition.Stop();
			imgTransition = null;
		}
		
		/// <summary>
		/// Reachable from any state through the skip button, so a fade in progress is cancelled
		/// before OnComplete is raised.
		/// </summary>
		private void complete()
		{
			cancelTransition();
			setState(CinematicState.Complete);
			EventUtil.NotifyEvent(OnComplete, this);
		}
		
		#region IDisposable implementation
		
		public void Dispose ()
		{
			Dispose (true);
			System.GC.SuppressFinalize (this);
		}

		/// <summary>
		/// Disposes whichever slide assets the two boxes still hold. It then returns to None so
		/// that OnUpdate stops advancing.
		/// </summary>
		protected virtual void Dispose (bool disposing)
		{
			if(disposing)
			{
				cancelTransition();
				if(img1.Image != null)
				{
					img1.Image.Dispose();
					img1.Image = null;
				}
				if(img2.Image != null)
				{
					img2.Image.Dispose();
					img2.Image = null;
				}
				setState(CinematicState.None);
			}
		}
		#endregion
	}
}
