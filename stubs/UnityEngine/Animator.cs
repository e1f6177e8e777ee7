// Stand-in for Unity's Animator and ParticleSystem, recording what they are told (engine, not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string playedState { get; private set; }
        public string lastTrigger { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => playedState = stateName;
        public void SetTrigger(string name) => lastTrigger = name;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        /// <summary>
        /// Always 0 here, and Clear does nothing, because this stub emits no particles; Unity's
        /// ParticleSystem reports the live particle count.
        /// </summary>
        public int particleCount => 0;
        public float startLifetime { get; set; } = 5f;
        public bool loop { get; set; } = true;

        public void Play(bool withChildren = true) { foreach (var p in Family(withChildren)) p.playing = true; }
        public void Stop(bool withChildren = true) { foreach (var p in Family(withChildren)) p.playing = false; }
        public void Clear(bool withChildren = true) { }

        ParticleSystem[] Family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }
}
