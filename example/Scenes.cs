// The objects, components and inspector settings that the game's scenes hold, built in code.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public const float TrackRadius = 50;

	// Sets an inspector field by name.
	public static void Set(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);

	public static T Get<T>(object target, string field) => (T)target.GetType().GetField(field).GetValue(target);

	// Points each inspector field of the component at the part of its type.
	public static void Link(Component component, params Component[] parts)
	{
		foreach (var f in component.GetType().GetFields())
		{
			Component part = parts.FirstOrDefault(f.FieldType.IsInstanceOfType);
			if (part != null) f.SetValue(component, part);
		}
	}

	public static GameObject Body(string name, string tag, Vector3 position, float radius, bool trigger = false)
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.position = position;
		var collider = go.AddComponent<SphereCollider>();
		collider.radius = radius;
		collider.isTrigger = trigger;
		return go;
	}

	public static GameObject Child(GameObject parent, string name, Vector3 local)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = local;
		return go;
	}

	public static Vector3 OnTrack(float angle) => new Vector3(TrackRadius * (float)Math.Cos(angle), 0, TrackRadius * (float)Math.Sin(angle));

	public class Track
	{
		public GameObject[] racers, lights;
		public Component rank, result;
	}

	// A racing track: 8 racers on the first, 11 on the second, three lap gates on a closed loop, a
	// points gate, the start lights and the results board.
	public static Track BuildTrack(int which)
	{
		bool first = which == 1;
		int count = first ? 8 : 11;
		var track = new Track();
		track.rank = new GameObject("Rank").AddComponent(first ? typeof(Rank) : typeof(rank2));
		Type[] gateTypes = first ? new[] { typeof(checkpoint1), typeof(checkpoint2), typeof(checkpoint3) }
			: new[] { typeof(checkpointa1), typeof(checkpointa2), typeof(checkpointa3) };
		Component[] gates = gateTypes.Select((t, i) => Body("Gate" + (i + 1), "Untagged", OnTrack(i * 2.1f), 3, true).AddComponent(t)).ToArray();
		Link(gates[0], gates[1], gates[2], track.rank);
		Link(Body("Points", "Untagged", OnTrack(1), 3, true).AddComponent(first ? typeof(countpoint) : typeof(count2)), track.rank);

		track.lights = Enumerable.Range(1, 5).Select(k => new GameObject("Light" + k)).ToArray();
		foreach (GameObject light in track.lights) light.SetActive(false);
		Component timer = new GameObject("Timer").AddComponent(first ? typeof(timer) : typeof(timer2));
		Set(timer, "time1", 8);
		for (int k = 1; k <= 5; k++) Set(timer, "sprite" + k, track.lights[k - 1]);

		track.racers = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			string name = i == 0 ? "Car" : "AI" + i;
			GameObject racer = track.racers[i] = Body(name, i == 0 ? "car" : name, OnTrack(-0.1f - 0.03f * i), 1);
			var control = racer.AddComponent<VehicleControl>();
			WheelCollider Wheel(float x, float z) => Child(racer, "Wheel", new Vector3(x, 0, z)).AddComponent<WheelCollider>();
			control.frontWheels = new[] { Wheel(0.8f, 1.2f), Wheel(-0.8f, 1.2f) };
			control.backWheels = new[] { Wheel(0.8f, -1.2f), Wheel(-0.8f, -1.2f) };
			if (i > 0) racer.AddComponent<respawn>().enabled = false;
		}

		track.result = new GameObject("Results").AddComponent(first ? typeof(result) : typeof(result2));
		Link(track.result, track.rank, timer);
		GUIText[] Rows(string field) => Enumerable.Range(0, count).Select(k => new GameObject(field + k).AddComponent<GUIText>()).ToArray();
		foreach (string field in new[] { "points", "names", "carnmb", "lapno" }) Set(track.result, field, Rows(field));
		Set(track.result, first ? "totalap" : "totallaps", new GameObject("TotalLaps").AddComponent<GUIText>());
		Set(track.result, first ? "totaltime" : "time", new GameObject("TotalTime").AddComponent<GUIText>());
		Set(track.result, "nametemp", new string[count]);
		return track;
	}

	// An AI traffic car, as the aiCar prefab: body, wheels, probes, lights, horn and colliders.
	public static GameObject CarPrefab()
	{
		GameObject car = Body("AICar", "car", Vector3.zero, 1);
		car.AddComponent<Rigidbody>();
		car.AddComponent<AudioSource>();
		var controller = car.AddComponent<CarController>();
		controller.wheelFR = Child(car, "FR", new Vector3(0.8f, 0, 1.2f)).transform;
		controller.wheelFL = Child(car, "FL", new Vector3(-0.8f, 0, 1.2f)).transform;
		controller.wheelBR = Child(car, "BR", new Vector3(0.8f, 0, -1.2f)).transform;
		controller.wheelBL = Child(car, "BL", new Vector3(-0.8f, 0, -1.2f)).transform;
		GameObject body = Child(car, "Body", Vector3.zero);
		body.AddComponent<Renderer>();
		body.AddComponent<AudioSource>();
		controller.carBody = body.transform;
		controller.hitFront = Child(car, "HitFront", new Vector3(0, 0, 2)).transform;
		controller.hitRight = Child(car, "HitRight", new Vector3(1, 0, 1.5f)).transform;
		controller.hitLeft = Child(car, "HitLeft", new Vector3(-1, 0, 1.5f)).transform;
		controller.brakeLights = new[] { Child(car, "BrakeLight", new Vector3(0, 0, -2)).AddComponent<Light>() };
		controller.frontLights = new[] { Child(car, "FrontLight", new Vector3(0, 0, 2)).AddComponent<Light>() };
		GameObject collider = Child(car, "Collider", Vector3.zero);
		collider.tag = "carcollider";
		collider.AddComponent<SphereCollider>().radius = 0.8f;
		return Engine.Prefab(car);
	}

	// A road of CarWay points under a CarPaths object, its two ends joined to a junction.
	public static CarWays BuildRoad(GameObject aiCar, Vector3 junction, params Vector3[] points)
	{
		var paths = new GameObject("Road").AddComponent<CarPaths>();
		for (int i = 0; i < points.Length; i++) Child(paths.gameObject, (i + 1).ToString(), points[i]);
		Engine.DrawGizmos();
		var ways = new GameObject("Junction").AddComponent<CarWays>();
		ways.transform.position = junction;
		ways.ways = 2;
		ways.aiCar = aiCar;
		ways.way1 = paths.transform.Find("1");
		ways.way2 = paths.transform.Find(points.Length.ToString());
		ways.way1.GetComponent<CarWay>().way_before = ways.transform;
		ways.way2.GetComponent<CarWay>().way_next = ways.transform;
		return ways;
	}

	// A closed road: nine points on a square whose two ends meet at the junction at the origin.
	public static CarWays BuildLoop(GameObject aiCar) => BuildRoad(aiCar, Vector3.zero, new Vector3(0, 0, 15), new Vector3(0, 0, 30),
		new Vector3(0, 0, 45), new Vector3(15, 0, 45), new Vector3(30, 0, 45), new Vector3(30, 0, 30), new Vector3(30, 0, 15),
		new Vector3(30, 0, 0), new Vector3(15, 0, 0));
}
