// The host's part: builds in code the scene that the scripts in src/ expect, then runs it in the
// stand-in's player loop and prints what happens every 10 simulated seconds.
using System.Linq;
using UnityEngine;
using UnityScript.Lang;

public static class Scene
{
	// Empties the scene and the spawner's arrays, then builds the scene; returns the spawner.
	public static Boids_Spawner Build()
	{
		// Player.Clear drops every scene object, queued object and coroutine and sets the clock to
		// 0; flock and flock2 are static, so they are replaced here too, letting Build be called
		// again, as each test does, from an empty start.
		Player.Clear();
		Boids_Spawner.flock = new Array();
		Boids_Spawner.flock2 = new Array();

		// The true argument keeps this object out of the scene, so its scripts never run and
		// FindObjectsOfType skips it; copies made with Instantiate do join.
		GameObject particle = new GameObject("particle", true);
		particle.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		particule grow = particle.AddComponent<particule>();
		grow.growdest = 0.5f;
		grow.growstep = 0.01f;
		grow.destroytime = 1;

		GameObject toaster = new GameObject("Toaster", true);
		toaster.AddComponent<Boids_Move>();
		toaster.AddComponent<Rigidbody>();
		toaster.AddComponent<Collider>();

		// The "boid" tag is what Main and the tests use to tell irons from toasters, which keep
		// the default tag.
		GameObject iron = new GameObject("FerARepasser", true) { tag = "boid" };
		iron.AddComponent<Boids_Move>().particule = particle.transform;
		iron.AddComponent<Rigidbody>();
		iron.AddComponent<Collider>();

		// Objects built without the flag join the scene at the first step of Player.Run.
		GameObject goal = new GameObject("goal");
		GameObject camera = new GameObject("Camera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>().orthographicSize = 5;
		camera.AddComponent<boids_CameraLookAt>();

		GameObject spawnerObject = new GameObject("Spawner");
		spawnerObject.AddComponent<AudioSource>();
		Boids_Spawner spawner = spawnerObject.AddComponent<Boids_Spawner>();
		spawner.Toaster = toaster.transform;
		spawner.FerARepasser = iron.transform;
		spawner.cam = camera.transform;
		spawner.goal = goal.transform;

		new GameObject("Spinner").AddComponent<Rotato>();

		GameObject reveal = new GameObject("Reveal");
		ShowWithTimer timer = reveal.AddComponent<ShowWithTimer>();
		timer.ShowDelay = 15;
		timer.DisappearDelay = 10;
		reveal.AddComponent<AudioSource>();
		reveal.AddComponent<Renderer>().enabled = false;
		return spawner;
	}

	public static void Main()
	{
		Boids_Spawner spawner = Build();
		// Ten rounds of 10 s, each 500 fixed steps of 0.02 s, print one line per 10 simulated
		// seconds up to t=100.
		for (int i = 0; i < 10; i++)
		{
			Player.Run(10);
			Boids_Move[] boids = Object.FindObjectsOfType<Boids_Move>();
			// Toasters are then counted as the Boids_Move objects left over after the irons.
			Boids_Move[] irons = boids.Where(b => b.tag == "boid").ToArray();
			Camera camera = spawner.cam.GetComponent<Camera>();
			System.Console.WriteLine($"t={Time.time:F2} toasters={boids.Length - irons.Length}"
				+ $" irons={irons.Length} flocking={irons.Count(b => b.boidbehavior)} particles={Object.FindObjectsOfType<particule>().Length}"
				+ $" centre={Boids_Spawner.CenterOfMassOfFlock} goal={spawner.goal.position} camera={spawner.cam.position}"
				+ $" size={camera.orthographicSize:F2} sound={spawner.GetComponent<AudioSource>().isPlaying}"
				+ $" reveal={GameObject.Find("Reveal").GetComponent<Renderer>().enabled}"
				+ $" timer={Object.FindObjectsOfType<boids_CameraLookAt>()[0].timer} spinner={Object.FindObjectsOfType<Rotato>()[0].transform.forward}");
		}
	}
}
