/*
 * Scrolls this object's material texture sideways each physics step while StartAnimation is set,
 * keeping the vertical offset.
 */
using UnityEngine;

public class ArrowPanelAnimation : MonoBehaviour {

	public bool StartAnimation;
	public bool ToLeft;
	public float AnimationSpeed = 1;
	public float offset;
	
	// Update is called once per frame
	void FixedUpdate () {

		if (StartAnimation){
			// Repeat wraps the scaled time into 0..10, so speed 1 at time 12.5 gives 2.5.
			offset = Mathf.Repeat(Time.time * AnimationSpeed, 10);

			if (ToLeft)
				offset = offset * -1;


			renderer.material.mainTextureOffset = new Vector2(offset, renderer.material.mainTextureOffset.y);

			if (offset >= 10 || offset <= -10)
				offset = 0;
		}

	}
}
