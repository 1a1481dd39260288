using UnityEngine;
using System.Collections;

public class particule : MonoBehaviour {
	public float growdest, growstep, destroytime;//variable de patterns pour les particules

	// Use this for initialization
	IEnumerator Start () {
		// The particle is removed after destroytime seconds, whatever size it has reached.
		yield return new WaitForSeconds (destroytime);//temps de destruction
		Destroy (this.gameObject);//destruction
	
	}
	
	// Update is called once per frame
	void Update () {
		// Growth stops once x reaches growdest; all three axes grow by the same step each frame.
		if(transform.localScale.x < growdest){//augmentation progressive de la taille en xyz
			Vector3 scale = transform.localScale;
			scale.x = scale.x + growstep;
			scale.y = scale.y + growstep;
			scale.z = scale.z + growstep;
			transform.localScale = scale;
		}
	}
}
