/*
 * Drives the scripts in simulated time: each test builds a scene with Scene.Build, runs it with
 * Player.Run and checks what can be seen from outside, such as counts of live toasters and irons,
 * camera size and position, particle scale and life, the spinner's heading, the reveal's timing
 * and the counter. Only live scene objects are counted, so prefabs never show up. The flocking
 * rules are tested on a hand-made flock: HandMadeFlock places boids and tunes the spawner's public
 * values, and Steps measures how far each moves in one step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts share static state (the scene, Boids_Spawner.flock and flock2), so the tests stay in
// one class, which xunit runs one test at a time; Scene.Build() starts each from an empty scene.
public class ScriptsTests
{
	static Boids_Move[] Irons() => Object.FindObjectsOfType<Boids_Move>().Where(b => b.tag == "boid").ToArray();

	static Boids_Move[] Toasters() => Object.FindObjectsOfType<Boids_Move>().Where(b => b.tag != "boid").ToArray();

	static float MeanDistance(IEnumerable<Boids_Move> boids, Vector3 point) => boids.Average(b => Vector3.Distance(b.transform.position, point));

	[Fact]
	public void SpawnerSendsTwoWavesThenReleasesTheFlock()
	{
		Boids_Spawner spawner = Scene.Build();
		// Run rounds to whole 0.02 s steps, so at exactly DeuxiemeVague seconds no iron is live
		// yet; the two more steps let the clones made in between join, since Instantiate queues
		// them for the next step.
		Player.Run(spawner.DeuxiemeVague);
		Assert.Equal(100, Toasters().Length);
		Assert.Empty(Irons());
		Player.Run(2 * Player.Step);
		Assert.Equal(30, Irons().Length);
		Assert.DoesNotContain(Irons(), b => b.boidbehavior);
		Player.Run(spawner.BoidsActivateTimer);
		Assert.Empty(Toasters());
		Assert.Equal(30, Irons().Length);
		Assert.All(Irons(), b => Assert.True(b.boidbehavior && b.GetComponent<Rigidbody>() == null));
		Assert.True(spawner.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void SpawnerMovesCameraAndGoal()
	{
		Boids_Spawner spawner = Scene.Build();
		Camera camera = spawner.cam.GetComponent<Camera>();
		float size = camera.orthographicSize;
		Player.Run(70);
		// Checked at 70, 80 and 96.1 s: the size is 16, then 6, then 2.1 above its start, each
		// within 0.01.
		Assert.Equal(size + 16, camera.orthographicSize, 0.01f);
		Player.Run(10);
		Assert.Equal(size + 6, camera.orthographicSize, 0.01f);
		Player.Run(16.1);
		Assert.Equal(size + 2.1f, camera.orthographicSize, 0.01f);
		Assert.True(Vector3.Distance(spawner.cam.position, new Vector3(130, 0.7f, -5.7f)) < 0.5f);
		Assert.True(Vector3.Distance(spawner.goal.position, new Vector3(131, -2, 0)) < 0.5f);
	}

	[Fact]
	public void SpawnerKeepsCentreOfMassOfFlock()
	{
		Scene.Build();
		Player.Run(25);
		Vector3 mean = new Vector3(0, 0, 0);
		// Dividing each position by 30 gives the mean only because exactly 30 irons are live by 25
		// s.
		foreach (Boids_Move iron in Irons()) mean = mean + iron.transform.position / 30;
		// The irons drift at most 0.1 a step after the spawner's FixedUpdate has run.
		Assert.True(Vector3.Distance(Boids_Spawner.CenterOfMassOfFlock, mean) <= 0.1f + 1e-4f);
	}

	[Fact]
	public void ToastersDriftAlongX()
	{
		Scene.Build();
		Player.Run(1);
		Boids_Move[] toasters = Toasters();
		var speeds = new HashSet<float>();
		for (int step = 0; step < 100; step++)
		{
			Vector3[] before = toasters.Select(t => t.transform.position).ToArray();
			float[] speed = toasters.Select(t => t.toasterspeed).ToArray();
			Player.Run(Player.Step);
			for (int i = 0; i < toasters.Length; i++)
			{
				Vector3 moved = toasters[i].transform.position - before[i];
				// The x move over one step equals the toasterspeed held before that step.
				Assert.Equal(speed[i], moved.x, 1e-4f);
				Assert.True(moved.y == 0 && moved.z == 0);
				speeds.Add(toasters[i].toasterspeed);
			}
		}
		Assert.Subset(new HashSet<float> { -0.1f, -0.05f, -0.01f }, speeds);
		Assert.Contains(-0.01f, speeds);
	}

	[Fact]
	public void FlockMovesWithinMaxSpeedTowardGoalLeavingParticles()
	{
		Boids_Spawner spawner = Scene.Build();
		Player.Run(spawner.DeuxiemeVague + spawner.BoidsActivateTimer + Player.Step);
		float start = MeanDistance(Irons(), spawner.goal.position);
		Vector3[] earlier = Irons().Select(b => b.transform.position).ToArray();
		Player.Run(Player.Step);
		var seen = new HashSet<particule>(Object.FindObjectsOfType<particule>());
		for (int step = 0; step < 20; step++)
		{
			Boids_Move[] irons = Irons();
			Vector3[] last = irons.Select(b => b.transform.position).ToArray();
			Player.Run(Player.Step);
			for (int i = 0; i < irons.Length; i++)
			{
				Assert.True(Vector3.Distance(irons[i].transform.position, last[i]) <= spawner.MaxSpeed + 1e-4f);
				Assert.Equal(0, irons[i].transform.position.z);
			}
			// A particle made during a step joins the next, where an iron stood before the first.
			foreach (particule dust in Object.FindObjectsOfType<particule>().Where(seen.Add))
				Assert.Contains(earlier, p => Vector3.Distance(p, dust.transform.position) < 1e-4f);
			// Positions from before this step are the ones that particles found after the next
			// step must match.
			earlier = last;
		}
		Assert.True(seen.Count > 20);
		Player.Run(5);
		Assert.True(MeanDistance(Irons(), spawner.goal.position) < 0.8f * start);
	}

	[Fact]
	public void ParticleGrowsToGrowdestThenGoes()
	{
		Boids_Spawner spawner = Scene.Build();
		Player.Run(spawner.DeuxiemeVague + spawner.BoidsActivateTimer + 3 * Player.Step);
		particule dust = Object.FindObjectsOfType<particule>()[0];
		Vector3 scale = dust.transform.localScale;
		Player.Run(Player.Step);
		Vector3 grown = dust.transform.localScale - scale;
		Assert.True(Vector3.Distance(grown, new Vector3(1, 1, 1) * dust.growstep) < 1e-5f);
		Player.Run(0.9);
		scale = dust.transform.localScale;
		Assert.InRange(scale.x, dust.growdest, dust.growdest + dust.growstep + 1e-4f);
		Assert.True(scale.x == scale.y && scale.y == scale.z);
		// 0.92 s have passed since dust was picked (one step, then 0.9 s); this runs 1 - 0.92 -
		// 0.02 = 0.06 s, three steps, one short of its end, with the scale no longer growing.
		Player.Run(dust.destroytime - 0.92 - Player.Step);
		Assert.Equal(scale, dust.transform.localScale);
		Assert.Contains(dust, Object.FindObjectsOfType<particule>());
		Player.Run(Player.Step);
		// Destroy only marks the object; RunStep drops it from the scene at the end of that step.
		Assert.DoesNotContain(dust, Object.FindObjectsOfType<particule>());
	}

	[Fact]
	public void SpinnerTurnsEachFrame()
	{
		Player.Clear();
		Transform spinner = new GameObject("Spinner").AddComponent<Rotato>().transform;
		Quaternion expected = Quaternion.identity;
		for (int frame = 0; frame < 50; frame++)
		{
			Player.Run(Player.Step);
			// The expected heading gains Euler(1, 1, 1) per step, so the spinner must turn by that
			// every frame.
			expected = expected * Quaternion.Euler(1, 1, 1);
			Assert.True(Vector3.Distance(expected * new Vector3(0, 0, 1), spinner.forward) < 1e-4f);
		}
	}

	[Fact]
	public void RevealShowsBetweenItsDelays()
	{
		Scene.Build();
		Player.Run(Player.Step);
		ShowWithTimer reveal = Object.FindObjectsOfType<ShowWithTimer>()[0];
		// ShowDelay counts from the first step: 0.1 s before it the reveal is hidden and silent,
		// 0.1 s after it shown and playing.
		Player.Run(reveal.ShowDelay - 0.1);
		Assert.False(reveal.GetComponent<Renderer>().enabled || reveal.GetComponent<AudioSource>().isPlaying);
		Player.Run(0.2);
		Assert.True(reveal.GetComponent<Renderer>().enabled && reveal.GetComponent<AudioSource>().isPlaying);
		Player.Run(reveal.DisappearDelay);
		Assert.False(reveal.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void CounterCountsSeconds()
	{
		Scene.Build();
		Player.Run(10.5);
		Assert.Equal(10, Object.FindObjectsOfType<boids_CameraLookAt>()[0].timer);
	}

	Boids_Spawner spawner;

	// Boids placed by hand far from the toasters, forward along x, the goal's pull off: with a
	// strong Rule 1, a neighbour that takes part pulls a flocking iron far beyond its random start.
	Boids_Move[] HandMadeFlock(float[] flocking, float[] irons, float[] toasters)
	{
		spawner = Scene.Build();
		// Irons appear two steps after DeuxiemeVague, so 1000 s keeps spawned ones out of these
		// tests; MaxSpeed 1000 keeps the cap from hiding a large step.
		spawner.DeuxiemeVague = 1000;
		spawner.Rule1Weight = 100;
		spawner.Rule2Weight = 0;
		spawner.Rule4Weight = 0;
		spawner.MaxSpeed = 1000;
		// Euler(0, 90, 0) turns forward from +z to +x; each clone joins the scene at the next
		// step.
		Boids_Move Place(Transform prefab, float x) => Object.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.Euler(0, 90, 0)).GetComponent<Boids_Move>();
		foreach (float x in irons) Place(spawner.FerARepasser, x);
		foreach (float x in toasters) Place(spawner.Toaster, x);
		Boids_Move[] flock = flocking.Select(x => Place(spawner.FerARepasser, x)).ToArray();
		foreach (Boids_Move iron in flock) iron.boidbehavior = true;
		return flock;
	}

	static float[] Steps(Boids_Move[] flock)
	{
		Vector3[] start = flock.Select(b => b.transform.position).ToArray();
		Player.Run(Player.Step);
		return flock.Select((b, i) => Vector3.Distance(b.transform.position, start[i])).ToArray();
	}

	[Fact]
	public void NeighbourOutsideAngleViewOrUntaggedTakesNoPart()
	{
		// Alone; a boid ahead; a toaster ahead; a boid behind.
		float[] steps = Steps(HandMadeFlock(new float[] { 500, 600, 700, 800 }, new float[] { 603, 797 }, new float[] { 703 }));
		// Flocking irons stand at 500, 600, 700 and 800; only the one at 600, with a tagged iron 3
		// ahead, is pulled far, while the toaster at 703 and the iron at 797, behind 800, change
		// nothing.
		Assert.InRange(steps[0], 0, 3);
		Assert.True(steps[1] > 100);
		Assert.InRange(steps[2], 0, 3);
		Assert.InRange(steps[3], 0, 3);
	}

	[Fact]
	public void MaxSpeedIsReadEveryStep()
	{
		Boids_Move[] flock = HandMadeFlock(new float[] { 900 }, new float[] { 903 }, new float[0]);
		Assert.True(Steps(flock)[0] > 100);
		spawner.MaxSpeed = 0.05f;
		// The step right after the change is already capped, so MaxSpeed is read again on each
		// step.
		Assert.True(Steps(flock)[0] <= 0.05f + 1e-4f);
	}

	[Fact]
	public void CloseNeighbourPushesAway()
	{
		// A neighbour just behind, in view all round; without the push an iron steps under 3.
		Boids_Move[] flock = HandMadeFlock(new float[] { 500 }, new float[] { 500.05f }, new float[0]);
		spawner.Rule1Weight = 0;
		spawner.Rule2Weight = 200;
		spawner.AngleView = 360;
		// With AngleView 360 the neighbour 0.05 away counts whatever its side, and Rule2Weight 200
		// alone moves the iron over 5 in one step.
		Assert.True(Steps(flock)[0] > 5);
	}

	[Fact]
	public void TurnStaysWithin60DegreesOfHeading()
	{
		// Facing away from the goal at the origin, far from it, and pulled back hard.
		Transform iron = HandMadeFlock(new float[] { 500 }, new float[0], new float[0])[0].transform;
		// Rule4Weight 1 turns the goal's pull back on; the first step must still bend at most 60
		// degrees, plus a small tolerance, from the +x heading.
		spawner.Rule4Weight = 1;
		Vector3 start = iron.position;
		Player.Run(Player.Step);
		Assert.True(Vector3.Angle(iron.position - start, new Vector3(1, 0, 0)) <= 60.01f);
	}
}
