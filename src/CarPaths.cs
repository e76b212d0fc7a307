using UnityEngine;

public class CarPaths : MonoBehaviour {

	void OnDrawGizmos(){
		int C = 1;
		Gizmos.color = new Color(1f,.5f,0f);
		//Search for each CarWay component. Ways names should be under name values.
		foreach (Transform way in transform) {
			//Add CarWay component if the gameobject doesn't have it.
			if (!way.GetComponent<CarWay>())
				way.gameObject.AddComponent<CarWay> ();
			// Children are renumbered 1..N in hierarchy order, because the links below look them
			// up by that name.
			if (way.name != C.ToString())
				way.name = C.ToString ();
			C++;
			//Conect each next way
			Transform newWay = transform.FindChild (C.ToString());
			// C is already incremented, so C-2 is the previous child. The first child gets no
			// way_before and the last gets no way_next.
			Transform oldWay = transform.FindChild ((C - 2).ToString());
			if (newWay){
				Gizmos.DrawLine(way.position, newWay.position);
				way.GetComponent<CarWay>().way_next = newWay;
			}
			if (oldWay){
				way.GetComponent<CarWay>().way_before = oldWay;
			}

		}

	}

}
