// Stand-in for the Unity engine (UnityEngine), which no registry serves: a plain replacement with
// only the members that the game, the example host and the tests call, and Frames, the frame loop
// that Unity runs, here driven by the host. It draws nothing; Sprite and AudioClip are just names.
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
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>
        /// Destruction is immediate here, and only GameObjects are handled. Unity delays it to the
        /// end of the current frame and also destroys components passed to it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go && !go.destroyed)
                Frames.Remove(go);
        }

        /// <summary>
        /// Unity clones the object with its components and adds (Clone) to the name; here the copy
        /// is an empty GameObject with the same name.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return new GameObject(original.name);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Components of inactive objects, and disabled ones, are found here too; Unity's
            // FindObjectOfType skips inactive objects.
            return Frames.objects.SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Frames.invokes.Add(new Frames.Call { target = this, method = methodName, due = Frames.time + time, repeat = repeatRate });
        }

        public void CancelInvoke()
        {
            Frames.invokes.RemoveAll(call => call.target == this);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Frames.Resume(this, routine);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Frames.objects.Add(this);
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            activeSelf = value;
        }

        public void SendMessage(string methodName)
        {
            // A message that no component defines is silently dropped here, whereas Unity logs an
            // error for a missing receiver.
            foreach (Component component in components.ToArray())
                Frames.Send(component, methodName);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string childName)
        {
            // Only a direct child's name is matched; Unity's Find also takes a path such as a/b.
            return children.FirstOrDefault(child => child.name == childName);
        }

        public int GetSiblingIndex()
        {
            // A root object gives 0 here; Unity gives its place among the scene's root objects.
            return parent == null ? 0 : parent.children.IndexOf(this);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Animator : Behaviour
    {
        public string trigger { get; private set; }

        public void SetTrigger(string triggerName)
        {
            trigger = triggerName;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; }
    }

    /// <summary>There is no sound device: a clip played prints its name.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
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

    public static class Resources
    {
        /// <summary>Placeholder art: a blank object named after the path's last part.</summary>
        public static Object Load(string path)
        {
            // Never null here. Unity returns null when nothing is at the path, and this
            // placeholder also joins the scene's objects.
            return new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        }
    }

    /// <summary>Kept in memory; Save writes every value to playerprefs.txt in the working folder,
    /// which the first use reads back.</summary>
    public static class PlayerPrefs
    {
        const string File = "playerprefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (System.IO.File.Exists(File))
                        foreach (string line in System.IO.File.ReadAllLines(File))
                            values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
                }
                return values;
            }
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static int GetInt(string key)
        {
            return int.Parse(GetString(key, "0"), CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key)
        {
            return float.Parse(GetString(key, "0"), CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
        }

        public static void Save()
        {
            System.IO.File.WriteAllLines(File, Values.Select(pair => pair.Key + "\t" + pair.Value));
        }
    }

    /// <summary>
    /// The frame loop that Unity runs. Each Step moves the scene's clock on by the given seconds, then
    /// calls Awake on each component not yet awoken, Start on each not yet started, Update on the
    /// enabled components of active objects, the Invoke calls that are due, and the coroutines whose
    /// wait is over.
    /// </summary>
    public static class Frames
    {
        internal class Call
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wake;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Call> invokes = new List<Call>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
        internal static float time;

        public static IEnumerable<GameObject> roots
        {
            get { return objects.Where(go => go.transform.parent == null); }
        }

        public static void Step(float seconds)
        {
            time += seconds;
            // Awake and Start reach every component, even on inactive objects or when disabled.
            // Unity waits for an object to be active before Awake and needs the script enabled for
            // Start.
            foreach (Component component in objects.SelectMany(go => go.components).ToList())
                if (awoken.Add(component))
                    Send(component, "Awake");
            foreach (Component component in objects.SelectMany(go => go.components).ToList())
                if (started.Add(component))
                    Send(component, "Start");
            foreach (Behaviour behaviour in objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Behaviour>().ToList())
                if (behaviour.enabled && !behaviour.destroyed)
                    Send(behaviour, "Update");
            for (Call call; (call = invokes.Where(c => c.due <= time).OrderBy(c => c.due).FirstOrDefault()) != null;)
            {
                if (call.repeat > 0)
                    call.due += call.repeat;
                else
                    invokes.Remove(call);
                Send(call.target, call.method);
            }
            foreach (Routine routine in routines.Where(r => r.wake <= time).ToList())
            {
                routines.Remove(routine);
                Resume(routine.owner, routine.body);
            }
        }

        /// <summary>Destroys every object of the scene.</summary>
        public static void Clear()
        {
            foreach (GameObject go in roots.ToList())
                Object.Destroy(go);
            awoken.Clear();
            started.Clear();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
                routines.Add(new Routine { owner = owner, body = body, wake = time + ((body.Current as WaitForSeconds)?.seconds ?? 0) });
        }

        internal static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
                Remove(child.gameObject);
            go.transform.SetParent(null);
            objects.Remove(go);
            invokes.RemoveAll(call => ReferenceEquals(call.target.gameObject, go));
            routines.RemoveAll(routine => ReferenceEquals(routine.owner.gameObject, go));
            go.destroyed = true;
            foreach (Component component in go.components)
                component.destroyed = true;
        }

        /// <summary>Calls a message such as Awake, Update or OnMouseUp by name, whatever its access,
        /// as Unity does.</summary>
        internal static void Send(Component component, string methodName)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(component, null);
        }
    }
}
