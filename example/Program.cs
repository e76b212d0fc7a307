// The start: does the engine's part for the game's scenes. It builds the objects a scene holds
// (Scenes.cs), plays them on the UnityEngine stand-in and prints what the game shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	const string Usage = "usage: dotnet run --project example -- track1 NAME LAPS | track2 NAME LAPS | traffic SECONDS";
	const float Cap = 600;

	public static int Main(string[] args)
	{
		if (args.Length == 3 && (args[0] == "track1" || args[0] == "track2") && int.TryParse(args[2], out int laps))
			PlayTrack(args[0] == "track1" ? 1 : 2, args[1], laps);
		else if (args.Length == 2 && args[0] == "traffic" && float.TryParse(args[1], out float seconds))
			PlayTraffic(seconds);
		else
		{
			Console.WriteLine(Usage);
			return 1;
		}
		return 0;
	}

	static float frameTime;

	static void Say(string line) => Console.WriteLine($"[{frameTime,6:0.00} s] {line}");

	static void Frame()
	{
		frameTime = Time.time;
		Engine.Play(Time.fixedDeltaTime);
	}

	static void PlayTrack(int which, string name, int laps)
	{
		Engine.Clear();
		// What the game's menu stores.
		PlayerPrefs.SetString("Saved Name", name);
		PlayerPrefs.SetInt("flag0", laps);
		Scenes.Track track = Scenes.BuildTrack(which);
		Input.SetAxis("Vertical", 1);
		int[] playerLaps = Scenes.Get<int[]>(track.rank, "laps");
		float[] angle = track.racers.Select(r => Mathf.Atan2(r.transform.position.z, r.transform.position.x)).ToArray();
		int lit = 0;
		while (Time.time < Cap && Time.timeScale > 0 && (which == 1 || playerLaps[0] < laps))
		{
			Frame();
			int now = track.lights.Count(l => l.activeSelf);
			if (now != lit) Say(now > 0 ? $"lights: {now} on" : "lights out: go");
			lit = now;
			// The host's physics: a racer whose wheels have motor torque moves along the loop,
			// each at a pace of its own that changes over time, so the order changes.
			for (int i = 0; i < track.racers.Length; i++)
			{
				if (track.racers[i].GetComponent<VehicleControl>().frontWheels[0].motorTorque <= 0) continue;
				float pace = 16 + i % 4 * 2 + 6 * (float)Math.Sin(Time.time * (0.15 + 0.03 * i) + i);
				angle[i] += pace * Time.deltaTime / Scenes.TrackRadius;
				track.racers[i].transform.position = Scenes.OnTrack(angle[i]);
			}
		}
		Engine.Play(Time.fixedDeltaTime);
		Console.WriteLine($"results ({(which == 1 ? "first" : "second")} track):");
		Console.WriteLine("points  name          number  laps");
		GUIText[][] rows = new[] { "points", "names", "carnmb", "lapno" }.Select(f => Scenes.Get<GUIText[]>(track.result, f)).ToArray();
		for (int k = 0; k < track.racers.Length; k++)
			Console.WriteLine($"{rows[0][k].text,6}  {rows[1][k].text,-12}  {rows[2][k].text,6}  {rows[3][k].text,4}");
		Console.WriteLine("total laps: " + Scenes.Get<GUIText>(track.result, which == 1 ? "totalap" : "totallaps").text);
		Console.WriteLine("time: " + Scenes.Get<GUIText>(track.result, which == 1 ? "totaltime" : "time").text);
		Console.WriteLine("paused: " + (Time.timeScale == 0 ? "yes" : "no"));
	}

	static void PlayTraffic(float seconds)
	{
		Engine.Clear();
		GameObject aiCar = Scenes.CarPrefab();
		CarWays junction = Scenes.BuildLoop(aiCar);
		junction.traffic = true;
		junction.TrafficTime = 6;
		junction.TrafficWays1 = new[] { junction.way1 };
		junction.TrafficWays2 = new[] { junction.way2 };
		// The player stands on the road.
		Transform player = new GameObject("Player").transform;
		player.position = new Vector3(31.5f, 0, 30);
		GameObject panel = new GameObject("ArrowPanel");
		panel.AddComponent<Renderer>();
		panel.AddComponent<ArrowPanelAnimation>().StartAnimation = true;

		var ids = new Dictionary<CarController, string>();
		var reached = new Dictionary<CarController, Transform>();
		var braked = new HashSet<CarController>();
		var honked = new HashSet<CarController>();
		int phase = 0;
		while (Time.time < seconds - 1e-3)
		{
			Frame();
			if (junction.TrafficNumber != phase) Say($"junction: set {phase = junction.TrafficNumber} released");
			foreach (CarController car in Engine.All<CarController>())
			{
				if (!ids.ContainsKey(car)) Say($"{ids[car] = "car " + (ids.Count + 1)} appears at {car.transform.position}");
				string id = ids[car];
				if (car.currentPoint != (reached.TryGetValue(car, out Transform last) ? last : null))
					Say($"{id} reaches point {car.currentPoint.name}");
				reached[car] = car.currentPoint;
				WheelCollider[] wheels = car.transform.Cast<Transform>().Select(t => t.GetComponent<WheelCollider>()).Where(w => w).ToArray();
				bool held = wheels[0].brakeTorque >= 1000;
				if (held && braked.Add(car))
					Say(id + (Vector3.Distance(car.hitFront.position, player.position) < 2 ? " brakes before the player"
						: car.currentPoint.GetComponent<CarWay>() && car.currentPoint.GetComponent<CarWay>().stop ? " waits at the held junction" : " brakes"));
				if (!held) braked.Remove(car);
				if (car.carBody.audio.isPlaying && honked.Add(car)) Say(id + " sounds its horn");
				// The host's physics: a car whose wheels are not fully braked rolls at the motor
				// torque's pace (30 a unit per second) and turns with its front wheels.
				if (held) continue;
				float speed = wheels.Max(w => w.motorTorque) / 30, step = speed * Time.deltaTime;
				float yaw = car.transform.eulerAngles.y + step * (float)Math.Tan(wheels[0].steerAngle / Mathf.Rad2Deg) / 2.4f * Mathf.Rad2Deg;
				car.transform.rotation = Quaternion.Euler(0, yaw, 0);
				car.transform.position = car.transform.TransformPoint(0, 0, step);
			}
			if (Time.time % 5 < 0.01f) Say($"arrow panel offset: {panel.GetComponent<Renderer>().material.mainTextureOffset.x:0.00}");
		}
	}
}
