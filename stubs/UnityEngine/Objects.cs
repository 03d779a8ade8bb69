// Stand-in for the Unity engine (UnityEngine), not the engine itself: objects, components and 2D
// transforms (a position, a rotation about z and a scale each).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>Fills an asset from its file under Resources/.</summary>
		internal virtual void Read(byte[] data)
		{
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; private set; }

		/// <summary>Adds the component; a MonoBehaviour wakes at once.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour)
			{
				Engine.Send(component, "Awake");
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>(components.OfType<T>());
			foreach (var child in transform.children)
			{
				found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Runs the routine to its first wait; the frames resume it once the wait is over.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(routine);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		/// <summary>Rotation about z, in degrees.</summary>
		public float localAngle;

		public Transform parent { get; private set; }

		/// <summary>Moves the transform under another, keeping where it stands in the world.</summary>
		public void SetParent(Transform newParent)
		{
			var world = position;
			if (parent != null)
			{
				parent.children.Remove(this);
			}
			parent = newParent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
			position = world;
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		float angle { get { return parent == null ? localAngle : parent.angle + localAngle; } }

		/// <summary>The transform's x-axis in the world; setting it turns the transform.</summary>
		public Vector3 right
		{
			get { return Turn(new Vector3(1f, 0f, 0f), angle); }
			set { localAngle += (float)(Math.Atan2(value.y, value.x) * 180.0 / Math.PI) - angle; }
		}

		public bool IsChildOf(Transform ancestor)
		{
			return this == ancestor || (parent != null && parent.IsChildOf(ancestor));
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			var local = localPosition + Turn(new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z), localAngle);
			return parent == null ? local : parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var local = Turn((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition, -localAngle);
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
		}

		static Vector3 Turn(Vector3 v, float degrees)
		{
			var radians = degrees * Math.PI / 180.0;
			var cos = (float)Math.Cos(radians);
			var sin = (float)Math.Sin(radians);
			return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
		}
	}

	/// <summary>
	/// The host's part, which Unity does for a scene: it runs the frames and clears the scene.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<IEnumerator, float>> waiting = new List<KeyValuePair<IEnumerator, float>>();

		/// <summary>
		/// One frame: Start for new behaviours, a physics step, Update, then the coroutines whose wait
		/// has passed.
		/// </summary>
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds;
			Time.time += seconds;
			var behaviours = Components<MonoBehaviour>();
			foreach (var behaviour in behaviours.Where(x => x.enabled && !x.started))
			{
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			Physics2D.Step(seconds);
			foreach (var behaviour in behaviours.Where(x => x.enabled))
			{
				Send(behaviour, "Update");
			}
			foreach (var routine in waiting.ToArray())
			{
				if (routine.Value <= Time.time + 1e-4f)
				{
					waiting.Remove(routine);
					Resume(routine.Key);
				}
			}
		}

		/// <summary>Empties the scene, the pads and the clock.</summary>
		public static void Clear()
		{
			objects.Clear();
			waiting.Clear();
			Physics2D.contacts.Clear();
			Input.Clear();
			Time.time = 0f;
		}

		internal static List<T> Components<T>()
		{
			return objects.SelectMany(x => x.components.OfType<T>()).ToList();
		}

		internal static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				var wait = routine.Current as WaitForSeconds;
				waiting.Add(new KeyValuePair<IEnumerator, float>(routine, Time.time + (wait == null ? 0f : wait.seconds)));
			}
		}

		/// <summary>Calls the most derived method of that name that the behaviour has, if any.</summary>
		internal static void Send(object target, string method, params object[] args)
		{
			for (var type = target.GetType(); type != null; type = type.BaseType)
			{
				var found = type.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (found != null && found.GetParameters().Length == args.Length)
				{
					found.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
					return;
				}
			}
		}
	}
}
