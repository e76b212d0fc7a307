/*
 * Start and finish gate of the second track, using the same scheme as checkpoint1 for the player
 * and ten AI racers (tags AI1 to AI10, laps indices 1 to 10). Entering it sets the racer's flag
 * and clears that racer's flags on checkpointa2 and checkpointa3. Update adds one to r2.laps at
 * the racer's index once all three flags are set, then clears them. Unlike checkpoint1, it never
 * checks a lap target or pauses the game.
 */
using UnityEngine;

public class checkpointa1 : MonoBehaviour {
    /// <summary>
    /// Each flag is true from this racer's entry here until its lap is counted, and flag1 is the
    /// player.
    /// </summary>
    public bool flag1 = false, ai1 = false, ai2, ai3, ai4, ai5, ai6, ai7, ai8, ai9, ai10;
    public checkpointa2 ca2;
    public checkpointa3 ca3;
    public rank2 r2;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
        // The eleven checks run on each frame independently of each other, so several racers can
        // finish a lap on the same frame. Because the flags are cleared when a lap is counted,
        // each pass through the three gates counts at most once.
        if(flag1 == true && ca2.flag1 == true && ca3.flag1 == true)
        {
            
            r2.laps[0]++;            
            
            ca2.flag1 = false;
            flag1 = false;
            ca3.flag1 = false;
        }

        if (ai1 == true && ca2.ai1 == true && ca3.ai1 == true)
        {
           
            r2.laps[1]++;
            
            ca2.ai1 = false;
            ai1 = false;
            ca3.ai1 = false;
        }

        if (ai2 == true && ca2.ai2 == true && ca3.ai2 == true)
        {
           
            r2.laps[2]++;            
            
            ca2.ai2 = false;
            ai2 = false;
            ca3.ai2 = false;
        }

        if (ai3 == true && ca2.ai3 == true && ca3.ai3 == true)
        {
           
            r2.laps[3]++;            
            
            ca2.ai3 = false;
            ai3 = false;
            ca3.ai3 = false;
        }

        if (ai4 == true && ca2.ai4 == true && ca3.ai4 == true)
        {
           
            r2.laps[4]++;           
            
            ca2.ai4 = false;
            ai4 = false;
            ca3.ai4 = false;
        }

        if (ai5 == true && ca2.ai5 == true && ca3.ai5 == true)
        {
           
            r2.laps[5]++;            
            
            ca2.ai5 = false;
            ai5 = false;
            ca3.ai5 = false;
        }

        if (ai6 == true && ca2.ai6 == true && ca3.ai6 == true)
        {
           
            r2.laps[6]++;            
            
            ca2.ai6 = false;
            ai6 = false;
            ca3.ai6 = false;
        }

        if (ai7 == true && ca2.ai7 == true && ca3.ai7 == true)
        {
           
            r2.laps[7]++;            
            
            ca2.ai7 = false;
            ai7 = false;
            ca3.ai7 = false;
        }

        if (ai8 == true && ca2.ai8 == true && ca3.ai8 == true)
        {
            
            r2.laps[8]++;
            
            ca2.ai8 = false;
            ai8 = false;
            ca3.ai8 = false;
        }

        if (ai9 == true && ca2.ai9 == true && ca3.ai9 == true)
        {
            
            r2.laps[9]++;
           
            ca2.ai9 = false;
            ai9 = false;
            ca3.ai9 = false;
        }

        // Index 10 is written here, so laps in r2 must hold at least eleven entries or this line
        // throws.
        if (ai10 == true && ca2.ai10 == true && ca3.ai10 == true)
        {
            
            r2.laps[10]++;
            
            ca2.ai10 = false;
            ai10 = false;
            ca3.ai10 = false;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "car")
        {
            // Clearing the ca2 and ca3 flags restarts the racer's lap at this gate. A racer that
            // reaches checkpointa2 and then comes back through here must pass checkpointa2 again
            // before a lap counts.
            flag1 = true; if (ca3.flag1 == true) { ca3.flag1 = false; }if (ca2.flag1 == true) { ca2.flag1 = false; }           
        }

        // Tag comparisons are exact, so "AI1" does not match "AI10", and each racer's tag selects
        // only one of these lines.
        if (col.gameObject.tag == "AI1") { ai1 = true; if (ca3.ai1 == true) { ca3.ai1 = false; } if (ca2.ai1 == true) { ca2.ai1 = false; } }
        if (col.gameObject.tag == "AI2") { ai2 = true; if (ca3.ai2 == true) { ca3.ai2 = false; } if (ca2.ai2 == true) { ca2.ai2 = false; } }
        if (col.gameObject.tag == "AI3") { ai3 = true; if (ca3.ai3 == true) { ca3.ai3 = false; } if (ca2.ai3 == true) { ca2.ai3 = false; } }
        if (col.gameObject.tag == "AI4") { ai4 = true; if (ca3.ai4 == true) { ca3.ai4 = false; } if (ca2.ai4 == true) { ca2.ai4 = false; } }
        if (col.gameObject.tag == "AI5") { ai5 = true; if (ca3.ai5 == true) { ca3.ai5 = false; } if (ca2.ai5 == true) { ca2.ai5 = false; } }
        if (col.gameObject.tag == "AI6") { ai6 = true; if (ca3.ai6 == true) { ca3.ai6 = false; } if (ca2.ai6 == true) { ca2.ai6 = false; } }
        if (col.gameObject.tag == "AI7") { ai7 = true; if (ca3.ai7 == true) { ca3.ai7 = false; } if (ca2.ai7 == true) { ca2.ai7 = false; } }
        if (col.gameObject.tag == "AI8") { ai8 = true; if (ca3.ai8 == true) { ca3.ai8 = false; } if (ca2.ai8 == true) { ca2.ai8 = false; } }
        if (col.gameObject.tag == "AI9") { ai9 = true; if (ca3.ai9 == true) { ca3.ai9 = false; } if (ca2.ai9 == true) { ca2.ai9 = false; } }
        if (col.gameObject.tag == "AI10") { ai10 = true; if (ca3.ai10 == true) { ca3.ai10 = false; } if (ca2.ai10 == true) { ca2.ai10 = false; } }

    }
}
