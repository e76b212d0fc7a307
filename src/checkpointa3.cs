/*
 * Third gate of the second track, built like checkpointa2: a racer's entry sets its flag, and only
 * checkpointa1 clears it. No order is enforced between this gate and checkpointa2, so a lap counts
 * once both have been entered after checkpointa1.
 */
using UnityEngine;

/// <summary>
/// Marks which cars have entered this trigger. A flag only ever turns true here; nothing in this
/// class clears it.
/// </summary>
public class checkpointa3 : MonoBehaviour {
    public bool flag1 = false, ai1 = false, ai2, ai3, ai4, ai5, ai6, ai7, ai8, ai9, ai10;
    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnTriggerEnter(Collider col)
    {
        // Cars are matched by GameObject tag: "car" for the player, "AI1" to "AI10" for opponents.
        // Any other tag changes nothing.
        if (col.gameObject.tag == "car")
        {
            flag1 = true;
        }

        if (col.gameObject.tag == "AI1") { ai1 = true; }
        if (col.gameObject.tag == "AI2") { ai2 = true; }
        if (col.gameObject.tag == "AI3") { ai3 = true; }
        if (col.gameObject.tag == "AI4") { ai4 = true; }
        if (col.gameObject.tag == "AI5") { ai5 = true; }
        if (col.gameObject.tag == "AI6") { ai6 = true; }
        if (col.gameObject.tag == "AI7") { ai7 = true; }
        if (col.gameObject.tag == "AI8") { ai8 = true; }
        if (col.gameObject.tag == "AI9") { ai9 = true; }
        if (col.gameObject.tag == "AI10") { ai10 = true; }

    }
}
