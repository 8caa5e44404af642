// Stand-in for Unity's rendering and animation components: keeps state only, no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float aspect;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        /// <summary>
        /// Stays true here until it is overwritten, while Unity clears a trigger once a transition
        /// uses it.
        /// </summary>
        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class SpriteMask : Behaviour
    {
    }

    public class TrailRenderer : Component
    {
        public float time;
        public int clears;

        /// <summary>
        /// Only counts calls here, since there are no trail points to remove.
        /// </summary>
        public void Clear()
        {
            clears++;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public bool rotationEnabled;
        public bool rotationSeparateAxes;
        public MinMaxCurve rotationZ;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public RotationOverLifetimeModule rotationOverLifetime => new RotationOverLifetimeModule(this);

        public struct RotationOverLifetimeModule
        {
            ParticleSystem system;

            public RotationOverLifetimeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get => system.rotationEnabled;
                set => system.rotationEnabled = value;
            }

            public bool separateAxes
            {
                get => system.rotationSeparateAxes;
                set => system.rotationSeparateAxes = value;
            }

            public MinMaxCurve z
            {
                get => system.rotationZ;
                set => system.rotationZ = value;
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float value)
            {
                return new MinMaxCurve { constant = value };
            }
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}
