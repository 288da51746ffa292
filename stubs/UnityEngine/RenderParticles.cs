// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// ParticleSystem in its Unity 5.3-5.4 form: a real list of particles (Emit adds, Clear removes, Get/SetParticles copy);
// particles are not simulated over time and nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		const float defaultLifetime = 5f;

		List<Particle> particles = new List<Particle>();
		MinMaxCurve emissionRate = new MinMaxCurve(10f);
		System.Random seeds = new System.Random();

		public int maxParticles { get; set; } = 1000;
		public float startSize { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		public int particleCount { get { return particles.Count; } }

		public EmissionModule emission { get { return new EmissionModule(this); } }

		protected internal override void OnAdded()
		{
			base.OnAdded();
			particles = new List<Particle>(particles); // an instantiated copy must not share the list
		}

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}

		public void Play(bool withChildren = true)
		{
			foreach (var ps in Systems(withChildren))
				ps.isPlaying = true;
		}

		public void Stop(bool withChildren = true)
		{
			foreach (var ps in Systems(withChildren))
				ps.isPlaying = false;
		}

		public void Clear(bool withChildren = true)
		{
			foreach (var ps in Systems(withChildren))
				ps.particles.Clear();
		}

		// New particles start at the system's origin, up to maxParticles.
		public void Emit(int count)
		{
			for (int i = 0; i < count && particles.Count < maxParticles; ++i)
				particles.Add(new Particle { lifetime = defaultLifetime, randomSeed = (uint)seeds.Next() });
		}

		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, this.particles.Count);
			this.particles.CopyTo(0, particles, 0, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			this.particles.Clear();
			for (int i = 0; i < size && i < particles.Length && i < maxParticles; ++i)
				this.particles.Add(particles[i]);
		}

		public struct Particle
		{
			public Vector3 position { get; set; }
			public float lifetime { get; set; }
			public uint randomSeed { get; set; }
		}

		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant) : this()
			{
				constantMin = constant;
				constantMax = constant;
				curveScalar = 1f;
			}

			public float constantMin { get; set; }
			public float constantMax { get; set; }
			public float curveScalar { get; set; }
		}

		// A view on its system: setting rate writes into the system.
		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system) { this.system = system; }

			public MinMaxCurve rate { get { return system.emissionRate; } set { system.emissionRate = value; } }
		}
	}
}
