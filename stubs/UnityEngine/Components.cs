// Stand-in for the Unity engine (not Unity's code): physics, animation and display components.
// Nothing is drawn, and colliders have no shape.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collider2D collider, otherCollider;

        public GameObject gameObject => collider.gameObject;
    }

    public class PlatformEffector2D : Behaviour
    {
        public float surfaceArc = 180;
    }

    public class Animator : Behaviour
    {
        // How long a played state lasts before the entry state comes back: the host's stand-in for the clip.
        public float clipLength;
        [NonSerialized]
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        private string state;
        private float elapsed;

        public void Play(string stateName)
        {
            state = stateName;
            elapsed = 0;
        }

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.GetValueOrDefault(name);

        /// <summary>
        /// layerIndex is ignored here; Unity reports the state of the layer it is given.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        internal void Advance(float deltaTime)
        {
            if (state != null && (elapsed += deltaTime) >= clipLength)
            {
                state = null;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name) => state == name;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.Tilemaps
{
    public class TilemapCollider2D : Collider2D
    {
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        private float current;

        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
