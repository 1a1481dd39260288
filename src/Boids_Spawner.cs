using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public class Boids_Spawner : MonoBehaviour {
	public Transform FerARepasser, Toaster;//prefab a spawn
	public Transform cam;
	public float DeuxiemeVague = 20;
	public float BoidsActivateTimer = 40;
	public Transform goal;
	/// <summary>
	/// Static, so the lists are shared by every spawner and kept across scene loads.
	/// </summary>
	public static Array flock = new Array();//array flock des boids dans le troupeau
	public static Array flock2 = new Array();//array des boids dans le cercle
	
	public float Rule1Weight = 0.01f;//puissance de l'approche par groupe
	public int Rule2Weight = 1;//puissance de prise de distance par rapport aux autres boids
	public float Rule3Weight = 0.125f;//puissance de l'impulsion type particule future
	public float Rule4Weight = 0.001f;//puissance de la premption du goal comme decision
	//Physique du boids
	public float MaxSpeed = 0.5f;//vitesse max de boid
	public int DistanceView = 10;//distance de vision du boid
	public int AngleView = 90;//angle de vision du boid
	public float OvercrowdDistance = 0.2f;//distance de rejet minimum
	public static Vector3 CenterOfMassOfFlock;//vector du centre de gravité du troupeau
	// Use this for initialization
	IEnumerator Start () {
	 for (int i = 0; i < 100; i++){//apparition des 100 boids dans le cercle
		// Scatters around the spawner within plus or minus 20 on x and y, at z 0.
		Transform temp = Instantiate(Toaster,new Vector3(transform.position.x + Random.value*40 - 20, transform.position.y + Random.value*40 - 20, 0),transform.rotation);
		flock2.push(temp);//ajout dans l'array flock2
	 }
	yield return new WaitForSeconds (DeuxiemeVague);
	Debug.Log("nouvelle vague");
	 for (int i = 0; i < 30; i++){//apparition des boids pour le troupeau
		Transform temp = Instantiate(FerARepasser,new Vector3(transform.position.x + Random.value*40 - 20, transform.position.y + Random.value*40 - 20, 0),transform.rotation);
		flock.push(temp);//ajout dans l'array flock
	 }
	yield return new WaitForSeconds (BoidsActivateTimer);
	// The first wave is removed when the second wave is released.
	foreach (Transform toaster in flock2){
		Destroy(toaster.gameObject);
	}
	foreach (Transform fer in flock){//pour tous les boids du troupeau
		fer.GetComponent<Boids_Move>().boidbehavior = true;//active le boids behavior
		// Removing the Rigidbody leaves movement to Boids_Move alone.
		Destroy(fer.GetComponent<Rigidbody>());//physique
	}
	GetComponent<AudioSource>().Play();//envole des boids
	
	Vector3 orig = cam.position; //position camera
	Vector3 dest = new Vector3(59.8f,20,-32);//position destinatoin camera
	float lerptime = 5;//temps du lerp
	float camstep = 0.032f;//zoom camera par step
	int t = 0;
	// 500 steps of 0.01 s give about 5 s at best; the wait cannot be shorter than a frame, so it
	// may take longer.
	while(t<lerptime*100){//evite de recalculer a chaque frame pour avoir un mouvement smooth
		// t is an int but lerptime*100 is a float, so the fraction climbs from 0 toward 1 rather than
		// truncating.
		cam.position = Vector3.Lerp(orig,dest,t/(lerptime*100));//lerp fait passer de la position de depart a lerptime
		// Grows the orthographic size by 0.032 per step, about 16 units over the pan.
		cam.GetComponent<Camera>().orthographicSize = cam.GetComponent<Camera>().orthographicSize + camstep;//on zoom la camera
		yield return new WaitForSeconds(0.01f);
		t++;
	}
	orig = cam.position; //position camera
	dest = new Vector3(59.8f,22,-43);//position destinatoin camera
	lerptime = 5;//temps du lerp
	camstep = -0.024f;//zoom camera par step
	t = 0;
	while(t<lerptime*100){//evite de recalculer a chaque frame pour avoir un mouvement smooth
		cam.position = Vector3.Lerp(orig,dest,t/(lerptime*100));//lerp fait passer de la position de depart a lerptime
		// Shrinks by 0.02 per step here; camstep is not used in this loop.
		cam.GetComponent<Camera>().orthographicSize = cam.GetComponent<Camera>().orthographicSize - 0.02f;//on zoom la camera
		yield return new WaitForSeconds(0.01f);
		t++;
	}	
	orig = goal.position; //position goal
	dest = new Vector3(131,-2,0);//position destinatoin goal
	lerptime = 3;//temps du lerp
	camstep = -0.024f;//zoom camera par step
	Vector3 orig2 = cam.position; //position camera
	Vector3 dest2 = new Vector3(130,0.7f,-5.7f);//position destinatoin camera
	// The goal waits 10 s before moving, then travels over 300 steps.
	yield return new WaitForSeconds(10);
	t = 0;
	while(t<lerptime*100){//evite de recalculer a chaque frame pour avoir un mouvement smooth
		goal.position = Vector3.Lerp(orig,dest,t/(lerptime*100));//lerp fait passer de la position de depart a lerptime
		cam.position = Vector3.Lerp(orig2,dest2,t/(lerptime*100));
		cam.GetComponent<Camera>().orthographicSize = cam.GetComponent<Camera>().orthographicSize - 0.013f;//on zoom la camera
		yield return new WaitForSeconds(0.01f);
		t++;
	}

}
	//calcule le centre de masse du troupeau
	void FixedUpdate(){
	CenterOfMassOfFlock = new Vector3(0,0,0);//vecteur initialisation nul
	foreach (Transform fer in flock) {
		CenterOfMassOfFlock = CenterOfMassOfFlock + fer.position;//somme des position de boids
	}
	// An empty flock leaves the centre at zero.
	if (flock.length > 0) CenterOfMassOfFlock = CenterOfMassOfFlock/flock.length;//centre de masse en fonction de leur nombre

}
}
