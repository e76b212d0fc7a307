/*
 * Builds an eight-row results table every frame. Update restores the default names, car numbers
 * and ranks, then copies the first eight counts and laps from r1. arrange then sorts the rows by
 * count from high to low and writes each row to the GUIText arrays. Because the defaults are
 * rewritten before each sort, every frame sorts from the same starting order. A coroutine starts a
 * clock six seconds after Start; OnGUI then advances it and shows it in totaltime.
 */
using UnityEngine;
using System.Collections;

public class result : MonoBehaviour
{
    public Rank r1;
    public timer t2;
    public int[] carnumbers = new int[] { 6, 22, 13, 17, 79, 58, 44, 84 };
    public int[] ranking = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
   
    public float[] pointsf = new float[8];
    public int[] lapcount = new int[8];
    /// <summary>
    /// points, names, carnmb and lapno hold one GUIText per row, and each needs at least as many
    /// entries as pointsf.
    /// </summary>
    public GUIText[] points;
    public GUIText[] names;
    public GUIText[] carnmb;
    public GUIText[] lapno;
    public GUIText totalap;
    /// <summary>
    /// Update writes slots 0 to 7, so this array must hold at least eight entries.
    /// </summary>
    public string[] nametemp;
    public GUIText totaltime;
    public float tymer2;
    public bool going;
    float temp;
    string str;
    int temp1, temp2, temp3;
    // Use this for initialization
    void Start()
    {
         StartCoroutine( startClock());
        
    }

    // Update is called once per frame
    void Update()
    {
        // Slot 0 holds the player's saved name; the other slots pair with carnumbers by index.
        nametemp[0] = PlayerPrefs.GetString("Saved Name");
        nametemp[1] = "D. Breaker";
        nametemp[2] = "S. Blaine";
        nametemp[3] = "W. Drake";
        nametemp[4] = "P. Ryder";
        nametemp[5] = "J. Edward";
        nametemp[6] = "L. Gabriel";
        nametemp[7] = "H. Tamer";
        carnumbers[0] = 6;
        carnumbers[1] = 22;
        carnumbers[2] = 13;
        carnumbers[3] = 17;
        carnumbers[4] = 79;
        carnumbers[5] = 58;
        carnumbers[6] = 44;
        carnumbers[7] = 84;
        ranking[0] = 1;
        ranking[1] = 2;
        ranking[2] = 3;
        ranking[3] = 4;
        ranking[4] = 5;
        ranking[5] = 6;
        ranking[6] = 7;
        ranking[7] = 8;
        // The lap count of entry 0 is what totalap shows.
        totalap.text = r1.laps[0] + string.Empty;
        for (int i = 0; i < 8; i++)
        {
            // Counts become floats here, and the table shows them through float-to-string
            // conversion.
            pointsf[i] = r1.cars[i];
        }

        for (int i = 0; i < 8; i++)
        {
            lapcount[i] = r1.laps[i];
        }

        arrange();

    }

    void arrange()
    {
        // Exchange sort from high to low. Each swap moves the name, car number, rank and laps
        // together with the points, so every row stays aligned. Example: points {2, 5} swap at i =
        // 0, j = 1, which puts the second name and car number on top.
        for (int i = 0; i < 8; i++)
        {

            for (int j = i; j < r1.cars.Length; j++)
            {
                if (pointsf[i] < pointsf[j])
                {
                    temp = pointsf[i];
                    pointsf[i] = pointsf[j];
                    pointsf[j] = temp;
                    str = nametemp[i];
                    nametemp[i] = nametemp[j];
                    nametemp[j] = str;
                    temp1 = carnumbers[i];
                    carnumbers[i] = carnumbers[j];
                    carnumbers[j] = temp1;
                    temp3 = ranking[i];
                    ranking[i] = ranking[j];
                    ranking[j] = temp3;
                    temp2 = lapcount[i];
                    lapcount[i] = lapcount[j];
                    lapcount[j] = temp2;
                }

            }
        }

        // Rows are written in sorted order, with the highest count first.
        for (int k = 0; k < pointsf.Length; k++)
        {

            points[k].text = pointsf[k] + string.Empty;
            names[k].text = nametemp[k];
            carnmb[k].text = carnumbers[k] + string.Empty;
            lapno[k].text = lapcount[k] + string.Empty;

        }


    }

    IEnumerator startClock()
    {

        yield return new WaitForSeconds(6);
        // From here on OnGUI adds time, so the clock starts six seconds after Start.
        going = true;

    }

    void OnGUI()
    {
        if (going == true)
        {
            // Never reset here; it keeps counting for as long as going is true. OnGUI runs for
            // each GUI event of a frame, so the frame's time is added on the repaint alone.
            if (Event.current.type == EventType.Repaint)
                tymer2 += Time.deltaTime;
            // Example: tymer2 = 125.4 gives 2.09 minutes and 5.4 seconds, shown as "02:05".
            float seconds = tymer2 % 60;
            float minutes = tymer2 / 60;
            totaltime.text = string.Format("{0:00}:{1:00}", (int)minutes, (int)seconds);

        }
    }

}
