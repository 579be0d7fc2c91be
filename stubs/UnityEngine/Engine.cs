// Stand-in for the Unity engine (not Unity): the player loop that a host drives. Levels are built
// by the host's builders; presses, touches and frames come from the host. Time, Application and
// Input read what this loop holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int steppedIn;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool loading;
        private static GameObject pressed;

        internal static int frame;
        internal static int pendingLevel = -1;
        internal static bool mouseDown;
        internal static Touch[] touches = new Touch[0];

        /// <summary>
        /// Every object of the current level, in the order they were made.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects
        {
            get { return objects; }
        }

        public static void RegisterLevel(int level, Action build)
        {
            levels[level] = build;
        }

        /// <summary>
        /// Destroys every object of the current level, builds the level and wakes what is active.
        /// </summary>
        public static void LoadLevel(int level)
        {
            GameObject[] roots = objects.Where(go => go.transform.parent == null).ToArray();
            foreach (GameObject go in roots)
            {
                go.Remove();
            }
            routines.Clear();
            pendingLevel = -1;
            loading = true;
            levels[level]();
            loading = false;
            foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToArray())
            {
                Wake(go);
            }
        }

        /// <summary>
        /// The first object active in the hierarchy with this name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// Runs one frame with the mouse button down; target, when given, gets OnMouseDown.
        /// </summary>
        public static void Press(GameObject target)
        {
            mouseDown = true;
            pressed = target;
            Frame();
        }

        /// <summary>
        /// Runs one frame with one finger on the screen.
        /// </summary>
        public static void Finger(TouchPhase phase, Vector2 position)
        {
            touches = new[] { new Touch { phase = phase, position = position } };
            Frame();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>
        /// Start, input, physics, Update, coroutines, animators; a level load asked for during
        /// the frame takes effect at its end.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Behave(null);
            if (pressed != null && pressed.activeInHierarchy)
            {
                SendAll(pressed, "OnMouseDown");
            }
            Physics();
            Behave("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.steppedIn < frame && Time.time >= routine.resumeAt)
                {
                    Step(routine);
                }
            }
            foreach (Animator animator in Live().Select(go => go.GetComponent<Animator>()).Where(a => a != null))
            {
                animator.Step(FrameTime);
            }
            mouseDown = false;
            pressed = null;
            touches = new Touch[0];
            if (pendingLevel >= 0)
            {
                LoadLevel(pendingLevel);
            }
        }

        /// <summary>
        /// Start, for each script active in the hierarchy that has not had it, then message.
        /// </summary>
        private static void Behave(string message)
        {
            foreach (MonoBehaviour behaviour in Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
                if (message != null)
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static GameObject[] Live()
        {
            return objects.Where(go => go.activeInHierarchy).ToArray();
        }

        internal static void Add(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Remove(GameObject go)
        {
            objects.Remove(go);
        }

        /// <summary>
        /// Sends Awake and OnEnable, once, to each script of go and its children that is active in
        /// the hierarchy; nothing while a level is being built.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            if (loading || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.awake)
                {
                    behaviour.awake = true;
                    Send(behaviour, "Awake");
                    Send(behaviour, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(behaviour, message, args);
            }
        }

        /// <summary>
        /// Calls the script's method of that name, private or public, if it has one. An exception
        /// is printed and the frame goes on.
        /// </summary>
        private static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        private static void Report(Exception e)
        {
            Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// Runs a coroutine to its next yield: null resumes it next frame, WaitForSeconds once that
        /// much time has passed.
        /// </summary>
        private static void Step(Routine routine)
        {
            routine.steppedIn = frame;
            try
            {
                if (!routine.body.MoveNext())
                {
                    routines.Remove(routine);
                }
                else
                {
                    WaitForSeconds wait = routine.body.Current as WaitForSeconds;
                    routine.resumeAt = wait == null ? 0f : Time.time + wait.seconds;
                }
            }
            catch (Exception e)
            {
                routines.Remove(routine);
                Report(e);
            }
        }

        /// <summary>
        /// Bodies fall under gravity; an active object with a Collider2D is a floor at its y. A body
        /// that reaches a floor stops there, and its scripts get OnCollisionEnter2D once.
        /// </summary>
        private static void Physics()
        {
            GameObject[] live = Live();
            foreach (GameObject go in live)
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body == null || body.resting)
                {
                    continue;
                }
                body.velocity.y -= 9.81f * FrameTime;
                Vector3 from = go.transform.position;
                Vector3 to = new Vector3(from.x + body.velocity.x * FrameTime, from.y + body.velocity.y * FrameTime, from.z);
                GameObject floor = live.FirstOrDefault(f => f.GetComponent<Collider2D>() != null
                    && from.y >= f.transform.position.y && to.y <= f.transform.position.y);
                if (floor != null)
                {
                    to.y = floor.transform.position.y;
                    body.velocity = new Vector2(0f, 0f);
                    body.resting = true;
                }
                go.transform.position = to;
                if (floor != null)
                {
                    SendAll(go, "OnCollisionEnter2D", new Collision2D());
                }
            }
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return Engine.frame * Engine.FrameTime; }
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        /// <summary>
        /// Set by the host; a desktop player unless it says otherwise.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>
        /// Takes effect at the end of the frame; calls repeated in one frame load it once.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.pendingLevel = index;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Touch[] touches
        {
            get { return Engine.touches; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Engine.mouseDown;
        }

        public static Touch GetTouch(int index)
        {
            return Engine.touches[index];
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
