// Stand-in for the Unity engine's player loop and the static services the scripts in src/ call:
// a simulated clock in fixed steps of 0.02 s, coroutines on WaitForSeconds, Random, Physics, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public const double Step = 0.02;
		internal static List<GameObject> scene = new List<GameObject>(), joining = new List<GameObject>();
		static List<(IEnumerator routine, MonoBehaviour owner, long until)> coroutines = new List<(IEnumerator, MonoBehaviour, long)>();
		internal static long steps;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Empties the scene and sets the clock back to 0.
		public static void Clear()
		{
			scene.Clear();
			joining.Clear();
			coroutines.Clear();
			steps = 0;
		}

		public static void Run(double seconds)
		{
			for (long n = (long)Math.Round(seconds / Step); n > 0; n--) RunStep();
		}

		static void RunStep()
		{
			foreach (GameObject gameObject in joining) gameObject.inScene = true;
			scene.AddRange(joining);
			joining.Clear();
			Physics.colliders = null;
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				if (Call(behaviour, "Start") is IEnumerator routine) Resume(routine, behaviour);
			}
			// FixedUpdate and Update run once each per 0.02 s step in this stub, unlike Unity,
			// where Update runs once per rendered frame at its own rate.
			foreach (MonoBehaviour behaviour in behaviours) Call(behaviour, "FixedUpdate");
			foreach (MonoBehaviour behaviour in behaviours) Call(behaviour, "Update");
			var due = coroutines.Where(c => c.until <= steps).ToList();
			coroutines.RemoveAll(c => c.until <= steps);
			foreach (var (routine, owner, _) in due) Resume(routine, owner);
			scene.RemoveAll(g => g.destroyed);
			steps++;
		}

		// Runs the named method, private or public, while its GameObject is live.
		static object Call(MonoBehaviour behaviour, string method)
		{
			if (!behaviour.gameObject.live) return null;
			var key = (behaviour.GetType(), method);
			if (!methods.TryGetValue(key, out MethodInfo found))
				methods[key] = found = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return found?.Invoke(behaviour, null);
		}

		static void Resume(IEnumerator routine, MonoBehaviour owner)
		{
			if (!owner.gameObject.live || !routine.MoveNext()) return;
			double seconds = routine.Current is WaitForSeconds wait ? wait.seconds : 0;
			coroutines.Add((routine, owner, steps + Math.Max(1, (long)Math.Ceiling(seconds / Step - 1e-6))));
		}
	}

	public static class Time
	{
		public static float time => (float)(Player.steps * Player.Step);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static float value => (float)random.NextDouble();
	}

	public static class Physics
	{
		internal static Collider[] colliders;

		// The colliders of live scene objects whose position lies within radius of center.
		public static Collider[] OverlapSphere(Vector3 center, float radius)
		{
			colliders ??= Object.FindObjectsOfType<Collider>();
			// Only each collider's transform position is tested against the radius here, unlike
			// Unity, which tests the collider's shape.
			return Array.FindAll(colliders, c => Vector3.Distance(c.transform.position, center) <= radius);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
