/*
 * A lane waypoint that links to way_next and way_before, holds the speed, stop and parking flags
 * read by CarController, and spawns AI cars around the player. Awake faces it toward way_next and
 * sets current to "next" when way_next is a junction, else "before". FixedUpdate takes mode from a
 * neighbour while its own is 0 and runs down both timers. When the spawn timer hits 0 and the
 * player is 5 to 70 units away, it calls CreateCar, which seeds the new car's currentPoint,
 * next_point, myStatue and randomStart.
 */
using UnityEngine;

public class CarWay : MonoBehaviour {
	
	private Transform AIController;
	[HideInInspector]
	public GameObject aiCar;
	private Transform player;
	
	public Transform way_next;
	public Transform way_before;

	public float speed = 10 ;
	private float curSpeed = 10 ;

	public  bool brakeing;
	public float speedBrack;
	public bool shifting;
	public float speedShift;

	[HideInInspector]
	public bool stop;
	[HideInInspector]
	public string current;

	private int random;
	private float timeCreate;
	
	[HideInInspector]
	public int mode;
	private float stopDistance = 10;
	
	[HideInInspector]
	public bool   parkTheCar;
	private float maxDis = 70;
	private float minDis = 5;
	[HideInInspector]
	public float Timer;

    void Awake(){
		Vector3 dir = way_next.position - transform.position;
		dir.y = 0;

		Quaternion qTo = Quaternion.LookRotation( dir );
		transform.rotation = qTo;            
		
		if( way_next.GetComponent<CarWays>() ){
			current = "next";
		}else{
			current = "before";
		}
		
		AIController = transform.root;		

		//Get the player
		if (player == null)
		{
			player = transform.Find("/Player");
		}
    }

	void FixedUpdate() {
		
		// A mode of 0 is filled from a lane neighbour, so a mode set on one point spreads along
		// the chain over successive steps.
		if (mode == 0)
		{
			if (!way_before.GetComponent<CarWays>() && way_before.GetComponent<CarWay>().mode != 0)
			{
				mode = way_before.GetComponent<CarWay>().mode;
			}else if (!way_next.GetComponent<CarWays>() && mode == 0)
			{
				mode = way_next.GetComponent<CarWay>().mode;
			}
		}
		// Both timers drop 0.02 per physics step, which is one unit per second at a 0.02 s fixed
		// step.
		Timer = Mathf.MoveTowards(Timer,0,0.02f);
		timeCreate = Mathf.MoveTowards(timeCreate,0,0.02f);
		// A new car comes once timeCreate has run down, while the player is in range; a scene with
		// no Player makes none.
		if (!player) return;
		float playerDistance = Vector3.Distance(player.position, transform.position);
		if (timeCreate == 0 && playerDistance > minDis && playerDistance < maxDis)
			CreateCar();
	}
	
	void CreateCar(){
		Collider[] hitColliders = Physics.OverlapSphere(transform.position,stopDistance);
		bool carBool = false;
		int i = 0;
		
		while (i < hitColliders.Length) {
			var hitCollider = hitColliders[i];
			if(hitCollider.gameObject.tag == "carcollider"){
				carBool = true;
			}
			i++;
		}
		if(aiCar){
			GameObject car = Instantiate( aiCar, transform.position , Quaternion.identity ) as GameObject;
			CarController c = car.transform.GetComponent<CarController>();
			
			// In Side mode, a coin flip chooses randomStart 1 with myStatue "next" or randomStart
			// 2 with "before". Either way the car is moved 2 units along its own right after
			// turning. Other modes leave randomStart at 0.
			if( mode == (int)CarWays.WayMode.Side){
				random = Random.Range(1,3);

				if( random == 1 ){
					
					c.randomStart = 1;
					c.myStatue = "next";
					car.transform.LookAt(way_before);
					c.currentPoint = transform;
					car.transform.position = car.transform.TransformPoint(2,0,0);
					c.next_point = way_next;

				}else{

					c.randomStart = 2;
					c.myStatue = "before";
					car.transform.LookAt(way_next);
					c.currentPoint = transform;
					car.transform.position = car.transform.TransformPoint(2,0,0);
					c.next_point = way_before;


				}				

			}else{

				c.myStatue = "before";
				car.transform.LookAt(way_next);
				c.currentPoint = transform;
				c.next_point = way_next;
			}

		}

		// Integer arguments give a wait of 3, 4 or 5 before the next spawn.
		timeCreate = Random.Range(3,6);
	}
	
	void OnDrawGizmos (){
    	if( stop ){
    		Gizmos.color = new Color(1,0,0);
    	}else{
    		// The green channel follows speed, so speed 10 draws yellow and speed 0 draws red.
    		Gizmos.color = new Color(1,speed/10,0);
    	}
		Gizmos.DrawCube(transform.position,Vector3.one/2);
   	}
}
