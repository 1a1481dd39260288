using UnityEngine;
using System.Collections;

public class boids_CameraLookAt : MonoBehaviour {
	public int timer = 0;//variable permettant de compter

	// Use this for initialization
	IEnumerator Start () {
		// Adds one to timer roughly each second while the object is active.
		while (true) {
		yield return new WaitForSeconds (1);//ne pas intervenir a chaque fonction
		timer += 1;//variable permettant de compter
		}
	}
}
