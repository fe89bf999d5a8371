// Stand-in for UnityEngine's ParticleSystem: holds how it follows scale; no particles are made, so Play and Stop
// have nothing to do.
namespace UnityEngine
{
    public enum ParticleSystemScalingMode
    {
        Local = 1,
        Shape = 2
    }

    public sealed class ParticleSystem : Component
    {
        public ParticleSystemScalingMode scalingMode { get; set; } = ParticleSystemScalingMode.Local;

        public void Play(bool withChildren = true)
        {
        }

        public void Stop(bool withChildren = true)
        {
        }
    }
}
