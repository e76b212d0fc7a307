/*
 * Ranks racers by how often each one entered this trigger. OnTriggerEnter adds one to a per-tag
 * counter in r1.cars. From one second after Start, fun runs every half second: it sorts a copy of
 * those counters and stores in r1.ranking the 1-based place of the "car" entry. All state lives in
 * r1, so any script holding the same rank2 sees the counts and the rank.
 */
using UnityEngine;

public class count2 : MonoBehaviour
{

    public rank2 r1;
    int temp, tempr;

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("fun", 1.0f, 0.5f);
    }

    void fun()
    {

        // Reset to 1..n before each sort so myrank[i] tells which original entry sits in slot i;
        // the value 1 marks index 0, the "car" counter.
        for (int i = 0; i < r1.myrank.Length; i++)
        {
            r1.myrank[i] = i + 1;
        }

        for (int k = 0; k < r1.cars.Length; k++)
        {
            r1.car[k] = r1.cars[k];
        }

        // Sort car from high to low and swap myrank in step. A strict < means equal counts never
        // swap. Example: counts {2, 3, 1} become {3, 2, 1} with myrank {2, 1, 3}, so ranking
        // becomes 2.
        for (int i = 0; i < r1.cars.Length; i++)
        {
            for (int j = i; j < r1.cars.Length; j++)
            {

                if (r1.car[i] < r1.car[j])
                {
                    temp = r1.car[i];
                    r1.car[i] = r1.car[j];
                    r1.car[j] = temp;
                    tempr = r1.myrank[i];
                    r1.myrank[i] = r1.myrank[j];
                    r1.myrank[j] = tempr;

                }

            }
        }

        // Finds the slot where entry 0 ended up and turns it into a 1-based place.
        for (int g = 0; g < r1.cars.Length; g++)
        {

            if (r1.myrank[g] == 1)
            {
                r1.ranking = g + 1;
            }

        }

    }

    void OnTriggerEnter(Collider col)
    {

        // Each tag adds to its own fixed slot, 0 to 10; a collider with any other tag changes
        // nothing.
        if (col.gameObject.tag == "car")
        {
            r1.cars[0]++;

        }

        if (col.gameObject.tag == "AI1")
        {
            r1.cars[1]++;

        }

        if (col.gameObject.tag == "AI2")
        {
            r1.cars[2]++;

        }

        if (col.gameObject.tag == "AI3")
        {
            r1.cars[3]++;

        }

        if (col.gameObject.tag == "AI4")
        {
            r1.cars[4]++;

        }

        if (col.gameObject.tag == "AI5")
        {
            r1.cars[5]++;

        }

        if (col.gameObject.tag == "AI6")
        {
            r1.cars[6]++;

        }

        if (col.gameObject.tag == "AI7")
        {
            r1.cars[7]++;

        }

        if (col.gameObject.tag == "AI8")
        {
            r1.cars[8]++;

        }

        if (col.gameObject.tag == "AI9")
        {
            r1.cars[9]++;

        }

        if (col.gameObject.tag == "AI10")
        {
            r1.cars[10]++;

        }

    }

}
