/*
 * Runs the start countdown for the player car and ten AI cars. The countdown coroutine lowers
 * time1 once a second, shows five sprites in turn and hides them together. Update reacts to time1:
 * at 2 it sets go on every car, and at -2 it enables the AI respawn scripts. time1 is the only
 * shared state, so its starting value, set outside this class, decides when each step happens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class timer2 : MonoBehaviour
{

    public int time1;
    public GameObject sprite1, sprite2, sprite3, sprite4, sprite5;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(countdown());
    }

    /// <summary>
    /// Each pass waits one second, acts on the value, then decrements. If time1 starts below -1 the
    /// loop never runs. Example: starting at 8, sprite1 shows at 2 s and sprite5 at 6 s, when time1
    /// drops to 2; the sprites hide at 7 s, and time1 reaches -2 at 10 s, which ends the loop.
    /// </summary>
    IEnumerator countdown()
    {

        while (time1 >= -1)
        {
            yield return new WaitForSeconds(1f);
            if (time1 == 7)
            {
                sprite1.SetActive(true);

            }

            if (time1 == 6)
            {
                sprite2.SetActive(true);

            }

            if (time1 == 5)
            {
                sprite3.SetActive(true);

            }

            if (time1 == 4)
            {
                sprite4.SetActive(true);

            }

            if (time1 == 3)
            {
                sprite5.SetActive(true);

            }

            // Reached one second after sprite5 appears, provided time1 started at 3 or above.
            if (time1 == 2)
            {
                sprite1.SetActive(false);
                sprite2.SetActive(false);
                sprite3.SetActive(false);
                sprite4.SetActive(false);
                sprite5.SetActive(false);

            }

            time1--;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Once the countdown ends, time1 stays at -2, so this runs every frame afterwards; AI1 to
        // AI10 must exist with a respawn component.
        if (time1 == -2)
        {
            GameObject.Find("AI1").GetComponent<respawn>().enabled = true;
            GameObject.Find("AI2").GetComponent<respawn>().enabled = true;
            GameObject.Find("AI3").GetComponent<respawn>().enabled = true;
            GameObject.Find("AI4").GetComponent<respawn>().enabled = true;

            GameObject.Find("AI5").GetComponent<respawn>().enabled = true;
            GameObject.Find("AI6").GetComponent<respawn>().enabled = true;
            GameObject.Find("AI7").GetComponent<respawn>().enabled = true;
            GameObject.Find("AI8").GetComponent<respawn>().enabled = true;
            GameObject.Find("AI9").GetComponent<respawn>().enabled = true;
            GameObject.Find("AI10").GetComponent<respawn>().enabled = true;

        }

        // Holds for the whole second that time1 equals 2, so go is set again on each frame of it;
        // every named object needs a VehicleControl.
        if (time1 == 2)
        {
            GameObject.Find("Car").GetComponent<VehicleControl>().go = true;
            GameObject.Find("AI1").GetComponent<VehicleControl>().go = true;
            GameObject.Find("AI2").GetComponent<VehicleControl>().go = true;
            GameObject.Find("AI3").GetComponent<VehicleControl>().go = true;
            GameObject.Find("AI4").GetComponent<VehicleControl>().go = true;
            GameObject.Find("AI5").GetComponent<VehicleControl>().go = true;
            GameObject.Find("AI6").GetComponent<VehicleControl>().go = true;
            GameObject.Find("AI7").GetComponent<VehicleControl>().go = true;
            GameObject.Find("AI8").GetComponent<VehicleControl>().go = true;
            GameObject.Find("AI9").GetComponent<VehicleControl>().go = true;
            GameObject.Find("AI10").GetComponent<VehicleControl>().go = true;
        }

    }
}
