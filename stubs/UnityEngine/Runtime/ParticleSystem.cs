// Stand-in for Unity's ParticleSystem: keeps whether it plays and its emission rate; no particles.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		MinMaxCurve rate = new MinMaxCurve(10f);

		public bool isPlaying { get; private set; }

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		/// <summary>
		/// Only records that it is playing; no particles are emitted, unlike Unity, whose Play
		/// starts the system emitting.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
		}

		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public MinMaxCurve rate
			{
				get { return system.rate; }
				set { system.rate = value; }
			}
		}

		public struct MinMaxCurve
		{
			public float constant;

			public MinMaxCurve(float constant)
			{
				this.constant = constant;
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}
	}
}
