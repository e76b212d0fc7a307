/*
 * Second gate of the first track: it only records that each racer entered this trigger.
 * checkpoint1 reads these flags and clears them when it counts a lap or when the racer re-enters
 * checkpoint1.
 */
using UnityEngine;

public class checkpoint2 : MonoBehaviour {
    public bool flag1 = false, ai1 = false, ai2, ai3, ai4, ai5, ai6, ai7;
    // Use this for initialization
    void Start () {
       

    }
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "car")
        {
            flag1 = true;
            
        }

        if (col.gameObject.tag == "AI1") { ai1 = true;}
        if (col.gameObject.tag == "AI2") { ai2 = true; }
        if (col.gameObject.tag == "AI3") { ai3 = true; }
        if (col.gameObject.tag == "AI4") { ai4 = true; }
        if (col.gameObject.tag == "AI5") { ai5 = true; }
        if (col.gameObject.tag == "AI6") { ai6 = true; }
        if (col.gameObject.tag == "AI7") { ai7 = true; }

    }
}
