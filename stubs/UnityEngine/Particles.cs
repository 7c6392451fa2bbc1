// A plain stand-in for the Unity engine: a particle emitter holds its settings; no particles are drawn.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public float minEmission = 50f;
		public float maxEmission = 50f;
	}
}
