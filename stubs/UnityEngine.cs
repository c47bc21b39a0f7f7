// Stand-in for the Unity engine (UnityEngine), which can't run here: only the members the game's
// scripts call, each doing plainly what Unity does. Engine, at the bottom, is the host's side: it
// registers and loads the scenes, presses keys and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            // Only this bool conversion treats a destroyed object as missing; unlike Unity, == and
            // != are not overloaded, so a destroyed object still compares unequal to null.
            return obj != null && !obj.destroyed;
        }

        // Copies the object and its components, with no parent, at the given pose.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Unlike Unity's Instantiate, children are not copied and each component is a shallow
            // copy, so its fields still point at the original's objects, not the clone's.
            foreach (Component component in original.components.Skip(1))
            {
                copy.Attach(component.Copy());
            }
            return copy;
        }

        // Removes the object, and its children, from the scene; it leaves its parent.
        public static void Destroy(Object obj)
        {
            // Unlike Unity, the removal is immediate rather than at the end of the frame, no
            // OnDestroy is called, and passing a component instead of a GameObject throws
            // InvalidCastException.
            GameObject gameObject = (GameObject)obj;
            gameObject.transform.parent = null;
            foreach (GameObject each in Engine.objects.Where(o => o.transform.IsBelow(gameObject.transform)).ToList())
            {
                each.destroyed = true;
                Engine.objects.Remove(each);
            }
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        public readonly Transform transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        // A component made while the scene is built gets Awake once the whole scene is there;
        // one made at run time gets it at once.
        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            // Awake runs here even on an inactive object, whereas Unity waits until the object is
            // first active.
            if (!Engine.building && component is MonoBehaviour behaviour)
            {
                behaviour.Call("Awake");
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            Component copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour behaviour)
            {
                behaviour.started = false;
            }
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?
                .Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, next = Engine.clock + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName);
        }

        // Runs the routine up to its first yield now, and the rest from the frames that follow.
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // A new parent keeps the world pose, as Unity's parent setter does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        internal bool IsBelow(Transform other)
        {
            return this == other || (parentTransform != null && parentTransform.IsBelow(other));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime => Engine.FrameTime * timeScale;

        public static float time => (float)Engine.clock;
    }

    public enum KeyCode
    {
        Escape,
        R
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void NextFrame()
        {
            down = new HashSet<KeyCode>(pressed);
            pressed.Clear();
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        // As in Unity, the scene is replaced at the end of the frame.
        public static void LoadLevel(int index)
        {
            Engine.levelToLoad = index;
        }

        public static void OpenURL(string url)
        {
            // Prints the address instead of opening it, as Unity would.
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            Engine.quitRequested = true;
        }
    }

    // Kept in a file beside the build, so a later start sees what an earlier one saved.
    public static class PlayerPrefs
    {
        private static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, object> values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    foreach (string[] entry in (File.Exists(file) ? File.ReadAllLines(file) : new string[0]).Select(l => l.Split('\t')))
                    {
                        values[entry[0]] = entry[1] == "int" ? (object)int.Parse(entry[2], CultureInfo.InvariantCulture) : float.Parse(entry[2], CultureInfo.InvariantCulture);
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) && value is float number ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Every Set rewrites the file at once, whereas Unity writes PlayerPrefs to disk only
            // on Save or on quit.
            Save();
        }

        private static void Save()
        {
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values, unlike Unity's, which report the real screen or window size.
        /// </summary>
        public static int width => 1920;

        public static int height => 1080;
    }

    public static class QualitySettings
    {
        private static int level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            // Only stores the index; applyExpensiveChanges is ignored and nothing about rendering
            // changes.
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, whereas Unity's turns false once a clip that does
            // not loop has finished.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Rigidbody : Component
    {
    }

    public class Sprite : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public static class Resources
    {
        // The project's resources are animator controllers, copied into Resources/ beside the build.
        public static Object Load(string path)
        {
            bool found = File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".controller"));
            return found ? new RuntimeAnimatorController { name = path } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public static class Physics
    {
        // There are no colliders in the stand-in, so nothing is ever hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    // The sign-in stand-in behind Unity's Social API: it signs in at once and prints what it is given.
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        private static readonly SortedDictionary<string, double> achievements = new SortedDictionary<string, double>();
        private static readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            Console.WriteLine("Social: achievement " + achievementID + " " + progress + "%");
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            Console.WriteLine("Social: score " + board + " " + score);
            callback(true);
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Social: achievements: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%")));
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Social: leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
        }
    }

    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("Social: signed in");
            callback(true);
        }
    }

    // The host's side of the engine: what the Unity player does around the scripts.
    public static class Engine
    {
        public const float FrameTime = 1f / 30;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static double clock;
        internal static bool building;
        internal static int? levelToLoad;
        public static bool quitRequested;

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
        }

        public static IEnumerable<GameObject> Objects => objects;

        public static void Register(int level, Action build)
        {
            scenes[level] = build;
        }

        // Replaces the scene at once: the old objects go, the new scene is built, then every
        // component gets Awake.
        public static void Load(int level)
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            timers.Clear();
            routines.Clear();
            levelToLoad = null;
            building = true;
            scenes[level]();
            building = false;
            Application.loadedLevel = level;
            // As at run time, Awake also reaches scripts on inactive objects, which Unity skips
            // until they are activated.
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                behaviour.Call("Awake");
            }
        }

        // The key reads as down during the next frame.
        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        public static void Frame()
        {
            clock += Time.deltaTime;
            Input.NextFrame();
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && Live(b)))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (string phase in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && Live(b)))
                {
                    behaviour.Call(phase);
                }
            }
            foreach (Timer timer in timers.ToList().Where(t => clock + 1e-4 >= t.next && timers.Contains(t) && !t.owner.gameObject.destroyed))
            {
                timer.next += timer.rate;
                timer.owner.Call(timer.method);
            }
            foreach (var waiting in routines.Where(r => clock + 1e-4 >= r.wake).ToList())
            {
                routines.Remove(waiting);
                // Only destruction ends a routine here; Unity also stops a behaviour's coroutines
                // when its GameObject is deactivated.
                if (!waiting.owner.gameObject.destroyed)
                {
                    Resume(waiting.owner, waiting.routine);
                }
            }
            if (levelToLoad != null)
            {
                Load(levelToLoad.Value);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, clock + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime)));
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static bool Live(MonoBehaviour behaviour)
        {
            return !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy && behaviour.enabled;
        }
    }
}
