// Stand-in for the Unity engine (not Unity): the built-in components and assets that the game's
// scripts use. Nothing is drawn and no sound is played: a clip played prints its name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The controller asset is scene data: the scene gives controller, which the loop calls once a
    /// frame after Update and which returns the state to be in.
    /// </summary>
    public class Animator : Component
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public Func<Animator, string> controller;

        public string state { get; private set; }

        /// <summary>
        /// Seconds spent in the current state.
        /// </summary>
        public float stateTime { get; private set; }

        public void SetInteger(string parameter, int value)
        {
            integers[parameter] = value;
        }

        public int GetInteger(string parameter)
        {
            return integers.TryGetValue(parameter, out int value) ? value : 0;
        }

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }

        internal void Step(float seconds)
        {
            stateTime += seconds;
            string next = controller == null ? state : controller(this);
            if (next != state)
            {
                Play(next);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        public AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    /// <summary>
    /// Mass 1. A force is applied as over one 0.02 s physics step, as Unity's default force mode.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal bool resting;

        public void AddForce(Vector2 force)
        {
            velocity = velocity + force * 0.02f;
        }
    }

    public class Collider2D : Component
    {
    }

    public class Collision2D
    {
    }

    public class Camera : Component
    {
        /// <summary>
        /// The first active camera, or null.
        /// </summary>
        public static Camera main
        {
            get { return Engine.Live().Select(go => go.GetComponent<Camera>()).FirstOrDefault(camera => camera != null); }
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
