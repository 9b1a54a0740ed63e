/*
 * Boots the game and runs its frame loop. The constructor records the main thread id, creates the
 * graphics context and shows a splash image. It then initializes the 2D director, the UI system
 * and the input managers before the splash texture is disposed. Run sets the first view and loops
 * forever: each frame it polls input, updates and renders the scene and UI, then swaps buffers.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using elsavex.Core;
using elsavex.Debug;
using elsavex.HighLevel;
using elsavex.HighLevel.Input;
using TikiTerror.Util;
using TikiTerror.View;
using TikiTerror.Tracking;
using elsavex.View;

namespace TikiTerror.Core
{
	public class TikiTerrorCore : BaseDisposable
	{
		private const uint DRAW_HELPERS_CAPACITY = 400;
		private uint SPRITES_CAPACITY = 500;

		/// <summary>
		/// Managed thread id of the thread that constructed the core, exposed statically so other
		/// code can compare against it.
		/// </summary>
		public static int MainThreadID;
		
		private GraphicsContext graphics;
		
		public TikiTerrorCore (string[] args)
		{
			MainThreadID = Thread.CurrentThread.ManagedThreadId;

			graphics = new GraphicsContext ();
			
			// The splash texture stays alive until init returns, then the using block disposes it.
			using (Texture2D loadingScreenTex = new Texture2D ("/Application/assets/loading_mercurySplash.png", false))
			{
                showLoadingScreen(loadingScreenTex);
				init();
			}
		}

		private void init()
		{
			elsavex.Util.StopWatchUtil.StopWatch.Start ();

			// The director needs the graphics context first; a blank scene is then run and updated
			// once so a scene is in place before any view is set.
			Director.Initialize (SPRITES_CAPACITY, DRAW_HELPERS_CAPACITY, graphics);
			Director.Instance.RunWithScene (ViewManager.BlankScene, true);
			Director.Instance.Update();
			
			UISystem.Initialize (graphics, getUIPixelScale());

			TouchManager.Instance.Initialize (graphics);
			GamePadManager.Instance.Initialize ();
		}
		
		private float getUIPixelScale()
		{
			if (graphics.Screen.Width < 960 ||
				graphics.Screen.Height < 544)
			{
				// Keeps a 10-pixel margin and takes the smaller ratio so the 960×544 layout fits
				// both ways; e.g. 854×480 gives 844/960≈0.879 and 470/544≈0.864, so 0.864 is used.
				float widthScale = (graphics.Screen.Width - 10) / 960f;
				float heightScale = (graphics.Screen.Height - 10) / 544f;
				
				return widthScale < heightScale ? widthScale : heightScale;
			}
			
			return 1;
		}

		public void Run()
		{
			showFirstView ();

			for (;;)
			{
				// System events, gamepad and touch are read first each frame so the updates below
				// all see this frame's input.
				SystemEvents.CheckEvents ();
				GamePadData gamePadData = GamePad.GetData (0);
				GamePadManager.Instance.ProcessGamePadData (gamePadData);
				List<TouchData> touchData = Touch.GetData (0);
				
				StaticUpdateDispatch.Update();
				
				// UISystem receives input before TouchManager; the scene is rendered before the UI
				// so the UI draws over it.
				UISystem.Update (touchData, ref gamePadData);
				TouchManager.Instance.ProcessTouchData (touchData);
				Director.Instance.Update ();
				
				Director.Instance.Render ();
				UISystem.Render ();
				
				Director.Instance.GL.Context.SwapBuffers ();
				Director.Instance.PostSwap ();
			}
		}

		private void showFirstView ()
		{
			// trackAppOpen is handed to the preload view as a callback that takes a completion
			// action.
			ViewManager.SetView (new PreloadView(TargetView.MainMenu, trackAppOpen));
		}

		private void trackAppOpen(Action onComplete)
		{
			Console.WriteLine("Tracking App Open");
			TrackingManager.TrackEvent(TrackingEventVO.CreateAppOpenEvent());
			// Completion runs synchronously, right after TrackEvent returns.
			onComplete();
		}

		private void showLoadingScreen (Texture2D img)
		{
            SimpleSprite sprite = new SimpleSprite(graphics, img);

            //scale the splash to fill the majority of the screen while maintaining aspect ratio
            float splashWidth = (float)img.Width, splashHeight = (float)img.Height;
            float splashAspectRatio = splashWidth / splashHeight; //4/3 < 8/5 = more tall than the screen
            float screenWidth = (float)graphics.Screen.Width, screenHeight = (float)graphics.Screen.Height;
            float screenAspectRatio = graphics.Screen.AspectRatio;//16/9 = wide screen, 8/5 ~= thin screen
            float scale;
            // If the splash is narrower in aspect than the screen its width is matched, otherwise
            // its height; e.g. an 800×600 splash on 960×544 gives scale 800/960≈0.833 and a sprite
            // scale of 1.2, i.e. 960×720.
            if (splashAspectRatio < screenAspectRatio)
            {
                scale = splashWidth / screenWidth;
            }
            else 
            {
                scale = splashHeight / screenHeight;
            }
            sprite.Scale = new Vector2(1 / scale, 1 / scale);

            //position the sprite in the center
            sprite.Position = new Vector3(graphics.Screen.Width / 2f, graphics.Screen.Height / 2f, 0) - new Vector3(sprite.Width / 2f, sprite.Height / 2f, 0);

            // A cleared frame is presented first; the splash is then drawn and shown by the second
            // swap.
            graphics.Clear();
			graphics.SwapBuffers();
			
			sprite.Render ();
			
			graphics.SwapBuffers ();
		}
		
		protected override void disposeManaged ()
		{
			graphics.Dispose ();
			
			base.disposeManaged ();
		}
	}
}
