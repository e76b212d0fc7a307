using UnityEngine;

public class CarWays : MonoBehaviour {
	//Controls how each way will function. Side will align the player to the side of the road, center will keep the player on the center of the road.
	public enum WayMode { Side = 1, Center }
	//Determines which route the AI should follow form this way.
	public int ways = 1;
	//Determines the way mode of each way. Defines if the car should keep on the center of the road or to the side
	public int way1Mode = (int)WayMode.Side;
	public int way2Mode = (int)WayMode.Side;
	public int way3Mode = (int)WayMode.Side;
	public int way4Mode = (int)WayMode.Side;
	//Traffic System
	/// <summary>
	/// Determines wether this way will have AI traffic.
	/// </summary>
	public bool traffic;
	/// <summary>
	/// First set of ways
	/// </summary>
	public Transform[] TrafficWays1;
	/// <summary>
	/// Second set of ways
	/// </summary>
	public Transform[] TrafficWays2;
	/// <summary>
	/// Third set of ways.
	/// </summary>
	public Transform[] TrafficWays3;
	/// <summary>
	/// Which traffic set will start first
	/// </summary>
	public int TrafficNumber = 1;
	/// <summary>
	/// First traffic set identifier
	/// </summary>
	public int traffic1Number;
	/// <summary>
	/// Second traffic set identifier.
	/// </summary>
	public int traffic2Number;
	/// <summary>
	/// Third traffic set identifier.
	/// </summary>
	public int traffic3Number;
	/// <summary>
	/// Time that will last on each traffic set.
	/// </summary>
	public float TrafficTime;
	//Waypoints transforms for each route.
	public Transform way1, way2, way3, way4;
	//AI car prefab to be used by this way.
	public GameObject aiCar;
	//Transform that will store the AI car clones created by the system.
	Transform AIController;
	public float TrafficTimer;
	public float size = 1;
	public bool show_distance = false;
	int Cars, MaxCars;
	bool enabled;
	Transform player;
	bool checkWay;
	public float stopDistance = 4;
	public bool stop;
	// Use this for initialization
	void Start () {
		if (!traffic) return;
		TrafficTimer = TrafficTime;
		TrafficController ();
	}

	void Awake(){
		//Make this way set 90 degrees toward the next way on the scene.
		Vector3 relative = way1.position - transform.position; relative.y = 0;
		Quaternion qrot = Quaternion.LookRotation(relative);
		transform.rotation = qrot;
		// Any mode other than Side, including unexpected numbers, is passed to CarWay as 2
		// (centre).
		if (way1 && way1Mode == (int)WayMode.Side) way1.GetComponent<CarWay>().mode = (int)WayMode.Side;
		else if (way1) way1.GetComponent<CarWay>().mode = (int)WayMode.Center;
		if (way1) way1.GetComponent<CarWay>().aiCar = aiCar;
		if (way2 && way2Mode == (int)WayMode.Side) way2.GetComponent<CarWay>().mode = (int)WayMode.Side;
		else if (way2) way2.GetComponent<CarWay>().mode = (int)WayMode.Center;
		if (way2) way2.GetComponent<CarWay>().aiCar = aiCar;
		if (way3 && way3Mode == (int)WayMode.Side) way3.GetComponent<CarWay>().mode = (int)WayMode.Side;
		else if (way3) way3.GetComponent<CarWay>().mode = (int)WayMode.Center;
		if (way3) way3.GetComponent<CarWay>().aiCar = aiCar;
		if (way4 && way4Mode == (int)WayMode.Side) way4.GetComponent<CarWay>().mode = (int)WayMode.Side;
		else if (way4) way4.GetComponent<CarWay>().mode = (int)WayMode.Center;
		if (way4) way4.GetComponent<CarWay>().aiCar = aiCar;
		AIController = transform.root;
        // The leading slash limits the search to a root object named Player.
        if (player == null) { player = transform.Find("/Player"); }
	}

	void FixedUpdate(){ 
		if (!traffic) return;
		// Counts down 0.02 per physics step, so TrafficTime is in seconds only at a 0.02 s fixed
		// timestep. MoveTowards clamps at 0, so the exact comparison below is reached.
		TrafficTimer = Mathf.MoveTowards (TrafficTimer, 0, .02f);
		if (TrafficTimer == 0) {
			TrafficNumber ++;
			// Phases cycle 1,2,1 when there is no third set and 1,2,3,1 otherwise.
			if (TrafficNumber > 2 && TrafficWays3.Length == 0)
				TrafficNumber = 1;
			else if (TrafficNumber > 3 && TrafficWays3.Length != 0) 
				TrafficNumber = 1;
			checkWay  = true;
			TrafficTimer = TrafficTime;
		}
		TrafficController ();
	}

	void TrafficController(){
		// The detection radius is one unit smaller than the drawn gizmo: 3 with the default
		// stopDistance of 4.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, stopDistance - 1);
		stop = false;
		foreach(Collider collider in hitColliders){
			// A car in the junction only matters just after a phase change. Every set is then held
			// at stop until the area is empty, and then checkWay clears.
			if (collider.gameObject.tag == "carcollider" && checkWay){
				stop = true;
			}
		}
		if (!stop) checkWay = false;
		foreach (Transform t in TrafficWays1) {
			// A set is released only during its own phase and while the junction is not being
			// held.
			t.GetComponent<CarWay>().stop = ((TrafficNumber == 1 && !stop))?false:true;
		}
		foreach (Transform t in TrafficWays2) {
			t.GetComponent<CarWay>().stop = ((TrafficNumber == 2 && !stop))?false:true;
		}
		foreach (Transform t in TrafficWays3) {
			t.GetComponent<CarWay>().stop = ((TrafficNumber == 3 && !stop))?false:true;
		}
	}

	void OnDrawGizmos(){
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere (transform.position, size);
	}
	
	void OnDrawGizmosSelected(){
		Gizmos.color = new Color(.5f,1f,.5f);
		Gizmos.DrawWireSphere (transform.position, stopDistance);
	}
}
