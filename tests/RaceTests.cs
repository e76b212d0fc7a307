/*
 * Runs the race scripts one frame at a time through Engine and checks what they do: the start
 * lights and when the racers are let go, lap counting through the gates, the pause at the lap
 * target, points and ranking, the results board, driving input, respawn and the scrolling arrow
 * panel. Each test builds a track with Scenes.BuildTrack after writing the lap target to
 * PlayerPrefs. It reads the race components' private state through Scenes.Get. Timed events are
 * checked just before and just after the expected moment, such as k + 0.95 and k + 1.05, so a
 * check does not hang on exact frame edges.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RaceTests
{
	/// <summary>
	/// xUnit makes a new RaceTests for every test, so each test starts from a cleared engine; the
	/// engine is shared static state, which is why parallel runs are turned off for the assembly.
	/// </summary>
	public RaceTests() => Engine.Clear();

	/// <summary>
	/// Plays the gap between the target and the current clock, so tests can name absolute moments;
	/// with Time.time at 1.05, PlayTo(1.95f) plays 0.9 seconds.
	/// </summary>
	internal static void PlayTo(float time) => Engine.Play(time - Time.time);

	// A track as the game's menu leaves it: the lap target is set.
	static Scenes.Track Track(int which, int lapTarget = 99)
	{
		// flag0 holds the lap target that the race reads; the default of 99 keeps lap tests from
		// reaching it and pausing the game.
		PlayerPrefs.SetInt("flag0", lapTarget);
		return Scenes.BuildTrack(which);
	}

	// The racer leaves whatever it touches, then comes into the named gate.
	static void Enter(string racer, string gate)
	{
		Transform t = GameObject.Find(racer).transform;
		// One frame parked high above the track takes the racer out of every gate, so the move
		// that follows counts as a new entry even into the gate it was just in.
		t.position = new Vector3(0, 100, 0);
		Engine.Play(0.02f);
		t.position = GameObject.Find(gate).transform.position;
		Engine.Play(0.02f);
	}

	/// <summary>
	/// Every case runs on both tracks.
	/// </summary>
	[Theory, InlineData(1), InlineData(2)]
	public void StartLightsComeOnOneASecondThenReleaseTheRacers(int which)
	{
		Scenes.Track track = Track(which);
		// Light k comes on at second k + 1, so light 1 comes on at 2 s and light 5 at 6 s; only
		// the fifth light sets go on every racer.
		for (int k = 1; k <= 5; k++)
		{
			PlayTo(k + 0.95f);
			Assert.Equal(k - 1, track.lights.Count(l => l.activeSelf));
			PlayTo(k + 1.05f);
			Assert.Equal(k, track.lights.Count(l => l.activeSelf));
			Assert.True(track.lights[k - 1].activeSelf);
			Assert.All(track.racers, r => Assert.Equal(k == 5, r.GetComponent<VehicleControl>().go));
		}
		PlayTo(7.05f);
		Assert.DoesNotContain(track.lights, l => l.activeSelf);
		PlayTo(9.95f);
		// The first racer is left out; the others get respawn switched on between 9.95 and 10.05
		// s.
		Assert.All(track.racers.Skip(1), r => Assert.False(r.GetComponent<respawn>().enabled));
		PlayTo(10.05f);
		Assert.All(track.racers.Skip(1), r => Assert.True(r.GetComponent<respawn>().enabled));
	}

	/// <summary>
	/// Each case pairs a racer with its slot in the laps array: 0 for the player's Car, and AI7 and
	/// AI10 take their own number.
	/// </summary>
	[Theory, InlineData(1, "Car", 0), InlineData(1, "AI7", 7), InlineData(2, "AI10", 10)]
	public void ALapCountsOnceGateOneThenGatesTwoAndThreeArePassed(int which, string racer, int index)
	{
		int[] laps = Scenes.Get<int[]>(Track(which).rank, "laps");
		// The first Gate2 comes before any Gate1 and counts for nothing; after Gate1, Gate3 alone
		// leaves the lap open and the later Gate2 closes it, so gates two and three may come in
		// either order.
		Enter(racer, "Gate2");
		Enter(racer, "Gate1");
		Enter(racer, "Gate3");
		Engine.Play(0.02f);
		Assert.Equal(0, laps[index]);
		Enter(racer, "Gate2");
		Engine.Play(0.02f);
		Assert.Equal(1, laps[index]);
		// Without a new pass through Gate1, gates two and three add no second lap.
		Enter(racer, "Gate2");
		Enter(racer, "Gate3");
		Assert.Equal(1, laps[index]);
	}

	[Fact]
	public void GateOnePausesTheGameOnTheFrameThePlayerReachesTheLapTarget()
	{
		// With a target of 1, the first finished lap reaches it, and time scale 0 then stops the
		// clock.
		Track(1, 1);
		Enter("Car", "Gate1");
		Enter("Car", "Gate2");
		Assert.Equal(1, Time.timeScale);
		Enter("Car", "Gate3");
		Assert.Equal(0, Time.timeScale);
		float paused = Time.time;
		Engine.Play(1);
		Assert.Equal(paused, Time.time);
	}

	[Theory, InlineData(1, "AI3", 3), InlineData(2, "AI10", 10)]
	public void EachEntryOfThePointsGateScoresAndTheNextReRankPlacesThePlayer(int which, string rival, int index)
	{
		// cars holds each racer's points and ranking holds the player's place.
		Component rank = Track(which).rank;
		int[] cars = Scenes.Get<int[]>(rank, "cars");
		Enter("Car", "Points");
		Enter(rival, "Points");
		Enter(rival, "Points");
		PlayTo(1.05f);
		// One entry gives 1 point and two give 2, so the player is second at 1.05 s.
		Assert.Equal(1, cars[0]);
		Assert.Equal(2, cars[index]);
		Assert.Equal(2, Scenes.Get<int>(rank, "ranking"));
		// These raise the player to 3 points, but the ranking still reads 2 until the next
		// re-rank, which comes before 1.55 s; the rival then appears in second place in myrank as
		// its index plus one.
		Enter("Car", "Points");
		Enter("Car", "Points");
		Assert.Equal(2, Scenes.Get<int>(rank, "ranking"));
		PlayTo(1.55f);
		Assert.Equal(1, Scenes.Get<int>(rank, "ranking"));
		Assert.Equal(index + 1, Scenes.Get<int[]>(rank, "myrank")[1]);
	}

	[Theory, InlineData(1, "totalap", "totaltime"), InlineData(2, "totallaps", "time")]
	public void ResultsBoardListsTheRacersByPointsAndRunsTheClockFromSixSeconds(int which, string totalLaps, string clock)
	{
		PlayerPrefs.SetString("Saved Name", "Ann");
		Scenes.Track track = Track(which);
		// The arrays are the live ones, so writing them here changes what the board shows after
		// one frame.
		int[] cars = Scenes.Get<int[]>(track.rank, "cars"), laps = Scenes.Get<int[]>(track.rank, "laps");
		cars[0] = 2;
		cars[2] = 5;
		laps[0] = 1;
		laps[2] = 3;
		Engine.Play(0.02f);
		string Row(int k) => string.Join(" ", new[] { "points", "names", "carnmb", "lapno" }.Select(f => Scenes.Get<GUIText[]>(track.result, f)[k].text));
		// Rows are sorted by points, most first: racer 2 with 5 points heads the board, the player
		// with 2 comes next, and a racer with 0 points comes after.
		Assert.Equal("5 S. Blaine 13 3", Row(0));
		Assert.Equal("2 Ann 6 1", Row(1));
		Assert.Equal("0 D. Breaker 22 0", Row(2));
		Assert.Equal("1", Scenes.Get<GUIText>(track.result, totalLaps).text);
		GUIText time = Scenes.Get<GUIText>(track.result, clock);
		// The clock stays empty until 6 s and counts from there as minutes and seconds: at 66.05
		// s, 60.05 seconds have run, which shows as 01:00.
		PlayTo(5.95f);
		Assert.Equal("", time.text);
		PlayTo(66.05f);
		Assert.Equal("01:00", time.text);
	}

	[Fact]
	public void VehicleControlHoldsTheWheelsUntilGoThenDrivesThemFromTheAxes()
	{
		VehicleControl control = Track(1).racers[0].GetComponent<VehicleControl>();
		Input.SetAxis("Vertical", 1);
		Input.SetAxis("Horizontal", -0.5f);
		// Before go, input is ignored: every wheel has motor torque 0, brake 2000 and steer 0.
		PlayTo(5.95f);
		Assert.All(control.frontWheels.Concat(control.backWheels), w => Assert.Equal((0f, 2000f, 0f), (w.motorTorque, w.brakeTorque, w.steerAngle)));
		// After go at 6 s, Vertical 1 gives 100 motor torque to all four wheels, and Horizontal
		// -0.5 turns only the front wheels, to -15 degrees.
		PlayTo(6.05f);
		Assert.All(control.frontWheels, w => Assert.Equal((100f, 0f, -15f), (w.motorTorque, w.brakeTorque, w.steerAngle)));
		Assert.All(control.backWheels, w => Assert.Equal((100f, 0f, 0f), (w.motorTorque, w.brakeTorque, w.steerAngle)));
	}

	[Fact]
	public void RespawnSetsATurnedOverRacerUprightAtItsHeading()
	{
		GameObject over = new GameObject("AI1"), tilted = new GameObject("AI2");
		over.transform.position = new Vector3(3, 1, 4);
		// A roll of 170 degrees leaves this racer upside down, while the other one is pitched 30
		// degrees and not rolled; after one frame only the first is set upright, keeping its 40
		// degree heading and its position.
		over.transform.rotation = Quaternion.Euler(0, 40, 170);
		tilted.transform.rotation = Quaternion.Euler(30, 40, 0);
		over.AddComponent<respawn>();
		tilted.AddComponent<respawn>();
		Engine.Play(0.02f);
		Assert.Equal(1, over.transform.up.y, 3);
		Assert.Equal(40, over.transform.eulerAngles.y, 2);
		Assert.Equal(new Vector3(3, 1, 4), over.transform.position);
		Assert.Equal(30, tilted.transform.eulerAngles.x, 2);
	}

	[Theory, InlineData(false, 1), InlineData(true, -1)]
	public void ArrowPanelScrollsItsOffsetWithTimeOnceStarted(bool toLeft, float direction)
	{
		var panel = new GameObject("Panel");
		Material material = panel.AddComponent<Renderer>().material;
		material.mainTextureOffset = new Vector2(0, 0.3f);
		var arrow = panel.AddComponent<ArrowPanelAnimation>();
		arrow.ToLeft = toLeft;
		// While StartAnimation is false the offset stays put.
		Engine.Play(1);
		Assert.Equal(0, material.mainTextureOffset.x);
		arrow.StartAnimation = true;
		Engine.Play(1);
		// Over one second of play x moves by 1.98, positive by default and negative with ToLeft,
		// while y stays at 0.3.
		Assert.Equal(direction * 1.98f, material.mainTextureOffset.x, 3);
		Assert.Equal(0.3f, material.mainTextureOffset.y);
	}
}
