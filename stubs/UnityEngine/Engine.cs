// Stand-in for the Unity engine core (UnityEngine): objects, the hierarchy, components, MonoBehaviour
// messages, coroutines and the frame loop. Only what the game's scripts call; the player (stubs/Player.cs) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public string name { get; set; }

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj is not null)
				Scene.destroys.Add((obj, Scene.now + t));
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here, so any transform has offsets; in Unity a new
			// GameObject gets a plain Transform unless a UI component needs a RectTransform.
			transform = new RectTransform();
			Attach(transform);
			Scene.roots.Add(transform);
		}

		public Transform transform { get; }

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			if (component is ParticleSystem)
				AddComponent<ParticleSystemRenderer>();
			if (component is MonoBehaviour behaviour)
			{
				Scene.behaviours.Add(behaviour);
				if (activeInHierarchy)
					behaviour.Send("Awake");
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			// Only Awake is sent on activation; Unity also sends OnEnable here, and OnDisable when
			// an object goes inactive, which this stub never sends.
			if (activeInHierarchy)
				Awaken(transform);
		}

		public static GameObject Find(string name)
		{
			return Scene.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		private void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		private static void Awaken(Transform node)
		{
			foreach (MonoBehaviour behaviour in node.gameObject.components.OfType<MonoBehaviour>().ToArray())
				behaviour.Send("Awake");
			foreach (Transform child in node.children.ToArray())
				if (child.gameObject.activeSelf)
					Awaken(child);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;

		public bool isActiveAndEnabled
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		private readonly HashSet<string> sent = new HashSet<string>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			if (coroutine.Step())
				Scene.coroutines.Add(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			Scene.coroutines.Remove(routine);
		}

		public void StopAllCoroutines()
		{
			Scene.coroutines.RemoveAll(coroutine => coroutine.owner == this);
		}

		// Calls Awake or Start once, Update every time, found by name as the engine does, private ones too.
		internal void Send(string message)
		{
			if (message != "Update" && !sent.Add(message))
				return;
			MethodInfo method;
			if (!messages.TryGetValue((GetType(), message), out method))
			{
				for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
					method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[(GetType(), message)] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		private readonly IEnumerator routine;
		private int frame;
		private float resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Alive
		{
			get { return owner != null && owner.gameObject != null && Scene.coroutines.Contains(this); }
		}

		internal bool Ready
		{
			get
			{
				// A routine whose owner is disabled or inactive only waits here and goes on once
				// it is active again; in Unity disabling the behaviour leaves its coroutines
				// running, and deactivating the object stops them for good.
				if (frame == Scene.frame || !owner.isActiveAndEnabled)
					return false;
				switch (routine.Current)
				{
					case WaitForSeconds _:
						return Scene.now >= resumeAt;
					case WaitWhile wait:
						return !wait.predicate();
					case WWW www:
						return www.isDone;
					default:
						return true;
				}
			}
		}

		internal bool Downloading
		{
			get { return routine.Current is WWW www && !www.isDone; }
		}

		// Runs to the next yield; false once the routine has ended.
		internal bool Step()
		{
			frame = Scene.frame;
			try
			{
				if (!routine.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return false;
			}
			if (routine.Current is WaitForSeconds wait)
				resumeAt = Scene.now + wait.seconds;
			return true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitWhile
	{
		internal readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate)
		{
			this.predicate = predicate;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Quaternion localRotation { get; set; }

		public int childCount
		{
			get { return children.Count; }
		}

		// World position: translation only.
		internal Vector3 position
		{
			get { return parent is null ? localPosition : parent.position + localPosition; }
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			Siblings().Remove(this);
			parent = p;
			Siblings().Add(this);
			// Only the world position is kept; Unity's SetParent with worldPositionStays also
			// keeps world rotation and scale.
			if (worldPositionStays)
				localPosition = p is null ? world : world - p.position;
		}

		public void SetAsLastSibling()
		{
			Siblings().Remove(this);
			Siblings().Add(this);
		}

		internal List<Transform> Siblings()
		{
			return parent is null ? Scene.roots : parent.children;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMin { get; set; }

		public Vector2 offsetMax { get; set; }

		public Rect rect
		{
			// Built from the two offsets alone, its corner at offsetMin; Unity's rect depends on
			// the anchors and is measured from the pivot, so x and y differ there.
			get { return new Rect(offsetMin.x, offsetMin.y, offsetMax.x - offsetMin.x, offsetMax.y - offsetMin.y); }
		}
	}

	// The one scene and its frame loop.
	internal static class Scene
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
		internal static float now;
		internal static int frame;

		internal static bool Downloading
		{
			get { return coroutines.Any(c => c.Downloading); }
		}

		internal static void Reset()
		{
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroys.Clear();
			now = 0f;
			frame = 0;
		}

		// Every live object, parents before children, in sibling order.
		internal static IEnumerable<GameObject> Objects()
		{
			Stack<Transform> pending = new Stack<Transform>(Enumerable.Reverse(roots));
			while (pending.Count > 0)
			{
				Transform node = pending.Pop();
				yield return node.gameObject;
				for (int i = node.children.Count - 1; i >= 0; i--)
					pending.Push(node.children[i]);
			}
		}

		internal static void Frame(float deltaTime)
		{
			frame++;
			now += deltaTime;
			Time.deltaTime = deltaTime;
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.destroyed || !behaviour.isActiveAndEnabled)
					continue;
				behaviour.Send("Start");
				behaviour.Send("Update");
			}
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutine.Alive || (coroutine.Ready && !coroutine.Step()))
					coroutines.Remove(coroutine);
			}
			foreach ((Object target, float due) in destroys.ToArray())
			{
				if (due > now)
					continue;
				destroys.Remove((target, due));
				if (target is GameObject gameObject)
				{
					if (!gameObject.destroyed)
						gameObject.transform.Siblings().Remove(gameObject.transform);
					Kill(gameObject.transform);
				}
				else if (target is Component component)
				{
					component.destroyed = true;
					component.gameObject.components.Remove(component);
				}
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		private static void Kill(Transform node)
		{
			node.gameObject.destroyed = true;
			foreach (Component component in node.gameObject.components)
				component.destroyed = true;
			foreach (Transform child in node.children)
				Kill(child);
		}
	}
}
