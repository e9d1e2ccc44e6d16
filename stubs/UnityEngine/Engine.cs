// Stand-in for Unity's engine (UnityEngine): the player loop that Unity runs and a host drives here.
// LoadScene builds a scene in code, then wakes it; Frame runs one frame of a fixed 1/60 s: Start,
// Update, coroutines, 2D physics, mouse messages, LateUpdate, OnGUI, end-of-frame coroutines and
// the destroys that are due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
            public bool endOfFrame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static GameObject mouseOver, mousePressed;
        static int suspend;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Unloads the scene (every object is destroyed), builds the next one, then wakes it as Unity does
        // after loading: Awake and OnEnable of every active behaviour, Start before its first Update.
        public static void LoadScene(Action build)
        {
            // Unloaded objects are only marked destroyed, with no OnDisable or OnDestroy, where
            // Unity sends both; and none is kept across the load, as Unity keeps its
            // DontDestroyOnLoad objects.
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            contacts.Clear();
            mouseOver = mousePressed = null;
            Time.Reset();
            Input.Reset();
            // AudioListener.volume is set back to 1 here, where in Unity it is global and holds
            // across scene loads.
            AudioListener.volume = 1;
            Application.quitRequested = false;
            suspend++;
            try
            {
                build();
            }
            finally
            {
                suspend--;
            }
            foreach (GameObject go in objects.ToList().Where(o => o.transform.parent == null && o.activeInHierarchy))
            {
                Activate(go, true);
            }
        }

        // A prefab: an asset that is not in the scene, whose copies are.
        public static GameObject Prefab(string name, params Type[] types)
        {
            GameObject go = new GameObject(name, types);
            go.prefab = true;
            return go;
        }

        public static void Frame()
        {
            Time.Advance();
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                if (b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            Each("Update");
            RunRoutines(false);
            // No FixedUpdate is ever sent, and physics runs once a frame after Update and the
            // coroutines, where Unity steps physics at a fixed rate, with FixedUpdate, before
            // Update.
            Physics();
            Mouse();
            Each("LateUpdate");
            GUI.labels.Clear();
            Each("OnGUI");
            RunRoutines(true);
            foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
            objects.RemoveAll(o => o.destroyed);
            Input.EndFrame();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    Call(b, message);
                }
            }
        }

        // The scene's components of type T whose objects are active.
        internal static List<T> Active<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        internal static T Find<T>() where T : Object
        {
            foreach (GameObject go in objects.Where(o => o.activeInHierarchy && !o.destroyed))
            {
                Object found = go is T ? go : (Object)go.components.OfType<T>().FirstOrDefault();
                if (found != null)
                {
                    return (T)found;
                }
            }
            return null;
        }

        // Calls a message on a behaviour: the most derived method of that name, of any access, as Unity
        // finds it. An exception is logged and the frame goes on.
        internal static bool Call(MonoBehaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            string key = type.FullName + ":" + message + args.Length;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(Fields).FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                }
                methods[key] = m;
            }
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
            return true;
        }

        internal static bool Send(GameObject go, string message, params object[] args)
        {
            bool received = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                received |= Call(b, message, args);
            }
            return received;
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (suspend > 0)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.live && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                b.live = true;
                Call(b, "OnEnable");
            }
        }

        // An object entered (on) or left the active hierarchy, with its active children.
        internal static void Activate(GameObject go, bool on)
        {
            if (suspend > 0)
            {
                return;
            }
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (on && go.activeInHierarchy)
                {
                    Wake(b);
                }
                else if (!on && b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable");
                }
            }
            if (!on)
            {
                routines.RemoveAll(r => r.owner.gameObject == go);
            }
            foreach (Transform child in go.transform.children.ToList().Where(t => t.gameObject.activeSelf))
            {
                Activate(child.gameObject, on);
            }
        }

        internal static void Enabled(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || suspend > 0 || !mb.awoken || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled && !mb.live)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
            else if (!b.enabled && mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
        }

        // Runs a coroutine up to its first yield at once, as Unity does.
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Step(r))
            {
                routines.Add(r);
            }
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                return false;
            }
            // Any yielded value other than WaitForSeconds or WaitForEndOfFrame, the Coroutine
            // handle included, resumes on the next frame, where Unity waits for a yielded
            // coroutine to finish.
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.until = wait == null ? 0 : Time.time + wait.seconds;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.frame = Time.frameCount;
            return true;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.owner.destroyed)
                {
                    routines.Remove(r);
                }
                else if (routines.Contains(r) && r.endOfFrame == endOfFrame && (endOfFrame || r.frame < Time.frameCount && r.until <= Time.time))
                {
                    routines.Remove(r);
                    if (Step(r))
                    {
                        routines.Add(r);
                    }
                }
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null)
            {
                doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            // No OnDestroy is sent to a destroyed object or component, where Unity sends it.
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is MonoBehaviour && ((MonoBehaviour)c).live)
                {
                    Call((MonoBehaviour)c, "OnDisable");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            Activate(go, false);
            MarkDestroyed(go);
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ForEach(t => MarkDestroyed(t.gameObject));
        }

        internal static GameObject Root(Object original)
        {
            // Anything other than a GameObject or a Component fails the cast, where Unity's
            // Instantiate also copies other assets.
            return original as GameObject ?? ((Component)original).gameObject;
        }

        // Instantiate: a deep copy of the hierarchy, whose references into the copied hierarchy point at
        // the copies; it is active as its original, and wakes once it is whole.
        internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<object, object>();
            suspend++;
            GameObject copy;
            try
            {
                copy = CopyTree(Root(original), null, map);
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            finally
            {
                suspend--;
            }
            if (copy.activeInHierarchy)
            {
                Activate(copy, true);
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            // The copy keeps the source's name, where Unity names an instantiated root after its
            // original with "(Clone)" added.
            GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.active = source.active;
            go.transform.CopyFrom(source.transform);
            go.transform.SetParent(parent, false);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component made = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour)
                {
                    ((Behaviour)made).on = ((Behaviour)c).on;
                }
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        // What Unity serializes: public or [SerializeField] instance fields, not delegates. The engine's own
        // components keep all their state.
        static bool Serialized(FieldInfo f)
        {
            // Readonly fields pass this test too, where Unity's serializer skips them.
            return !f.IsStatic && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || (f.DeclaringType.Namespace ?? "").StartsWith("UnityEngine"));
        }

        static IEnumerable<FieldInfo> FieldsOf(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields).Where(Serialized))
                {
                    yield return f;
                }
            }
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            object mapped;
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is Object)
            {
                return map.TryGetValue(v, out mapped) ? mapped : v;
            }
            IList list = v as IList;
            if (list != null)
            {
                IList copy = v is Array ? Array.CreateInstance(v.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(v.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    if (v is Array)
                    {
                        copy[i] = CopyValue(list[i], map);
                    }
                    else
                    {
                        copy.Add(CopyValue(list[i], map));
                    }
                }
                return copy;
            }
            if (v.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, copy, map);
                return copy;
            }
            // Any other object, a Dictionary for one, is shared by original and copy, where Unity
            // does not serialize it and the copy keeps what its own field initializer made.
            return v;
        }

        // The serializer's defaults: a serialized string, list, array or [Serializable] class is never null.
        internal static void Defaults(object target)
        {
            foreach (FieldInfo f in FieldsOf(target.GetType()).Where(f => f.GetValue(target) == null))
            {
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(target, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)
                    || t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object made = Activator.CreateInstance(t);
                    Defaults(made);
                    f.SetValue(target, made);
                }
            }
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            // Triggers are tested on the colliders' axis-aligned bounds, so shapes that only share
            // a bounding box still get messages, unlike Unity, which tests the shapes themselves.
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }

        // Bodies move (gravity and forces on the non-kinematic ones), then every overlapping pair of
        // colliders where one is a trigger and one has a Rigidbody2D gets its trigger messages.
        static void Physics()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D rb in Active<Rigidbody2D>())
            {
                if (!rb.isKinematic)
                {
                    rb.velocity += Physics2D.gravity * (rb.gravityScale * dt) + rb.force * (Time.fixedDeltaTime / rb.mass);
                }
                rb.force = Vector2.zero;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
            var cols = Active<Collider2D>().Where(c => c.enabled).ToList();
            var bounds = cols.Select(c => c.bounds).ToList();
            var bodies = cols.Select(c => c.attachedRigidbody != null).ToList();
            var now = new List<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    // Pairs with no trigger are skipped: solid colliders neither stop bodies nor
                    // get OnCollision messages here, where Unity resolves such contacts and sends
                    // those messages.
                    if ((cols[i].isTrigger || cols[j].isTrigger) && (bodies[i] || bodies[j]) && cols[i].gameObject != cols[j].gameObject && Overlap(bounds[i], bounds[j]))
                    {
                        now.Add(Tuple.Create(cols[i], cols[j]));
                    }
                }
            }
            foreach (var pair in now)
            {
                Touch(pair, contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach (var pair in contacts.Except(now).ToList())
            {
                Touch(pair, "OnTriggerExit2D");
            }
            contacts = new HashSet<Tuple<Collider2D, Collider2D>>(now);
        }

        static void Touch(Tuple<Collider2D, Collider2D> pair, string message)
        {
            Touch(pair.Item1, pair.Item2, message);
            Touch(pair.Item2, pair.Item1, message);
        }

        // The message goes to the collider's object and, as in Unity, to its Rigidbody2D's object if that is
        // another one (a body whose colliders are on its children).
        static void Touch(Collider2D own, Collider2D other, string message)
        {
            Rigidbody2D body = own.attachedRigidbody;
            if (own.isActiveAndEnabled && other.isActiveAndEnabled)
            {
                Send(own.gameObject, message, other);
            }
            if (body != null && body.gameObject != own.gameObject && own.isActiveAndEnabled && other.isActiveAndEnabled)
            {
                Send(body.gameObject, message, other);
            }
        }

        // Mouse messages go to the collider under the mouse, whose position is taken as a world point.
        static void Mouse()
        {
            // Input.mousePosition is used directly as the world point, where Unity takes screen
            // pixels and casts a ray through the camera; of several colliders under it, the last
            // in scene order wins.
            Vector3 p = Input.mousePosition;
            Collider2D hit = Active<Collider2D>().LastOrDefault(c => c.enabled && Overlap(c.bounds, new Bounds(p, new Vector3(1e-4f, 1e-4f))));
            GameObject over = hit == null ? null : hit.gameObject;
            if (over != mouseOver)
            {
                if (mouseOver != null)
                {
                    Send(mouseOver, "OnMouseExit");
                }
                if (over != null)
                {
                    Send(over, "OnMouseEnter");
                }
                mouseOver = over;
            }
            if (over != null)
            {
                Send(over, "OnMouseOver");
                if (Input.GetMouseButtonDown(0))
                {
                    Send(over, "OnMouseDown");
                    mousePressed = over;
                }
            }
            // Neither OnMouseUp nor OnMouseDrag is ever sent, where Unity sends OnMouseUp to the
            // pressed object wherever the button is let go.
            if (Input.GetMouseButtonUp(0))
            {
                if (over != null && over == mousePressed)
                {
                    Send(over, "OnMouseUpAsButton");
                }
                mousePressed = null;
            }
        }
    }
}
