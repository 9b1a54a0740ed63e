// Stand-in for the PSM host's GameEngine2D.Particles and ParticleSystem (keeps the emitter settings the game sets; simulates and draws nothing).
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	/// <summary>
	/// Emitter and simulation settings of a particle effect.
	/// </summary>
	public class ParticleSystem
	{
		public class EmitterParams
		{
			public Matrix3 Transform = Matrix3.Identity;
			public Matrix3 TransformForVelocityEstimate = Matrix3.Identity;
			public Vector2 PositionVar = new Vector2(1.0f, 1.0f);
			public Vector2 Velocity;
			public Vector2 VelocityVar;
			public float AngleVar;
			public float LifeSpan = 1.0f;
			public float LifeSpanRelVar;
			public float WaitTime = 0.1f;
			public float ScaleStart = 1.0f;
			public float ScaleEnd = 1.0f;
		}

		public class SimulationParams
		{
			public float Gravity;
			public float Friction;
		}

		public EmitterParams Emit = new EmitterParams();
		public SimulationParams Simulation = new SimulationParams();
		public Matrix3 RenderTransform = Matrix3.Identity;
		public TextureInfo TextureInfo;
	}

	/// <summary>
	/// A node holding a particle system.
	/// </summary>
	public class Particles : Node, IDisposable
	{
		public ParticleSystem ParticleSystem = new ParticleSystem();

		/// <summary>
		/// The capacity and the random seed only matter for the simulation, which the stand-in does not run.
		/// </summary>
		public Particles(int max_particles, int seed)
		{
		}

		public void Dispose()
		{
		}
	}
}
