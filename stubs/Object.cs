// Stand-in for the Unity engine's object model: GameObject, its components and the calls the
// scripts in src/ make on them. No engine is rebuilt; Player runs them on a simulated clock.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Clones original's GameObject with a copy of each component; the clone joins the scene at
		// the next step. Returns the clone's counterpart of original.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.components.Clear();
			foreach (Component component in source.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour) behaviour.started = false;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (original is GameObject) return copy as T;
			return copy.components[source.components.IndexOf(original as Component)] as T;
		}

		public static void Destroy(Object obj)
		{
			if (obj is GameObject gameObject) gameObject.destroyed = true;
			else if (obj is Component component) component.gameObject.components.Remove(component);
			Physics.colliders = null;
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Player.scene.Where(g => g.live).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene, destroyed;
		internal bool live => inScene && !destroyed;
		public string tag = "Untagged";

		// A prefab stays out of the scene; anything else joins it at the next step.
		public GameObject(string name, bool prefab = false)
		{
			this.name = name;
			AddComponent<Transform>();
			if (!prefab) Player.joining.Add(this);
		}

		public Transform transform => (Transform)components[0];

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => Player.scene.Find(g => g.live && g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public class Collider : Component { }

	public class Rigidbody : Component { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class Camera : Component
	{
		public float orthographicSize;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 forward => rotation * new Vector3(0, 0, 1);

		// Turns forward toward point with world up kept up; no turn when point is the position.
		public void LookAt(Vector3 point)
		{
			Vector3 direction = point - position;
			if (direction.magnitude > 0) rotation = Quaternion.LookRotation(direction);
		}

		public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
	}
}
