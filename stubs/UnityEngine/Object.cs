// Stand-in for the Unity engine, not Unity: objects, game objects, components and transforms,
// written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		private string _name = "";
		internal bool destroyed;

		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		internal virtual bool IsDestroyed {
			get { return destroyed; }
		}

		private static bool IsNull(Object o) {
			return (object)o == null || o.IsDestroyed;
		}

		/// <summary>
		/// As in Unity, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Copies the game object with its children and components; fields that pointed into the
		/// original point at the copy's counterparts.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			var map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			source.Clone(null, map);
			foreach (Object copy in map.Values)
				if (copy is Component && !(copy is Transform))
					for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
						foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
							Object target;
							if (field.GetValue(copy) is Object value && map.TryGetValue(value, out target))
								field.SetValue(copy, target);
						}
			return (T)map[original];
		}

		public static void Destroy(Object obj) {
			// Destruction is immediate here, so the object equals null at once; Unity destroys it
			// only after the current update loop.
			if (obj is GameObject)
				((GameObject)obj).MarkDestroyed();
			else
				obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
			gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type) {
			return Engine.Live().SelectMany(g => g.components).Where(c => !c.IsDestroyed && type.IsInstanceOfType(c)).ToArray<Object>();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public T AddComponent<T>() where T : Component {
			var component = (T)Activator.CreateInstance(typeof(T), true);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			foreach (Component component in components)
				if (!component.IsDestroyed && component is T found)
					return found;
			return default(T);
		}

		public static GameObject Find(string name) {
			return Engine.Live().FirstOrDefault(g => g.name == name);
		}

		internal void MarkDestroyed() {
			destroyed = true;
			foreach (Transform child in transform.children)
				child.gameObject.MarkDestroyed();
		}

		internal GameObject Clone(Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(parent == null ? name + "(Clone)" : name);
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.local = transform.local;
			foreach (Component component in components.Skip(1).Where(c => !c.IsDestroyed)) {
				var clone = (Component)component.Copy();
				clone.gameObject = copy;
				if (clone is MonoBehaviour)
					((MonoBehaviour)clone).started = false;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone(copy.transform, map);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal override bool IsDestroyed {
			get { return destroyed || gameObject.IsDestroyed; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal object Copy() {
			return MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	/// <summary>
	/// Position only: a child keeps its offset from its parent, and reparenting keeps the world
	/// position.
	/// </summary>
	public class Transform : Component {
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 local;

		public Vector3 position {
			get { return (object)_parent == null ? local : _parent.position + local; }
			set { local = (object)_parent == null ? value : value - _parent.position; }
		}

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 world = position;
				if ((object)_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if ((object)value != null)
					value.children.Add(this);
				position = world;
			}
		}

		public Transform root {
			get { return (object)_parent == null ? this : _parent.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform Find(string name) {
			// Only direct children by exact name; unlike Unity, a path with slashes is not
			// followed.
			return children.FirstOrDefault(c => c.name == name);
		}
	}
}
