/*
 * Shows a loading screen built from three widgets: a black background panel, a full-screen splash
 * image and a transparent content panel, with an animated loader spinning at the centre of the
 * content panel. The first time the app loads (TikiPreloadController.HasAppPreloaded is false), a
 * separate splash image is shown and the loader is hidden. An effect sequence then waits, fades
 * that splash out, switches back to the standard loading image and fades both the image and the
 * loader in. Dispose releases the standard image and the loader strip.
 */
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.GameEngine2D;
using elsavex.HighLevel.UI.Control;
using elsavex.Util;

using TikiTerror.Core;

#pragma warning disable 1634, 1691

namespace TikiTerror.UI
{
	// A class as UIScene
	
	public class PreLoadUIScene : Sce.PlayStation.HighLevel.UI.Scene, IDisposable
	{
		#region Actual runtime field
		// Widgets we need to access later
	
		private Panel sceneBackgroundPanel;
		/// <summary>
		/// The splash widget; its Image is swapped at runtime, and all of the fades act on it.
		/// </summary>
		private ImageBox ImageBox_1;
		private Panel contentPanel;

		private void InitializeWidget ()
		{
			InitializeWidget (LayoutOrientation.Horizontal);
		}
	
		/// <summary>
		/// The orientation last passed to SetWidgetLayout, which the show handlers switch on.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		
		/// <summary>
		/// Children are added to RootWidget in the order background, image, content, so each one
		/// draws over the one before. The layout is applied before UpdateLanguage runs.
		/// </summary>
		private void InitializeWidget (LayoutOrientation orientation)
		{
			// Create each UI element
			this.sceneBackgroundPanel = new global::Sce.PlayStation.HighLevel.UI.Panel();
			this.sceneBackgroundPanel.Name = "sceneBackgroundPanel";
			this.ImageBox_1 = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			this.ImageBox_1.Name = "ImageBox_1";
			this.contentPanel = new global::Sce.PlayStation.HighLevel.UI.Panel();
			this.contentPanel.Name = "contentPanel";
	
			// Build the widget tree
			// Add Panels / defaultDialog
			this.sceneBackgroundPanel.BackgroundColor = new UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			this.RootWidget.AddChildLast(this.sceneBackgroundPanel);
			this.RootWidget.AddChildLast(this.ImageBox_1);
			this.RootWidget.AddChildLast(this.contentPanel);
	
			this.ImageBox_1.Image = new ImageAsset ("/Application/assets/loading_splash.png");
			this.ImageBox_1.ImageScaleType = ImageScaleType.AspectOutside;	
	
			this.contentPanel.BackgroundColor = new UIColor(0.0f, 0.0f, 0.0f, 0.0f);
			this.contentPanel.Clip = true;
		
			SetWidgetLayout(orientation);
			
			UpdateLanguage ();		
		}
	
		// Set widgets layout
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			// Only Vertical has its own layout. Horizontal and any other value fall to the 960x544
			// design, where the image fills the screen.
			switch(orientation) {
			case LayoutOrientation.Vertical:
				this.DesignWidth = 544;
				this.DesignHeight = 960;	
				this.sceneBackgroundPanel.SetPosition(0.0f, 0.0f);
				this.sceneBackgroundPanel.SetSize(544.0f, 960.0f);
				this.sceneBackgroundPanel.Anchors = Anchors.Top | Anchors.Right | Anchors.Bottom | Anchors.Left;
				this.sceneBackgroundPanel.Visible = true;
				this.ImageBox_1.SetPosition(-99.0f, -136.0f);
				this.ImageBox_1.SetSize(200.0f, 200.0f);
				this.ImageBox_1.Anchors = Anchors.None;
				this.ImageBox_1.Visible = true;
				this.contentPanel.SetPosition(408.0f, 182.0f);
				this.contentPanel.SetSize(100.0f, 100.0f);
				this.contentPanel.Anchors = Anchors.None;
				this.contentPanel.Visible = true;			
				break;
			default:
				this.DesignWidth = 960;
				this.DesignHeight = 544;	
				this.sceneBackgroundPanel.SetPosition(0.0f, 0.0f);
				this.sceneBackgroundPanel.SetSize(960.0f, 544.0f);
				this.sceneBackgroundPanel.Anchors = Anchors.Top | Anchors.Right | Anchors.Bottom | Anchors.Left;
				this.sceneBackgroundPanel.Visible = true;
				this.ImageBox_1.SetPosition(0.0f, 0.0f);
				this.ImageBox_1.SetSize(960.0f, 544.0f);
				this.ImageBox_1.Anchors = Anchors.Top | Anchors.Right | Anchors.Bottom | Anchors.Left;
				this.ImageBox_1.Visible = true;
				this.contentPanel.SetPosition(0.0f, 0.0f);
				this.contentPanel.SetSize(960.0f, 544.0f);
				this.contentPanel.Anchors = Anchors.None;
				this.contentPanel.Visible = true;
				break;
			}
	
			this._currentLayoutOrientation = orientation;
		}
		
		// Update language	
		public void UpdateLanguage()
		{
		}
		
		// Event handlers for targets
		private void onShowing(object sender, EventArgs e)
		{		
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical:
				break;
			default:
				break;
			}
		}
	
		private void onShown(object sender, EventArgs e)
		{		
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical:
				break;
			default:
				break;
			}
		}
		#endregion

		/// <summary>
		/// A no-op handed to the delay executors so that those steps only wait.
		/// </summary>
		private readonly Action
			BLANK_ACTION = () => {};

		
		// animating loader to be used
		AnimationImageBox
			animImageBox;
		
		public PreLoadUIScene()
		{
			// Init the designed widget
			InitializeWidget();
			
			animImageBox = new global::Sce.PlayStation.HighLevel.UI.AnimationImageBox();
			animImageBox.SetSize  (139,139);
			// Centres the loader in contentPanel. InitializeWidget() uses the horizontal 960x544
			// layout, so this gives (480 − 69.5, 272 − 69.5) = (410.5, 202.5).
			animImageBox.SetPosition (contentPanel.Width * 0.5f - animImageBox.Width * 0.5f, 
				contentPanel.Height * 0.5f - animImageBox.Height * 0.5f);
			animImageBox.Anchors = Anchors.Height | Anchors.Width;
			animImageBox.Visible = true ;
			animImageBox.Image = new ImageAsset ("/Application/assets/UI/Loader/loader.png");
			animImageBox.FrameWidth = 139;
			animImageBox.FrameHeight = 139;
			animImageBox.FrameCount = 11;
			// About 33.3 ms per frame, so the 11-frame strip loops roughly every 367 ms.
			animImageBox.FrameInterval = 1000.0f/30.0f;
			animImageBox.Start ();
			// Added after InitializeWidget, so the loader draws above the three designed widgets.
			this.RootWidget.AddChildLast(this.animImageBox);
			
			// Captured before the first-load swap, so it holds the standard loading_splash asset
			// that changeToStandardImg restores.
			standardImg = ImageBox_1.Image;
			
			if (TikiPreloadController.HasAppPreloaded == false)
			{
				// first load of game!						
				// show mercury splash screen
				ImageBox_1.Image = new ImageAsset ("/Application/assets/loading_mercurySplash.png", false);
				animImageBox.Visible = false;
				
				// we're taking some flow time back from the fades to show the splash page longer
				float
					flowTime = FMath.Max (3000f - StopWatchUtil.StopWatch.ElapsedMilliseconds, 500f);
				
				// Steps queued: a 3-frame settle, the flowTime wait, a 500 ms fade-out, then one
				// frame before the image swap.
				seq = new EffectSequence ();
				
				// ** NOTE **  the first 3 frames after a scene has displayed have sudden lag spikes
					// so add a wait to get to the other side of the initialization
				
				seq.Add(new DelayFramesExecutor (3, BLANK_ACTION));
				
				seq.Add(new DelayedExecutor(flowTime, BLANK_ACTION));
				seq.Add(new FadeOutEffect(ImageBox_1, 500, FadeOutEffectInterpolator.EaseOutQuad));
				
				// change to see the proper image again
				seq.Add (new DelayFramesExecutor (1, changeToStandardImg));
				seq.Start();
			}
		}
		
		EffectSequence
			seq;
		ImageAsset
			standardImg;
		
		/// <summary>
		/// Runs after the splash fade-out. It disposes the first-load splash asset and restores the
		/// standard image. The loader's Alpha is zeroed before it is made visible, so it fades in
		/// over 500 ms together with the image instead of appearing at full opacity.
		/// </summary>
		void changeToStandardImg ()
		{			
			ImageBox_1.Image.Dispose ();
			ImageBox_1.Image = standardImg;
			
			animImageBox.Alpha = 0;
			animImageBox.Visible = true;
			
			new FadeInEffect(ImageBox_1, 500, FadeInEffectInterpolator.EaseOutQuad).Start();
			new FadeInEffect(animImageBox, 500, FadeInEffectInterpolator.EaseOutQuad).Start();
		}
		
		#region IDisposable implementation
		
		/// <summary>
		/// standardImg and the loader strip image are disposed here.
		/// </summary>
		public void Dispose ()
		{
			standardImg.Dispose ();
			animImageBox.Image.Dispose ();
		}
		#endregion
	}
}
