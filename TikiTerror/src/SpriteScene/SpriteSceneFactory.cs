/*
 * Loads a game scene's image files on a background worker and hands the decoded pixels to the
 * texture pool one image per update tick, then finishes the scene on the update thread.
 * CreateGameSpriteSceneAync attaches completePendingActions to StaticUpdateDispatch.OnUpdate, and
 * the worker preloads each path through PreppedImageVO, queues it, and waits until the update
 * handler has drained the queue. When the worker completes, WorkerArgs.Complete and then
 * stopUpdate are queued as actions, so scene setup and the callback run on the update thread
 * before the handler detaches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Collections.Concurrent;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core.Imaging;

using TikiTerror.Config;
using TikiTerror.Powerup;
using System.ComponentModel;
using TikiTerror.Util;
using elsavex.Core.Texture;

namespace TikiTerror.SpriteScene
{
	public static class SpriteSceneFactory
	{
		/// <summary>
		/// Work for the update thread, run one item per tick; the worker's completion handler
		/// enqueues here and completePendingActions dequeues.
		/// </summary>
		private static ConcurrentQueue<Action> pendingActions = new ConcurrentQueue<Action>();
		/// <summary>
		/// Decoded images waiting to be seeded; null entries are placeholders that use up a tick
		/// without seeding anything.
		/// </summary>
		private static ConcurrentQueue<PreppedImageVO> pendingImages = new ConcurrentQueue<PreppedImageVO>();

		/// <summary>
		/// Counts active loads so the OnUpdate handler is attached once on the first start and
		/// detached only when the last load stops.
		/// </summary>
		private static int startUpdateCount = 0;

		public static void CreateGameSpriteSceneAync(Action<GameSpriteScene> onComplete)
		{
			var gameScene = new GameSpriteScene(GameplayConfigLookup.GetLevelConfig());

			startUpdate();

			BackgroundWorker worker = new BackgroundWorker();

			worker.DoWork += (sender, e) =>
			{
				var workerArgs = e.Argument as WorkerArgs;

				preloadImages(workerArgs.Dependencies);

				e.Result = e.Argument;
			};

			worker.RunWorkerCompleted += (sender, e) =>
			{
				if (e.Error != null)
				{
					// Rethrows a worker failure, such as a non-memory exception while reading a
					// file, instead of completing the scene.
					throw e.Error;
				}

				var arg = e.Result as WorkerArgs;

				pendingActions.Enqueue(arg.Complete);
				// Queued after Complete, so it runs on a later tick and the handler stays attached
				// until the scene has been finished.
				pendingActions.Enqueue(stopUpdate);
			};

			worker.RunWorkerAsync(new WorkerArgs(gameScene, onComplete));
		}

		private static void preloadImages(List<string> dependencies)
		{
			PreppedImageVO imageInfo;

			foreach (var path in dependencies)
			{
				if (TexturePool.HasTexture(path))
				{
					continue;
				}

				imageInfo = new PreppedImageVO(path);
				var result = imageInfo.PreloadImage();

				if(result)
				{
					pendingImages.Enqueue(imageInfo);
				}

				//Dummy Seed Actions - Keep the block size when running on the main thread
				pendingImages.Enqueue(null);
				pendingImages.Enqueue(null);
				pendingImages.Enqueue(null);

				imageInfo = null;

				// Blocks the worker until the update thread has consumed the image and the three
				// placeholders, so at least four ticks per image, polling every 150 ms.
				while (!pendingImages.IsEmpty)
				{
					Thread.Sleep(150);
				}
			}

			Console.WriteLine("Preload Complete");
		}

		static void HandleStaticUpdateDispatchOnUpdate(object sender, EventArgs e)
		{
			completePendingActions();
		}

		static void completePendingActions()
		{
			Action action;
			PreppedImageVO preppedImage;

			// At most one image and one action are handled per call, spreading texture uploads
			// across frames.
			if (pendingImages.TryDequeue(out preppedImage) && preppedImage != null)
			{
				preppedImage.SeedImage();
				preppedImage.Clear();
			}

			if (pendingActions.TryDequeue(out action) && action != null)
			{
				action();
			}

			preppedImage = null;
			action = null;
		}

		static void startUpdate()
		{
			if (startUpdateCount == 0)
			{
				StaticUpdateDispatch.OnUpdate += HandleStaticUpdateDispatchOnUpdate;
			}

			startUpdateCount++;
		}

		static void stopUpdate()
		{
			startUpdateCount--;

			if (startUpdateCount == 0)
			{
				StaticUpdateDispatch.OnUpdate -= HandleStaticUpdateDispatchOnUpdate;
			}
		}
	}

	class PreppedImageVO
	{
		const uint MAX_RETRY_COUNT = 5;

		public string Path { get; private set; }
		public ImageSize Size { get; private set; }
		public byte[] Data { get; private set; }

		public PreppedImageVO(string path)
		{
			Path = path;
		}

		public bool PreloadImage()
		{
			Console.WriteLine("Preloading: " + Path);
			Data = null;
			uint retryCount = 0;
		
			byte[] imageData = null;

			while (imageData == null)
			{
				try
				{
					using (var fileStream = File.OpenRead(Path))
					{
						using (var reader = new BinaryReader(fileStream))
						{
							imageData = reader.ReadBytes((int)reader.BaseStream.Length);
						}
					}
				}
				catch (OutOfMemoryException)
				{
					Console.WriteLine("Not enough memory: " + Path);

					// Free some memory, then retry
					GC.Collect(GC.MaxGeneration);
					Thread.Sleep(150);
					imageData = null;

					// With MAX_RETRY_COUNT at 5, the sixth consecutive OutOfMemoryException makes
					// retryCount 6 and gives up; other exceptions propagate out of the worker.
					if (++retryCount > MAX_RETRY_COUNT)
					{
						return false;
					}
				}
			}

			// Reset so decoding gets its own retry budget, separate from the file read.
			retryCount = 0;

			// Decode Image
			using (var image = new Image(imageData))
			{
				image.Decode();
				this.Size = image.Size;

				while (Data == null)
				{
					try
					{
						this.Data = image.ToBuffer();
					}
					catch (OutOfMemoryException)
					{
						Console.WriteLine("Not enough memory: " + Path);

						// Free some memory, then retry
						GC.Collect(GC.MaxGeneration);
						Thread.Sleep(150);
						this.Data = null;

						if (++retryCount > MAX_RETRY_COUNT)
						{
							return false;
						}
					}
				}
			}

			imageData = null;

			return true;
		}

		public void SeedImage()
		{
			TexturePool.SeedTexture(Path, Data, Size);
		}

		public void Clear()
		{
			Data = null;
			this.Size = new ImageSize();
		}
	}

  class WorkerArgs
	{
		public List<string> Dependencies;

		GameSpriteScene scene;
		Action<GameSpriteScene> onComplete;

		public WorkerArgs(GameSpriteScene scene, Action<GameSpriteScene> onComplete)
		{
			this.scene = scene;
			this.onComplete = onComplete;
			this.Dependencies = scene.GetDependencies();
		}

    public void Complete()
    {
      scene.Init();
			GC.Collect(GC.MaxGeneration);
      onComplete(scene);
    }
	}
}
