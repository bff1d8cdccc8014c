// Stand-in for the Unity engine (UnityEngine): objects, components, the transform hierarchy, scenes and
// the frame runner that the player (player/) drives. It is not the engine; it only lets the scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		public virtual string name { get; set; }
		public int GetInstanceID() => id;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
		public override int GetHashCode() => id;

		/// <summary>
		/// Destroys at once and calls OnDestroy only on scripts that have had Awake, never
		/// OnDisable; Unity waits until after the current Update loop and calls OnDisable before
		/// OnDestroy.
		/// </summary>
		public static void Destroy(Object o) => Engine.Destroy(o);
		/// <summary>
		/// The delay t is ignored and the object goes at once, unlike Unity, which destroys it
		/// after t seconds.
		/// </summary>
		public static void Destroy(Object o, float t) => Engine.Destroy(o);
		public static void DestroyImmediate(Object o) => Engine.Destroy(o);
		public static void DontDestroyOnLoad(Object o) { if (o is GameObject g) g.keep = true; else if (o is Component c) c.gameObject.keep = true; }
		public static Object Instantiate(Object o) => Engine.Clone(o, null, null);
		public static Object Instantiate(Object o, Vector3 position, Quaternion rotation) => Engine.Clone(o, position, rotation);

		internal Object Copy() { Object c = (Object)MemberwiseClone(); c.id = ++nextId; return c; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool active = true, keep, inScene;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			tr = new Transform { go = this };
			components.Add(tr);
			Engine.Register(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (tr.par == null || tr.par.gameObject.activeInHierarchy);
		/// <summary>
		/// No OnEnable or OnDisable is ever called in this stub, unlike Unity; activating only
		/// wakes scripts that have not yet had Awake.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			if (value) Engine.AwakeTree(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.AwakeTree(this);
			return c;
		}

		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();

		public void SendMessage(string method, object arg = null)
		{
			if (Engine.Send(this, method, arg) == 0) Debug.LogError("SendMessage " + method + " has no receiver on " + name);
		}

		/// <summary>
		/// Only the whole name is matched; Unity also treats a name containing '/' as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.tr;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Rigidbody2D rigidbody2D => go.rigidbody2D;
		public Renderer renderer => go.renderer;
		public Animation animation => go.animation;
		public void SendMessage(string method, object arg = null) => go.SendMessage(method, arg);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so setting it calls no OnEnable or OnDisable, unlike Unity's
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		/// <summary>
		/// Only a WaitForSeconds yield waits here; any other yielded value, a nested coroutine
		/// included, resumes on the next frame, whereas Unity waits for a yielded coroutine to
		/// finish.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float until;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Vector3 position
		{
			get => par == null ? lp : par.TransformPoint(lp);
			set => lp = par == null ? value : par.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => par == null ? lr : par.rotation * lr;
			set => lr = (par == null ? value : Quaternion.Inverse(par.rotation) * value).Normalized();
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = lp + lr * Vector3.Scale(localScale, p);
			return par == null ? q : par.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(lr) * ((par == null ? p : par.InverseTransformPoint(p)) - lp);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform parent { get => par; set => SetParent(value); }
		public void SetParent(Transform p)
		{
			// Keeps world position and rotation but not world scale; Unity also changes localScale
			// so that the world scale stays.
			Vector3 wp = position;
			Quaternion wr = rotation;
			par?.kids.Remove(this);
			par = p;
			p?.kids.Add(this);
			position = wp;
			rotation = wr;
		}

		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
				if ((t = t?.kids.FirstOrDefault(k => k.name == part)) == null) return null;
			return t;
		}
		public Transform FindChild(string path) => Find(path);
		public void Translate(Vector3 v) => position += rotation * v;
		public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

	/// <summary>The host's side of the stand-in: scenes, frames, destruction and cloning.</summary>
	public static class Engine
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<string> Errors = new List<string>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static string pending;
		static bool building = true;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static IReadOnlyList<GameObject> Objects => objects;

		internal static void Register(GameObject g)
		{
			g.inScene = true;
			objects.Add(g);
		}

		/// <summary>Takes an object out of the scene so it serves as an asset (a prefab).</summary>
		public static void MakeAsset(GameObject g)
		{
			g.inScene = false;
			g.keep = true;
			objects.Remove(g);
			foreach (Transform k in g.tr.kids) MakeAsset(k.go);
		}

		/// <summary>Loads a scene now: the old objects go, the new ones are built, then woken.</summary>
		public static void Load(string name)
		{
			pending = null;
			if (!Scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Level '" + name + "' is not in the build");
				return;
			}
			foreach (GameObject g in objects.Where(o => o.tr.par == null && !o.keep).ToList()) Destroy(g);
			Application.loadedLevelName = name;
			building = true;
			build();
			building = false;
			foreach (GameObject g in objects.Where(o => o.tr.par == null).ToList()) AwakeTree(g);
		}

		internal static void AwakeTree(GameObject g)
		{
			if (building || !g.inScene || !g.activeInHierarchy) return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (!b.awoken && g.activeInHierarchy)
				{
					b.awoken = true;
					Call(b, "Awake", null);
				}
			foreach (Transform k in g.tr.kids.ToList()) AwakeTree(k.go);
		}

		static IEnumerable<MonoBehaviour> Live() => objects.ToList().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => b.enabled && !b.destroyed && b.go.activeInHierarchy);

		static void CallAll(string method)
		{
			foreach (MonoBehaviour b in Live()) if (b.started) Call(b, method, null);
		}

		/// <summary>One frame: Start, one fixed step, Update, LateUpdate, OnGUI, coroutines, then a pending level load.</summary>
		public static void Frame()
		{
			foreach (MonoBehaviour b in Live()) if (!b.started)
			{
				b.started = true;
				Call(b, "Start", null);
			}
			// Exactly one fixed step runs per frame and deltaTime equals that step, unlike Unity,
			// where frame time is measured and FixedUpdate may run zero or several times in a
			// frame.
			float dt = Time.fixedDeltaTime * Time.timeScale;
			Time.deltaTime = dt;
			if (dt > 0) CallAll("FixedUpdate");
			Time.time += dt;
			CallAll("Update");
			CallAll("LateUpdate");
			GUI.Begin();
			CallAll("OnGUI");
			GUI.End();
			// Coroutines resume after OnGUI here; Unity resumes them after Update and before
			// LateUpdate.
			foreach (Coroutine c in routines.ToList())
			{
				if (!c.owner || !c.owner.go.activeInHierarchy) routines.Remove(c);
				else if (Time.time >= c.until - 1e-4f) Step(c);
			}
			if (pending != null) Load(pending);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) { routines.Remove(c); return; }
			c.until = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
		}

		/// <summary>Calls a message method on each script of the object; returns how many had it.</summary>
		public static int Send(GameObject g, string method, object arg)
		{
			int n = 0;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) if (Call(b, method, arg)) n++;
			return n;
		}

		static bool Call(MonoBehaviour b, string name, object arg)
		{
			Type type = b.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			try { m.Invoke(b, ps.Length == 0 ? null : new[] { arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType) }); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		static void Report(Exception e)
		{
			Errors.Add(e.ToString());
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void Destroy(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				foreach (Transform k in g.tr.kids.ToList()) Destroy(k.go);
				g.tr.par?.kids.Remove(g.tr);
				foreach (Component c in g.components.ToList()) Destroy(c);
				objects.Remove(g);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy", null);
				c.go.components.Remove(c);
			}
			o.destroyed = true;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original is Component oc ? oc.go : original as GameObject;
			if (root == null) return original.Copy();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			void Collect(GameObject g)
			{
				map[g] = g.Copy();
				foreach (Component c in g.components) map[c] = c.Copy();
				foreach (Transform k in g.tr.kids) Collect(k.go);
			}
			Collect(root);
			foreach (object clone in map.Values.ToList()) Remap(clone, map);
			GameObject copy = (GameObject)map[root];
			copy.name = root.name + "(Clone)";
			copy.tr.par = null;
			if (position != null)
			{
				copy.tr.lp = position.Value;
				copy.tr.lr = rotation.Value.Normalized();
			}
			foreach (object clone in map.Values)
			{
				if (clone is GameObject g) { g.keep = false; Register(g); }
				if (clone is MonoBehaviour b) b.awoken = b.started = false;
			}
			AwakeTree(copy);
			return (Object)map[original];
		}

		static void Remap(object clone, Dictionary<object, object> map)
		{
			for (Type t = clone.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(clone);
					if (v == null || v is string) continue;
					if (map.TryGetValue(v, out object m)) f.SetValue(clone, m);
					else if (v is Array a)
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is object e && map.TryGetValue(e, out object me)) copy.SetValue(me, i);
						f.SetValue(clone, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType)
					{
						IList copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) copy.Add(e != null && map.TryGetValue(e, out object me) ? me : e);
						f.SetValue(clone, copy);
					}
				}
		}
	}
}
