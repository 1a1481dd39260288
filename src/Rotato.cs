using UnityEngine;

public class Rotato : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns one degree on each axis every frame, so speed follows frame rate.
		transform.Rotate(new Vector3(1,1,1));
	}
}
