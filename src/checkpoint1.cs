/*
 * Start and finish gate of the first track, which keeps lap counts for the player and seven AI
 * racers. Entering this trigger sets the racer's flag here and wipes that racer's flags on the
 * checkpoint2 and checkpoint3 gates, which only ever set theirs. Update counts a lap once all
 * three flags are set, then clears them. Update also pauses the game when the player's count
 * equals a stored target.
 */
using UnityEngine;

public class checkpoint1 : MonoBehaviour {
    /// <summary>
    /// One flag per racer: flag1 is the player (tag "car", laps index 0) and aiN is tag "AIN"
    /// (index N). Each stays true from that racer's entry here until its lap is counted.
    /// </summary>
    public bool flag1 = false, ai1 = false, ai2, ai3, ai4, ai5, ai6, ai7;
    public checkpoint2 c2;
    public checkpoint3 c3;
    public Rank e1;
    // Use this for initialization
    void Start () {        
    }
	
	// Update is called once per frame
	void Update () {
        
        // Example: the player enters here, then checkpoint2, then checkpoint3, and on the next
        // frame laps[0] goes from 0 to 1. Clearing all three flags stops the same pass from being
        // counted again on every frame.
        if (flag1 == true && c2.flag1 == true && c3.flag1 == true)
        {
            
            e1.laps[0]++;            
            
            c2.flag1 = false;
            flag1 = false;
            c3.flag1 = false;
        }

        if (ai1 == true && c2.ai1 == true && c3.ai1 == true)
        {
           
            e1.laps[1]++;           
            c2.ai1 = false;
            ai1 = false;
            c3.ai1 = false;
        }

        if (ai2 == true && c2.ai2 == true && c3.ai2 == true)
        {
          
            e1.laps[2]++;
            c2.ai2 = false;
            ai2 = false;
            c3.ai2 = false;
        }

        if (ai3 == true && c2.ai3 == true && c3.ai3 == true)
        {
         
            e1.laps[3]++;
            c2.ai3 = false;
            ai3 = false;
            c3.ai3 = false;
        }

        if (ai4 == true && c2.ai4 == true && c3.ai4 == true)
        {
            
            e1.laps[4]++;
            c2.ai4 = false;
            ai4 = false;
            c3.ai4 = false;
        }

        if (ai5 == true && c2.ai5 == true && c3.ai5 == true)
        {
           
            e1.laps[5]++;
            c2.ai5 = false;
            ai5 = false;
            c3.ai5 = false;
        }

        if (ai6 == true && c2.ai6 == true && c3.ai6 == true)
        {
          
            e1.laps[6]++;
            c2.ai6 = false;
            ai6 = false;
            c3.ai6 = false;
        }

        if (ai7 == true && c2.ai7 == true && c3.ai7 == true)
        {
          
            e1.laps[7]++;
            c2.ai7 = false;
            ai7 = false;
            c3.ai7 = false;
        }


        // Equality is checked every frame, so the game pauses on the frame laps[0] reaches the
        // value stored under "flag0".
        if (e1.laps[0] == PlayerPrefs.GetInt("flag0"))
        {
            Time.timeScale = 0;
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "car")
        {
            // Wiping the other two gates' flags makes a lap need this gate first and both others
            // after it, so a pass of checkpoint2 made before this gate no longer counts.
            flag1 = true; if (c3.flag1 == true) { c3.flag1 = false; } if (c2.flag1 == true) { c2.flag1 = false; }
        }

        if (col.gameObject.tag == "AI1") { ai1 = true; if (c3.ai1 == true) { c3.ai1 = false; } if (c2.ai1 == true) { c2.ai1 = false; } }
        if (col.gameObject.tag == "AI2") { ai2 = true; if (c3.ai2 == true) { c3.ai2 = false; } if (c2.ai2 == true) { c2.ai2 = false; } }
        if (col.gameObject.tag == "AI3") { ai3 = true; if (c3.ai3 == true) { c3.ai3 = false; } if (c2.ai3 == true) { c2.ai3 = false; } }
        if (col.gameObject.tag == "AI4") { ai4 = true; if (c3.ai4 == true) { c3.ai4 = false; } if (c2.ai4 == true) { c2.ai4 = false; } }
        if (col.gameObject.tag == "AI5") { ai5 = true; if (c3.ai5 == true) { c3.ai5 = false; } if (c2.ai5 == true) { c2.ai5 = false; } }
        if (col.gameObject.tag == "AI6") { ai6 = true; if (c3.ai6 == true) { c3.ai6 = false; } if (c2.ai6 == true) { c2.ai6 = false; } }
        if (col.gameObject.tag == "AI7") { ai7 = true; if (c3.ai7 == true) { c3.ai7 = false; } if (c2.ai7 == true) { c2.ai7 = false; } }

    }
}
