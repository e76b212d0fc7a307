using UnityEngine;

/// <summary>
/// Sets an AI racer back on its wheels when it has turned over. timer and timer2 enable it once the
/// race is under way.
/// </summary>
public class respawn : MonoBehaviour {

	void Update () {
		// Turned over: its up axis points below the horizon. It is set upright where it lies, at
		// its own heading.
		if (transform.up.y < 0)
			transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
	}
}
