/*
 * Holds two inspector settings, a lap count and a points maximum.
 */
using UnityEngine;

public class CarStartLap : MonoBehaviour {
	public int laps = 3;
	public int maxPoints = 100;
}
