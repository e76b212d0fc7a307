/*
 * Drives an AI car along a graph of waypoints. Start builds one WheelCollider per visual wheel and
 * tunes its suspension and friction. Update decides brake and steer from proximity checks and six
 * raycasts, then calls AIWayPoints, which advances along the waypoints and sets pointspeed.
 * FixedUpdate turns steer, brake and pointspeed into collider torques and angles, and moves the
 * visual wheels to match. Points carrying CarWays are junctions where RandomWay picks a branch;
 * points carrying CarWay are lane points with speed, stop and parking flags. next_point must be
 * assigned before the first Update, because the steering step reads it without a check.
 */
using UnityEngine;
/// <summary>
/// Values start at 1, so a field left at 0 is treated as front drive in Start.
/// </summary>
public enum JWheelDrive2 {
	All = 1, Front = 2, Back = 3
}

public class CarController : MonoBehaviour {
	
	/// <summary>
	/// Right follows a CarWay's way_next and Left follows way_before. Center follows neither, so
	/// next_point is left as it is.
	/// </summary>
	public enum WayMove
	{
		Center = 1,
		Right  = 2,
		Left   = 3		
	}

	/// <summary>
	/// Pairs a visual wheel with the WheelCollider made for it. rotation accumulates the visual
	/// spin in degrees.
	/// </summary>
	private class WheelData {
		public Transform transform;
		public GameObject go;
		public WheelCollider col;
		public Vector3 startPos;
		public float rotation;
		public float maxSteer;
		public bool motor;
	}

    public GameObject checkForActive;
	public bool             randomColor;

	public float            suspensionDistance = 0.2f;
	public float            springs = 1000.0f;
	public float            dampers = 2.0f;

	public float            wheelRadius = 0.25f;
	public float            torque = 100.0f;
	public float            brakeTorque = 2000;
	public float            wheelWeight = 3;
	public Vector3          shiftCentre = new Vector3(0,-0.25f,0);

	public Transform        wheelFR;
	public Transform        wheelFL;
	public Transform        wheelBR;
	public Transform        wheelBL;
	
	public float            maxSteerAngle = 30.0f;	
	public float            steerSpeed=3;
	public float            fwdStiffness = 0.20f;
	public float            swyStiffness = 0.20f;

	public JWheelDrive2     wheelDrive;
	public Transform        carBody;
	/// <summary>
	/// An off-screen car farther than this from the player is destroyed in Update.
	/// </summary>
	public float            clear_distance = 3;

	private WayMove         wayMove = WayMove.Center;
    private AudioSource 	audioSource;
    public Light[]          brakeLights; 
    public Light[]          frontLights; 
	private GameObject      player;
    private bool            carVisible;
	
	/// <summary>
	/// Added to the next point's local x when aiming, so the car drives offset beside the waypoint
	/// line. While parking it is also the arrival radius.
	/// </summary>
	private float           sideLength;
	private float           sideLengthPark;
	/// <summary>
	/// Extra steering degrees that come from raycasts hitting parked cars.
	/// </summary>
	private float           steerEvent;
	private RaycastHit      carHit;
	private float           hornTime;
	private float           targetAngle;
	private float           pointspeed;
	
	[HideInInspector]
	public Transform         currentPoint;
	[HideInInspector]
	public Transform         wayPoint;
	[HideInInspector]
	public Transform         wayPoint2;
	private bool          wayActive;
	private bool          waysActive;
	[HideInInspector]
	public string            myStatue;
	private int           waysRandom;
	[HideInInspector]
	public int               randomStart;
	[HideInInspector]
	public Transform         next_point;
	
	public Transform         hitFront;
	public Transform         hitRight;
	public Transform         hitLeft;

	public float        nextPointDistance = 5;
	private float			steer;
	private bool			brake;

	[HideInInspector]
	public bool			parkingDone;
	[HideInInspector]
	public bool			parking;
	private int				randomPark;
	private Transform		parkPoint;
	private bool			nextPark;
	private WheelData[]     wheels;  	
	
	/// <summary>
	/// Creates a child object at the visual wheel's position and adds a WheelCollider to it. It
	/// throws when a wheel slot is unassigned, so setup stops in Start.
	/// </summary>
	WheelData  SetWheelParams( Transform wheel, float maxSteer, bool motor) 	{
		if (wheel==null)  {
			throw new System.Exception("wheel not connected to script!");
		}
		var data = new WheelData();
		var go = new GameObject("WheelCollider");
			go.transform.parent   = transform;
			go.transform.position = wheel.position;
		var col = (WheelCollider)go.AddComponent(typeof(WheelCollider));
			col.motorTorque = 0;
			
		data.transform = wheel;
		data.go        = go;
		data.col       = col;
		// Read after parenting, so it is local to the car. FixedUpdate uses its y as the rest
		// height when the wheel has no ground contact.
		data.startPos  = go.transform.localPosition;
		data.maxSteer  = maxSteer;
		data.motor     = motor;
		return data;
	}

	void Start(){
		
		// Each color channel is capped at 0.7, which keeps random bodies from going near white.
		if (randomColor == true){
		    carBody.renderer.material.color = new Color(Random.Range(0.0f, 0.7f), Random.Range(0.0f, 0.7f), Random.Range(0.0f, 0.7f), 1);
		}

		if(randomStart == 0)
		{
			wayMove = WayMove.Right;
		}else if( randomStart == 1 )
		{
			sideLength = Random.Range(2,2.5f);
			wayMove = WayMove.Left;
		}else if( randomStart == 2 ){
			sideLength = Random.Range(2,2.5f);
			wayMove = WayMove.Right;
		}
		
		player = GameObject.Find("Player");
		
		wheels = new WheelData[4];
		// Front wheels get motor torque for Front, All or an unset drive of 0; rear wheels only for
		// Back or All.
		bool frontMotor=(wheelDrive==0 || wheelDrive==JWheelDrive2.All || wheelDrive==JWheelDrive2.Front);
		bool backMotor=(wheelDrive==JWheelDrive2.Back || wheelDrive==JWheelDrive2.All);
		wheels[0] = SetWheelParams(wheelFR, maxSteerAngle, frontMotor);
		wheels[1] = SetWheelParams(wheelFL, maxSteerAngle, frontMotor);
		wheels[2] = SetWheelParams(wheelBR, 0, backMotor);
		wheels[3] = SetWheelParams(wheelBL, 0, backMotor);
		
		foreach( var wheel in wheels) {		
			var col                  = wheel.col;
				col.suspensionDistance = suspensionDistance;
			// JointSpring and WheelFrictionCurve are structs. Each one is copied, edited and
			// assigned back, because editing the copy alone leaves the collider unchanged.
			var spring               = col.suspensionSpring;
				spring.spring          = springs;
				spring.damper          = dampers;
				col.suspensionSpring   = spring;
				col.radius             = wheelRadius;
				col.mass               = wheelWeight;
				// Only the wheel's yaw is copied, so steering and forward friction act along the
				// wheel's heading on a level plane.
				col.transform.rotation = Quaternion.Euler( 0, wheel.transform.eulerAngles.y, 0);
			WheelFrictionCurve fc;
			fc                       = col.forwardFriction;
				fc.asymptoteValue      = 5000.0f;
				fc.extremumSlip        = 2.0f;
				fc.asymptoteSlip       = 20.0f;
				fc.stiffness           = fwdStiffness;
				col.forwardFriction      = fc;
			fc                       = col.sidewaysFriction;
				fc.asymptoteValue      = 7500.0f;
				fc.asymptoteSlip       = 2.00f;
				fc.stiffness           = swyStiffness;
				col.sidewaysFriction     = fc;
		}
		
		// With the default shiftCentre, the centre of mass moves 0.25 down from the one the
		// rigidbody computed.
		rigidbody.centerOfMass          += shiftCentre;

		audioSource = (AudioSource)GetComponent(typeof(AudioSource));
		if (audioSource == null)
		{
			Debug.Log("No audio source, add one to the car with looping engine noise (but can be turned off");
		}
	}
	
	void Update(){
		
		// The visibility test uses the body renderer only. With clear_distance 3, the car is
		// removed as soon as it is unseen and more than 3 units from the player.
		if(player){
            if (carBody.renderer.isVisible){
                carVisible = true;
            }else{
                carVisible = false;
            }
            
            if(Vector3.Distance(transform.position, player.transform.position) > clear_distance && carVisible == false)
                Destroy(this.gameObject); 
        }
			// steerEvent is rebuilt every frame from the raycasts below, so the avoidance steer
			// lasts only while a parked car is still detected.
			steerEvent = 0;
		Collider[] hitColliders = Physics.OverlapSphere(hitFront.position, 2);
		bool humanNearby = false;
		int j = 0;
		while (j < hitColliders.Length) {
			Collider hitCollider = hitColliders[j];
			if (hitCollider.tag == "human") {
				humanNearby = true;
				Debug.DrawLine(transform.position, hitCollider.transform.position);
			}
			j = j + 1;
		}
		// Brakes when the player is within 2 of the front probe, within 1.5 of a side probe while
		// turning (|steer| > 0.1), or when any "human" is within 2 of the front. With no player, only
		// the human check applies.
		if ((player && Vector3.Distance(hitFront.position, player.transform.position) < 2) || (Mathf.Abs(steer) > 0.1f && player && Vector3.Distance(hitRight.position, player.transform.position) < 1.5f) || (Mathf.Abs(steer) > 0.1f && player && Vector3.Distance(hitLeft.position, player.transform.position) < 1.5f) || humanNearby) {
			brake = true;
			// While the car is blocked and not parked, hornTime counts up. Headlights fade down
			// until 3.6 s, flash up for the last 0.4 s, and at 4 s the body's audio plays and the
			// cycle starts again.
			if (!parkingDone) {
				hornTime = hornTime + Time.deltaTime;
				foreach (Light headlight in frontLights) {
					if (hornTime > 3.6f) {
						headlight.intensity = Mathf.Lerp(headlight.intensity, 8, Time.deltaTime * 10);
					} else {
						headlight.intensity = Mathf.Lerp(headlight.intensity, 0, Time.deltaTime * 10);
					}
				}
				if (hornTime > 4) {
					carBody.audio.Play();
					hornTime = 0;
				}
			}
		} else {
			// Once the car is clear, the horn cycle restarts from zero the next time it is
			// blocked.
			hornTime = 0;
			brake = false;
			foreach (Light headlight in frontLights) {
				headlight.intensity = Mathf.Lerp(headlight.intensity, 0, Time.deltaTime * 5);
			}
		}
		// Six rays in hitFront's local space. Origins cycle through x = -10, 0 and 10
		// (Repeat(i,3)-1 times 10). Rays 0 to 2 point mostly ahead (lengths 2, 3, 2). Rays 3 to 5
		// splay by ±1.5 sideways (lengths 6, 3, 6). For example, ray 3 starts at x = -10 and
		// points along (-1.5, 0, 6) for 6 units.
		float rayLength = 0;
		float raySideways = 0;
		int rayIndex = 0;
		while (rayIndex < 6) {
			if (rayIndex == 0) {
				raySideways = -0.3f;
				rayLength = 2;
			}
			if (rayIndex == 1) {
				raySideways = 0;
				rayLength = 3;
			}
			if (rayIndex == 2) {
				raySideways = 0.3f;
				rayLength = 2;
			}
			if (rayIndex == 3) {
				raySideways = -1.5f;
				rayLength = 6;
			}
			if (rayIndex == 4) {
				raySideways = 0;
				rayLength = 3;
			}
			if (rayIndex == 5) {
				raySideways = 1.5f;
				rayLength = 6;
			}
			// Only hits tagged "car" count. For a parked car, ray 3 eases steerEvent toward +50
			// degrees (right), ray 5 toward -50, and ray 4 brakes. For a car that is not parked,
			// only rays 0 to 2 brake.
			if (Physics.Raycast(hitFront.TransformPoint((Mathf.Repeat(rayIndex, 3) - 1) * 10, 0, 0), hitFront.TransformDirection(raySideways, 0, rayLength), out carHit, rayLength) && carHit.transform.tag == "car") {
				if (carHit.transform.GetComponent<CarController>().parkingDone) {
					if (rayIndex == 3) {
						steerEvent = Mathf.SmoothStep(steerEvent, 50, 0.4f);
					} else {
						if (rayIndex == 4) {
							brake = true;
						} else {
							if (rayIndex == 5) {
								steerEvent = Mathf.SmoothStep(steerEvent, -50, 0.4f);
							}
						}
					}
				} else {
					if (rayIndex == 0 || rayIndex == 1 || rayIndex == 2) {
						brake = true;
					}
				}
			}
			rayIndex++;
		}
        AIWayPoints();
        // Heading to the offset target, in degrees. For next_point at local (0, 0, 10) with
        // sideLength 2.5, atan2(2.5, 10) ≈ 14°.
        targetAngle = Mathf.Atan2(transform.InverseTransformPoint(next_point.position).x + sideLength,transform.InverseTransformPoint(next_point.position).z);
        targetAngle *= Mathf.Rad2Deg;
        targetAngle = Mathf.Clamp(targetAngle + steerEvent,-65,65);
        // steer is a fraction where 60 degrees equals 1, so the ±65 clamp allows about ±1.08. In
        // the example, steer eases toward 0.234, which is about 7 degrees of wheel angle at
        // maxSteer 30.
        steer = Mathf.SmoothStep(steer,targetAngle/60,steerSpeed/10);
    }

    /// <summary>
    /// Advances currentPoint once the front probe is close enough to next_point. It then reads the
    /// current point to set pointspeed and choose the following target, and finally updates the
    /// brake lights.
    /// </summary>
    private void AIWayPoints()
	{
		if(next_point)
		{
			// The parked position counts as reached only after an arrival made while parking has
			// set nextPark. The car then stays parked until parkPoint's CarWay Timer has run down
			// to 0.
			if(parking == true && Vector3.Distance(hitLeft.TransformPoint(0,0,-50),currentPoint.position) < sideLength && nextPark == true)
			{

				brake = true;
				parkingDone = true;

				if( parkPoint.GetComponent<CarWay>().Timer == 0 )
				{
					parking = false;
					parkingDone = false;
					nextPark = false;
				}

			}
			// The arrival radius is the junction's stopDistance, sideLength while parking, and 4
			// otherwise.
			if(next_point.GetComponent<CarWays>())
			{
				nextPointDistance = next_point.GetComponent<CarWays>().stopDistance;
			}else{
				if( parking == true )
				{
					nextPointDistance = sideLength;
				}else{
					nextPointDistance = 4;
				}
			}

			// Checking next_point != currentPoint stops the same point from triggering again.
			// While parking, the first arrival sets nextPark, and an arrival after parkingDone
			// ends parking.
			if (Vector3.Distance(hitFront.position, next_point.position) < nextPointDistance && next_point != currentPoint)
			{
				currentPoint = next_point;

				if(parking == true)
				{
					nextPark = true;

					if(parkingDone == true)
					{
						parking = false;
						nextPark = false;
						parkingDone = false;
					}
				}
			}

		}

		if (currentPoint != null)
		{

			// At a junction, a branch is chosen once per visit; waysActive is cleared again at the
			// next lane point. randomPark is 0 or 1, and only 1 lets the car take a parking spot
			// later on.
			if(currentPoint.GetComponent<CarWays>())
			{
				pointspeed = 10 ;
				CarWays Ways = currentPoint.GetComponent<CarWays>();
				
				if (waysActive == false)
				{
					next_point = RandomWay(next_point,Ways.ways); 
					randomPark = Random.Range(0,2);
					waysActive = true;
				}

			}else{
				CarWay Way = currentPoint.GetComponent<CarWay>();

				// A stop applies only when myStatue differs from the point's current direction, so
				// it holds traffic one way only.
				if ((Way.current == "next" && myStatue == "before" || Way.current == "before" && myStatue == "next") && Way.stop)
				{
					pointspeed = 0;
				}else{
					
					// Clearing parkTheCar stops later cars passing this point from parking there
					// too. The offset becomes 2.5 for a car already running on a side lane
					// (sideLength > 1) and 0 otherwise.
					if (Way.parkTheCar && randomPark == 1)
					{
						pointspeed = Way.speed/10;
						parkPoint = currentPoint;
					
						if(parking == false)
						{
							if(sideLength > 1)
							{
								sideLength = 2.5f;
							}else{
								sideLength = 0;
							}
						}

						Way.parkTheCar = false;
						parking = true;
					}else{
						pointspeed = Way.speed;
					}
				}
				
				// wayPoint2 remembers the point the car came from, so RandomWay can avoid sending
				// it back the same way.
				if(wayMove == WayMove.Right){
					
					wayPoint2 = currentPoint;
					next_point = Way.way_next;
					
				}
				else if(wayMove == WayMove.Left){
					
					wayPoint2 = currentPoint;
					next_point = Way.way_before;
				}
				waysActive = false;
			}
		}
		
		// Brake lights light up when braking or when pointspeed is below 1, except while parking.
		// Otherwise they fade out, moving 10% of the way each frame.
		foreach (Light brakeLight in brakeLights){
			if (brake == true || pointspeed < 1){
				if (parking == false){
					brakeLight.intensity  = Mathf.Lerp(brakeLight.intensity,8,0.1f );
				}else{
					brakeLight.intensity  = Mathf.Lerp(brakeLight.intensity,0,0.1f );
				}
			} else {
				brakeLight.intensity  = Mathf.Lerp(brakeLight.intensity,0,0.1f );
			}			
		}
	}

	/// <summary>
	/// Picks branch 1 to ways at the current junction. If the roll lands on the branch equal to
	/// wayPoint2, it is remapped (1→2, 2→1, 3→2, 4→3). For example, with 3 ways, a roll of 3 where
	/// way3 is the point the car came from gives branch 2.
	/// </summary>
	private Transform RandomWay(Transform wayPoint , int ways)
	{
		if(wayActive == false)
		{
			if( ways == 1 )
			{
				waysRandom = 1;
				wayActive = true;
			}else{
				// With integer arguments the upper bound is excluded, so the result lies in
				// 1..ways.
				waysRandom = Random.Range(1,ways+1);

				if(waysRandom == 1 && currentPoint.GetComponent<CarWays>().way1 == wayPoint2){
				   waysRandom = 2;
				   wayActive = true;
				}
				if(waysRandom == 2 && currentPoint.GetComponent<CarWays>().way2 == wayPoint2){
					waysRandom = 1;
					wayActive = true;
				}
				if(waysRandom == 3 && currentPoint.GetComponent<CarWays>().way3 == wayPoint2){
					waysRandom = 2;
					wayActive = true;
				}
				if(waysRandom == 4 && currentPoint.GetComponent<CarWays>().way4 == wayPoint2){
					waysRandom = 3;
					wayActive = true;
				}

			}
		}

		CarWays Way = currentPoint.GetComponent<CarWays>();
	
		if(waysRandom == 1)
		{
			// A Side branch puts the car 3 to 3.5 units off the line; other branches keep it
			// within ±0.5.
			if( Way.way1Mode == (int)CarWays.WayMode.Side ){
				sideLength = Random.Range(3,3.5f);
			}else{
				sideLength = Random.Range(-0.5f, 0.5f);
			}

			// Branch object names must parse as integers, or int.Parse throws. A name above 1
			// makes the car follow way_before, and any other name makes it follow way_next.
			if( int.Parse(Way.way1.name) > 1 ){
				wayMove = WayMove.Left;
			}else{
				wayMove = WayMove.Right;
			}
			
			wayPoint = Way.way1;
			myStatue = Way.way1.GetComponent<CarWay>().current;
			wayActive = false;

		}else if(waysRandom == 2)
		{
			if( Way.way2Mode == (int)CarWays.WayMode.Side ){
				sideLength = Random.Range(3,3.5f);
			}else{
				sideLength = Random.Range(-0.5f, 0.5f);
			}

			if( int.Parse(Way.way2.name) > 1 ){
				wayMove = WayMove.Left;
			}else{
				wayMove = WayMove.Right;
			}

			wayPoint = Way.way2;
			myStatue = Way.way2.GetComponent<CarWay>().current;
			wayActive = false;

		}else if(waysRandom == 3)
		{
			if( Way.way3Mode == (int)CarWays.WayMode.Side ){
				sideLength = Random.Range(3,3.5f);
			}else{
				sideLength = Random.Range(-0.5f, 0.5f);
			}

			if( int.Parse(Way.way3.name) > 1 ){
				wayMove = WayMove.Left;
			}else{
				wayMove = WayMove.Right;
			}

			wayPoint = Way.way3;
			myStatue = Way.way3.GetComponent<CarWay>().current;
			wayActive = false;

		}else if(waysRandom == 4)
		{
			if( Way.way4Mode == (int)CarWays.WayMode.Side ){
				sideLength = Random.Range(3,3.5f);
			}else{
				sideLength = Random.Range(-0.5f, 0.5f);
			}

			if( int.Parse(Way.way4.name) > 1 ){
				wayMove = WayMove.Left;
			}else{
				wayMove = WayMove.Right;
			}

			wayPoint = Way.way4;
			myStatue = Way.way4.GetComponent<CarWay>().current;
			wayActive = false;

		}

		// If no branch matched, the previous wayPoint is returned unchanged.
		return wayPoint;
	}

	/// <summary>
	/// Uses the steer, brake and pointspeed values that Update chose, and moves each visual wheel
	/// to follow its collider.
	/// </summary>
	void FixedUpdate() {
		float           delta  = Time.fixedDeltaTime;
		float           motorRpm = 0;
		foreach( var wheel in wheels) {	
			var col = wheel.col;
			if (wheel.motor) {
                motorRpm += col.rpm;      
			}
			
			// rpm times 6 gives degrees per second. For example, 100 rpm over a 0.02 s step adds
			// 12 degrees.
			wheel.rotation = Mathf.Repeat( wheel.rotation + delta * col.rpm * 360.0f / 60.0f, 360.0f );
			wheel.transform.localRotation = Quaternion.Euler(wheel.rotation, col.steerAngle,0 );
			
			var pos = wheel.transform.localPosition;
				WheelHit hit;
			if (col.GetGroundHit(out hit)) {
				// On contact, the wheel is lowered by its height above the hit point along the
				// car's up axis, minus the radius, so it rests on the ground. In the air it hangs
				// at full suspension travel.
				pos.y -= Vector3.Dot(wheel.transform.position - hit.point, transform.up) - col.radius;
			} else {
				pos.y = wheel.startPos.y - suspensionDistance;
			}
			wheel.transform.localPosition = pos;
		}
		
		foreach( var wheel in wheels) {	
			var col = wheel.col;
			if (wheel.motor) {
                // Torque scales with point speed: a Way.speed of 10 gives 300. Without a stop or
                // brake, the brake torque equals the wheel's own rpm, so drag grows with speed.
                col.motorTorque = pointspeed*30;
			}
			if (pointspeed < 1 || brake){
				col.brakeTorque =  1000;
			} else {
				col.brakeTorque = (col.rpm);
			}
			
			col.steerAngle = steer * wheel.maxSteer;
		}

		if (audioSource != null)
		{
			// Pitch is 1 plus the summed motor-wheel rpm over 1000, kept between 1 and 10. Two
			// motor wheels at 300 rpm give 1.6.
			float pitch = Mathf.Clamp(1.0f + motorRpm / 1000.0f, 1.0f, 10f);
		    audioSource.pitch = pitch;

			if (	parkingDone == true )
			{
				audioSource.volume = Mathf.MoveTowards(audioSource.volume,0, 0.2f);
			}else{
				audioSource.volume = Mathf.MoveTowards(audioSource.volume,1, 0.2f);
			}
		}
	}
}
