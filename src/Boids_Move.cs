using UnityEngine;
using UnityScript.Lang;

public class Boids_Move : MonoBehaviour {
	float Rule1Weight, Rule2Weight, Rule3Weight, Rule4Weight, MaxSpeed, DistanceView, AngleView, OvercrowdDistance;//Variable cible des le spawner
	
	Vector3 CenterOfMass, velocite, AvgVelocite;//vecteur de manipulation 
	float vitesse;//test pour debug
	public Transform Spawner;//appel de l'objet spawn pour connaitre les variables
	Transform goal;//le goal final auquel doit tendre le troupeau
	public bool boidbehavior;//variable de controle pour passer du fonctionnement en cercle au fonctionnement en troupeau
	public float toasterspeed = -0.1f;//vitesse en translation des toasters
	public Transform particule;//particule de pousieres créé quand aléatoire va chercher a 0.005

	// Use this for initialization
	void  Start (){
		goal = GameObject.Find ( "goal").transform;//goal dans la scene
		Spawner = GameObject.Find( "Spawner").transform;//spawner dans la scene

		// Starts with x and y each in 0 to 2 and no z.
		velocite = new Vector3(Random.value*2,Random.value*2,0);//velocite choisie aleatoirement
	}
	
	// Update is called once per frame
	void  FixedUpdate (){
		if(boidbehavior)BoidsMove();else ToasterMove();
	}

	void ToasterMove(){
		Vector3 position = transform.position;
		position.x = position.x + toasterspeed;//deplace l'objet en translation
		transform.position = position;
		// About one step in a hundred toggles between the fast and slow drift speeds.
		if(Random.value > 0.99f){//si random est superieur a la proba restante
			if (toasterspeed > -0.02f) toasterspeed = -0.05f;
			else toasterspeed = -0.01f;//revient la valeur par defaut
		}
	}

	void BoidsMove () {//deplace l'objet en fonction des 5 regles
	// Leaves a particule behind on about half of the physics steps.
	if ( Random.value <= 0.5) Instantiate (particule,transform.position,transform.rotation );//apparition aleatoire d'un objet particule
		// Weights are read again every step so changes on the spawner take effect at once.
		Rule1Weight = Spawner.GetComponent<Boids_Spawner>().Rule1Weight;
		Rule2Weight = Spawner.GetComponent<Boids_Spawner>().Rule2Weight;
		Rule3Weight = Spawner.GetComponent<Boids_Spawner>().Rule3Weight;
		Rule4Weight = Spawner.GetComponent<Boids_Spawner>().Rule4Weight;

		MaxSpeed = Spawner.GetComponent<Boids_Spawner>().MaxSpeed;
		DistanceView = Spawner.GetComponent<Boids_Spawner>().DistanceView;
		AngleView = Spawner.GetComponent<Boids_Spawner>().AngleView;
		OvercrowdDistance = Spawner.GetComponent<Boids_Spawner>().OvercrowdDistance;

		// Rule 1 : approcher du groupe (si est trop eloigner du groupe)
		// Boids close to users tends to gather
		Array VoisinsProches = new Array();//declaration d'un tableau pour boids voisins
		Vector3 direction;
		Vector3 forward = new Vector3(0,0,0);
		// Each pass runs OverlapSphere again; the boid itself is inside its own sphere and is skipped.
		for (int i = 0; i < Physics.OverlapSphere(transform.position, DistanceView).Length; i++){//interation des boids dans la sphere de rayon DistanceView avec positon au boid
			direction = Physics.OverlapSphere (transform.position, DistanceView)[i].transform.position - transform.position;//vecteur direction de boids vers voisin
			forward = transform.forward;//vecteur devant le boids
			float angle = Vector3.Angle(direction, forward);//calcul l'angle entre vecteur direction et vecteur devant
			// A neighbour counts only if it is within AngleView degrees of forward and tagged
			// "boid".
			if(angle < AngleView && Physics.OverlapSphere (transform.position, DistanceView)[i].transform != transform) {//si boids dans secteur de l'angle, ajout du boid au tableau des boids voisins
				if(Physics.OverlapSphere (transform.position, DistanceView)[i].tag == "boid") VoisinsProches.push(Physics.OverlapSphere (transform.position, DistanceView)[i].transform);
			}
		}
		Vector3 v1 = new Vector3(0,0,0);//initialisation vecteur nul
		CenterOfMass = new Vector3(0,0,0);//centre de masse = 0
		if(VoisinsProches.length > 0 ){
			foreach (Transform voisin in VoisinsProches) {
				CenterOfMass = CenterOfMass + voisin.position;//somme des position des voisins
			}
			CenterOfMass = CenterOfMass / VoisinsProches.length;//moyenne des positions des voisins
			v1 =  CenterOfMass - transform.position;//vecteur du boid vers le centre de masse des boids proches
		}else v1 = CenterOfMass;//sinon centre de masse

		// Rule 2 : Keeping a comfortable distance from others
		//Boids avoid being too close from each others
		Vector3 v2 = new Vector3(0,0,0);//initialisation vecteur nul
		float vr = 0;//somme des ponderations des boids trop proches
		foreach(Transform voisin in VoisinsProches){
			float l = Vector3.Distance(voisin.position,transform.position);//distance entre voisins proches
			if(l < OvercrowdDistance){//vecteur du boid vers les boids trop proches (pondéré par leur distance)
				// Weight runs from 2 at zero distance down to 1 at OvercrowdDistance, e.g. l = 0.1
				// with OvercrowdDistance 0.2 gives 1.5.
				float ponderee = ((1 - (l / OvercrowdDistance))+1);//ponderation en fonction de la distance
				v2 += voisin.position*ponderee;
				vr += ponderee;
			}
		}
		if (vr > 0 ){
			v2 /= vr;//Moyennage sur le vecteur par la somme des ponderations
			// Points away from the weighted mean of close neighbours.
			v2 = transform.position - v2;
			// Drops the push entirely once it exceeds 3 units, so only small corrections apply.
			if (v2.magnitude > 3) v2 = new Vector3(0,0,0);//distance des boids a eviter est plus de 3 alors = 0
		}else v2 = new Vector3(0,0,0);//sinon = 0

		//Rule 3 : Matching other's boids velocity
		//Boids try to match other's speed
		AvgVelocite = new Vector3(0,0,0);//initialisation vecteur nul
		Vector3 v3 = new Vector3(0,0,0);
		foreach(Transform voisin in VoisinsProches){
			// Reads the neighbour's velocite from the last step, so the result depends on
			// FixedUpdate order.
			AvgVelocite = AvgVelocite + voisin.GetComponent<Boids_Move>().velocite;//somme des vecteurs velocités des voisins proches
		}
		if (VoisinsProches.length > 0){
			AvgVelocite /= VoisinsProches.length;//moyenne des vecteurs velocités
			v3 = AvgVelocite - velocite;//vecteur de pondération
		}

		//Rule 4 : Keeping movements consistant with the goal
		//Boids tends to stay in direction of the goal
		Vector3 v4 = goal.position - transform.position;//vecteur du boid vers le goal

		//somme des pondérations vectorielles pour avoir la velocite du boid a suivre
		velocite = velocite + (v1*Rule1Weight) + (v2*Rule2Weight) + (v3*Rule3Weight) + (v4*Rule4Weight);
	
		//Limite l'angle de déplacement possible par rapport a la direction actuelle vers la velocite courante
		//pour faire des déplacements plus smooth
		float angve = 300;//valeur initiale pour entrer dans la boucle
		// Loops until the heading lies within 60 degrees of forward, adding forward each pass to
		// pull velocite round; forward is whatever the overlap loop last set, or zero if that loop
		// never ran.
		while(angve > 60){
			angve = Vector3.Angle(velocite, forward);//angle entre velocite et devant pour voir si dans l'angle possible de mouvement
			if(angve > 60)velocite += forward;//sinon modif de velocite pour rester dans l'angle visuel 
		}


		vitesse = velocite.magnitude;//test pour debug
	
		//clamp la vitesse de deplacement en fonction du maxspeed
		if (vitesse > MaxSpeed){
			velocite.Normalize();
			velocite *= MaxSpeed;
		}


		transform.LookAt(transform.position + velocite);//regard dans la direction de velocite
		transform.position = transform.position + velocite;//mouvement du boid
		
		//rend le tout en 2D a z constant
		// Pins z to 0 after each step so the flock stays in one plane.
		Vector3 position = transform.position;
		position.z = 0;
		transform.position = position;
	}
}
