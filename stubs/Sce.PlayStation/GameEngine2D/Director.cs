// Stand-in for the PSM host's GameEngine2D.Director (runs the current scene: each Update advances the clock by 1/60 s, then runs the scheduler and the actions; renders nothing).
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	public class Director
	{
		/// <summary>
		/// The length of a frame in seconds.
		/// </summary>
		const float frameTime = 1.0f / 60.0f;

		public static Director Instance { get; private set; }

		public GraphicsContextAlpha GL { get; private set; }

		public DrawHelpers DrawHelpers { get; private set; }

		public Scene CurrentScene { get; private set; }

		/// <summary>
		/// Seconds of engine time, advanced by each Update.
		/// </summary>
		public double DirectorTime { get; private set; }

		Director(GraphicsContext context)
		{
			GL = new GraphicsContextAlpha(context);
			DrawHelpers = new DrawHelpers();
		}

		/// <summary>
		/// Creates the Instance; the capacities are for the renderer and are not used.
		/// </summary>
		public static void Initialize(uint sprites_capacity, uint draw_helpers_capacity, GraphicsContext context)
		{
			Instance = new Director(context);
		}

		/// <summary>
		/// Makes scene the current scene; the game drives the loop itself.
		/// </summary>
		public void RunWithScene(Scene scene, bool manual_loop)
		{
			ReplaceScene(scene);
		}

		/// <summary>
		/// The current scene exits (its callbacks and actions pause), then scene enters.
		/// </summary>
		public void ReplaceScene(Scene scene)
		{
			if (CurrentScene != null)
				CurrentScene.OnExit();
			CurrentScene = scene;
			if (scene != null)
				scene.OnEnter();
		}

		/// <summary>
		/// One frame: the clock advances by 1/60 s, then the scheduled callbacks and the actions of the
		/// active nodes run.
		/// </summary>
		public void Update()
		{
			DirectorTime += frameTime;
			Scheduler.Update(frameTime);
			ActionManager.Update(frameTime);
		}

		/// <summary>
		/// Draws nothing in the stand-in.
		/// </summary>
		public void Render()
		{
		}

		public void PostSwap()
		{
		}
	}
}
