using UnityEngine;
using Xunit;

// The scripts share static state (the scene, Boids_Spawner.flock and flock2), so the tests stay in
// one class, which xunit runs one test at a time.
public class ScriptsTests
{
	[Fact]
	public void SpinnerTurnsEachFrame()
	{
		Player.Clear();
		Transform spinner = new GameObject("Spinner").AddComponent<Rotato>().transform;
		Quaternion expected = Quaternion.identity;
		for (int frame = 0; frame < 50; frame++)
		{
			Player.Run(Player.Step);
			expected = expected * Quaternion.Euler(1, 1, 1);
			Assert.True(Vector3.Distance(expected * new Vector3(0, 0, 1), spinner.forward) < 1e-4f);
		}
	}
}
