// Stand-in for the PSM host's GameEngine2D.Scene and TransitionScene (root node of the sprite world, with its camera).
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	/// <summary>
	/// The root node that Director runs; Camera is the view onto it (initially one world unit per pixel).
	/// </summary>
	public class Scene : Node
	{
		public Camera2D Camera { get; set; }

		public Scene()
		{
			Director director = Director.Instance;
			Camera = new Camera2D(director != null ? director.GL : null, director != null ? director.DrawHelpers : null);
		}

		public virtual bool IsTransitionScene()
		{
			return false;
		}
	}

	/// <summary>
	/// A scene that hands over to NextScene after Duration seconds. No caller constructs one.
	/// </summary>
	public class TransitionScene : Scene
	{
		public float Duration { get; protected set; }

		public Scene NextScene { get; protected set; }

		public override bool IsTransitionScene()
		{
			return true;
		}
	}
}
