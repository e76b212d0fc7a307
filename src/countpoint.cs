/*
 * Counts trigger entries by the player and seven AI tags in r1.cars. From one second after Start,
 * fun runs every half second: it ranks a copy of those counts from high to low and stores in
 * r1.ranking the 1-based place of the "car" entry. OnTriggerEnter and fun share only the fields of
 * r1.
 */
using UnityEngine;

public class countpoint : MonoBehaviour
{

    public Rank r1;
    int temp, tempr;

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("fun", 1.0f, 0.5f);
    }

    void fun()
    {

        // Starting myrank as 1..n means that after the swaps, the slot holding 1 is where index 0
        // landed.
        for (int i = 0; i < r1.myrank.Length; i++)
        {
            r1.myrank[i] = i + 1;
        }

        for (int k = 0; k < r1.cars.Length; k++)
        {
            r1.car[k] = r1.cars[k];
        }

        for (int i = 0; i < r1.cars.Length; i++)
        {
            for (int j = i; j < r1.cars.Length; j++)
            {

                // Exchange sort from high to low; equal counts never trigger a swap, and myrank
                // moves with each count.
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

        // Tags map to slots 0 to 7; a collider with any other tag is ignored.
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

    }

}
