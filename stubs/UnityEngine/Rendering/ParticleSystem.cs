// Stand-in for UnityEngine's ParticleSystem: whether it is playing and how it follows scale (no particles are
// made). Play and Stop reach the particle systems below it too, as Unity's default does.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemScalingMode
    {
        Hierarchy = 0,
        Local = 1,
        Shape = 2
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public ParticleSystemScalingMode scalingMode { get; set; } = ParticleSystemScalingMode.Local;

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Targets(withChildren))
            {
                ps.isPlaying = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Targets(withChildren))
            {
                ps.isPlaying = false;
            }
        }

        private List<ParticleSystem> Targets(bool withChildren)
        {
            List<ParticleSystem> targets = new List<ParticleSystem> { this };
            if (withChildren)
            {
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                {
                    if (ps != this)
                    {
                        targets.Add(ps);
                    }
                }
            }
            return targets;
        }
    }
}
