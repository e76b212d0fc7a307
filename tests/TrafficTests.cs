/*
 * Checks the traffic scripts: how the gizmo pass numbers and links path points, cars being made at
 * a branch point while the player is near, cars following the points and leaving the junction,
 * junction light phases, braking and the horn for the player, removing cars that are unseen and
 * far away, and which wheels the wheel drive powers. Each test clears the engine, makes a car
 * prefab and puts a Player at (500, 0, 500), out of range of the road, until a test moves it. Most
 * tests then build a looped road with one junction through Scenes.BuildLoop and find its points by
 * number through Point.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests
{
	/// <summary>
	/// aiCar is the prefab every placed or spawned car is copied from, so a change to it affects
	/// cars made later.
	/// </summary>
	readonly GameObject aiCar, player;
	CarWays junction;

	public TrafficTests()
	{
		Engine.Clear();
		aiCar = Scenes.CarPrefab();
		player = new GameObject("Player");
		player.transform.position = new Vector3(500, 0, 500);
	}

	/// <summary>
	/// Road points are children of Road named by number, 1 to 9 on the loop.
	/// </summary>
	Transform Point(int n) => GameObject.Find("Road").transform.Find(n.ToString());

	// A car placed as CarWay.CreateCar leaves it.
	CarController Place(Transform at, Transform next, string statue)
	{
		// Gives the car the point it stands at, the point it heads for and its direction label,
		// before or next, and turns it to face the next point.
		var car = (GameObject)Object.Instantiate(aiCar, at.position, Quaternion.identity);
		car.transform.LookAt(next);
		CarController c = car.GetComponent<CarController>();
		(c.currentPoint, c.next_point, c.myStatue) = (at, next, statue);
		return c;
	}

	/// <summary>
	/// Motor torque of each direct child that has a WheelCollider, in child order (front pair, then
	/// back pair); children without one are dropped by the object's truth test.
	/// </summary>
	static float[] Torques(CarController c) => c.transform.Cast<Transform>().Select(t => t.GetComponent<WheelCollider>()).Where(w => w).Select(w => w.motorTorque).ToArray();
	/// <summary>
	/// Only the first child named WheelCollider is read, and it stands for the car's brake.
	/// </summary>
	static float Brake(CarController c) => c.transform.Find("WheelCollider").GetComponent<WheelCollider>().brakeTorque;

	[Fact]
	public void TheGizmoPassNumbersAndLinksThePathAndAwakeTurnsAndLabelsItsPoints()
	{
		var paths = new GameObject("Path").AddComponent<CarPaths>();
		Transform[] points = new[] { "a", "b", "c" }.Select((n, i) => Scenes.Child(paths.gameObject, n, new Vector3(0, 0, 10 * i)).transform).ToArray();
		Engine.DrawGizmos();
		Engine.DrawGizmos();
		// After two gizmo passes each point has a CarWay, is renamed by its place and links to the
		// points on either side; the ends link to null.
		CarWay[] ways = points.Select(p => p.GetComponent<CarWay>()).ToArray();
		Assert.Equal(new[] { "1", "2", "3" }, points.Select(p => p.name));
		Assert.Equal(new[] { "2", "3", null }, ways.Select(w => w.way_next?.name));
		Assert.Equal(new[] { null, "1", "2" }, ways.Select(w => w.way_before?.name));
		Object.Destroy(paths.gameObject);

		// On the loop with way2Mode Center, one frame labels points 1 to 8 before and 9 next, and
		// turns point 1 to face point 2: a point one unit ahead of it is exactly one unit closer
		// to point 2.
		junction = Scenes.BuildLoop(aiCar);
		junction.way2Mode = (int)CarWays.WayMode.Center;
		Engine.Play(0.02f);
		Assert.Equal(new[] { "before", "before", "before", "before", "before", "before", "before", "before", "next" },
			Enumerable.Range(1, 9).Select(n => Point(n).GetComponent<CarWay>().current));
		Assert.Equal(Vector3.Distance(Point(1).position, Point(2).position) - 1, Vector3.Distance(Point(1).TransformPoint(0, 0, 1), Point(2).position), 3);
		Assert.Equal((1, 2), (Point(1).GetComponent<CarWay>().mode, Point(9).GetComponent<CarWay>().mode));
	}

	[Fact]
	public void ABranchPointMakesACarWhileThePlayerIsInRangeAndAgainOnlyWhenItsTimerRunsDown()
	{
		junction = Scenes.BuildLoop(aiCar);
		// At (-60, 0, 15) the player is in range of the branch at point 1.
		player.transform.position = new Vector3(-60, 0, 15);
		Engine.Play(0.02f);
		CarController car = Assert.Single(Engine.All<CarController>());
		Assert.Equal(2, Vector3.Distance(car.transform.position, Point(1).position), 3);
		Assert.Same(Point(1), car.currentPoint);
		// randomStart picks the way out: 1 sends the car to the junction labelled next; anything
		// else sends it to point 2 labelled before.
		Assert.Equal(car.randomStart == 1 ? ("next", junction.transform) : ("before", Point(2)), (car.myStatue, car.next_point));
		RaceTests.PlayTo(2.95f);
		Assert.Single(Engine.All<CarController>());
		// The second car appears between 2.95 and 5.1 s; once the player is moved out of range, no
		// more come even after the timer has run down again.
		RaceTests.PlayTo(5.1f);
		Assert.Equal(2, Engine.All<CarController>().Count);
		player.transform.position = new Vector3(-200, 0, 15);
		RaceTests.PlayTo(12);
		Assert.Equal(2, Engine.All<CarController>().Count);
	}

	[Fact]
	public void ACarFollowsThePointsInItsDirectionAndLeavesTheJunctionByTheOtherBranch()
	{
		junction = Scenes.BuildLoop(aiCar);
		player.transform.position = new Vector3(-60, 0, 15);
		Engine.Play(0.02f);
		// The player is moved away after the first car, so only this car is on the road.
		player.transform.position = new Vector3(500, 0, 500);
		CarController car = Engine.All<CarController>()[0];
		for (int step = 0; step < 12; step++)
		{
			Transform from = car.currentPoint, to = car.next_point;
			// Moves the car so that its front sensor sits on the next point.
			car.transform.position += to.position - car.hitFront.position;
			Engine.Play(0.02f);
			Assert.Same(to, car.currentPoint);
			Assert.NotSame(from, car.next_point);
			CarWay way = to.GetComponent<CarWay>();
			// The new target is a neighbour of the point just reached, or one of the junction's
			// two branches when that point has no CarWay.
			Assert.Contains(car.next_point, way ? new[] { way.way_next, way.way_before } : new[] { junction.way1, junction.way2 }, ReferenceEqualityComparer.Instance);
		}
	}

	[Fact]
	public void JunctionPhasesStopTheOtherSetsAndHoldCarsLabelledOpposite()
	{
		junction = Scenes.BuildLoop(aiCar);
		(junction.traffic, junction.TrafficTime, junction.TrafficWays1, junction.TrafficWays2) = (true, 2, new[] { Point(1) }, new[] { Point(9) });
		CarController waiting = Place(Point(9), junction.transform, "before"), going = Place(Point(9), junction.transform, "next");
		RaceTests.PlayTo(1.9f);
		Assert.Equal((1, false, true), (junction.TrafficNumber, Point(1).GetComponent<CarWay>().stop, Point(9).GetComponent<CarWay>().stop));
		// Phase 1 stops set 2: the car labelled before at point 9 brakes with 1000, while the one
		// labelled next is not held.
		Assert.Equal((1000f, 0f), (Brake(waiting), Brake(going)));
		RaceTests.PlayTo(2.1f);
		Assert.Equal((2, true, false), (junction.TrafficNumber, Point(1).GetComponent<CarWay>().stop, Point(9).GetComponent<CarWay>().stop));
		Assert.Equal(0, Brake(waiting));
		RaceTests.PlayTo(4.1f);
		Assert.Equal(1, junction.TrafficNumber);
	}

	[Fact]
	public void ACarInTheJunctionAtAPhaseChangeHoldsEverySetUntilItLeaves()
	{
		junction = Scenes.BuildLoop(aiCar);
		(junction.traffic, junction.TrafficTime, junction.TrafficWays1, junction.TrafficWays2) = (true, 2, new[] { Point(1) }, new[] { Point(9) });
		// A carcollider body sitting in the junction at the moment the phase changes keeps both
		// sets stopped, and one frame after it is removed set 2 goes again.
		GameObject blocker = Scenes.Body("Blocker", "carcollider", Vector3.zero, 1);
		RaceTests.PlayTo(2.1f);
		Assert.Equal((2, true, true), (junction.TrafficNumber, Point(1).GetComponent<CarWay>().stop, Point(9).GetComponent<CarWay>().stop));
		Object.Destroy(blocker);
		Engine.Play(0.02f);
		Assert.False(Point(9).GetComponent<CarWay>().stop);
	}

	[Fact]
	public void ACarBrakesForThePlayerInFrontAndSoundsItsHornAfterFourSeconds()
	{
		junction = Scenes.BuildLoop(aiCar);
		CarController car = Place(Point(2), Point(3), "before");
		Engine.Play(0.04f);
		Assert.Equal(0, Brake(car));
		// The player is placed on the car's front sensor at about 0.08 s, so the horn is due four
		// seconds later, at about 4.08 s, between the two checks below.
		player.transform.position = car.hitFront.position;
		Engine.Play(0.04f);
		Assert.Equal(1000, Brake(car));
		RaceTests.PlayTo(3.95f);
		Assert.False(car.carBody.audio.isPlaying);
		RaceTests.PlayTo(4.1f);
		Assert.True(car.carBody.audio.isPlaying);
	}

	// With no Player in the scene, nothing is removed and the cars drive on.
	[Theory, InlineData(true), InlineData(false)]
	public void ACarOutOfSightAndAwayFromThePlayerIsRemoved(bool playerInScene)
	{
		if (!playerInScene) Object.Destroy(player);
		junction = Scenes.BuildLoop(aiCar);
		CarController seen = Place(Point(2), Point(3), "before"), unseen = Place(Point(4), Point(5), "before");
		// The hidden car is removed only when a Player exists; the visible one stays either way.
		unseen.carBody.renderer.isVisible = false;
		Engine.Play(0.04f);
		Assert.True(seen);
		Assert.Equal(playerInScene, !unseen);
		// The default wheel drive gives 300 to the two front wheels, the same as the Front case
		// below.
		Assert.Equal(new[] { 300f, 300f, 0, 0 }, Torques(seen));
	}

	[Theory]
	[InlineData(JWheelDrive2.Front, 300, 0)]
	[InlineData(JWheelDrive2.Back, 0, 300)]
	[InlineData(JWheelDrive2.All, 300, 300)]
	public void TheWheelDriveChoosesTheWheelsThatGetMotorTorque(JWheelDrive2 drive, float front, float back)
	{
		junction = Scenes.BuildLoop(aiCar);
		// Set on the prefab before Place, so the new car gets this drive.
		aiCar.GetComponent<CarController>().wheelDrive = drive;
		CarController car = Place(Point(2), Point(3), "before");
		Engine.Play(0.04f);
		Assert.Equal(new[] { front, front, back, back }, Torques(car));
	}
}
