/*
 * Builds an eleven-row results table every frame. Update resets the names, car numbers and ranks
 * to their defaults, then copies all eleven counts and laps from the rank2 in r1. arrange then
 * sorts the rows by count from high to low and fills the GUIText arrays row by row. Because the
 * reset comes first, every frame sorts from the same order. A coroutine sets chalo six seconds
 * after Start; from then on OnGUI advances tymer and shows it in time.
 */
using UnityEngine;
using System.Collections;

public class result2 : MonoBehaviour
{
    public rank2 r1;
    public timer2 t1;
    public int[] carnumbers = new int[11]{ 6, 22, 13, 17, 79, 58, 44, 84 ,2 ,31 ,9};
    public int[] ranking = new int[11]{1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11};
   
    public float[] pointsf = new float[11];
    public int[] lapcount = new int[11];
    /// <summary>
    /// Each GUIText array needs at least eleven entries, since the display loop runs over
    /// pointsf.Length.
    /// </summary>
    public GUIText[] points;
    public GUIText[] names;
    public GUIText[] carnmb;
    public GUIText[] lapno;
    public GUIText totallaps;
    /// <summary>
    /// Update fills slots 0 to 10, so this must hold at least eleven entries.
    /// </summary>
    public string[] nametemp;
    public GUIText time;
    public float tymer;
    public bool chalo;
    float temp;
    string str;
    int temp1, temp2, temp3;

    // Use this for initialization
    void Start()
    {      
        StartCoroutine(startClock());
    
    }

    // Update is called once per frame
    void Update()
    {
        // Slot 0 is the player's saved name; slots 1 to 10 pair with carnumbers and ranking at the
        // same index.
        nametemp[0] = PlayerPrefs.GetString("Saved Name");
        nametemp[1] = "D. Breaker";
        nametemp[2] = "S. Blaine";
        nametemp[3] = "W. Drake";
        nametemp[4] = "P. Ryder";
        nametemp[5] = "J. Edward";
        nametemp[6] = "L. Gabriel";
        nametemp[7] = "H. Tamer";
        nametemp[8] = "W. Lail";
        nametemp[9] = "Y. Malorn";
        nametemp[10] = "Mycin";
        carnumbers[0] = 6;
        carnumbers[1] = 22;
        carnumbers[2] = 13;
        carnumbers[3] = 17;
        carnumbers[4] = 79;
        carnumbers[5] = 58;
        carnumbers[6] = 44;
        carnumbers[7] = 84;
        carnumbers[8] = 2;
        carnumbers[9] = 31;
        carnumbers[10] = 9;
        ranking[0] = 1;
        ranking[1] = 2;
        ranking[2] = 3;
        ranking[3] = 4;
        ranking[4] = 5;
        ranking[5] = 6;
        ranking[6] = 7;
        ranking[7] = 8;
        ranking[8] = 9;
        ranking[9] = 10;
        ranking[10] = 11;
        // The lap count of entry 0 is shown as totallaps.
        totallaps.text = r1.laps[0] + string.Empty;
        for (int i = 0; i < 11; i++)
        {
            // Reads eleven counts and laps, matching the size of the arrays in rank2.
            pointsf[i] = r1.cars[i];
        }

        for (int i = 0; i < 11; i++)
        {
            lapcount[i] = r1.laps[i];
        }

        arrange();

    }

    void arrange()
    {
        // Exchange sort from high to low. A swap moves name, car number, rank and laps together
        // with the points, so each row stays intact. Example: points {1, 4, 4} give {4, 4, 1},
        // because the tie at i = 1, j = 2 does not swap.
        for (int i = 0; i < 11; i++)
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

        // Row k of every column gets the k-th sorted entry, with the highest count first.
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
        // OnGUI starts counting only once this is true.
        chalo = true;
    }

    void OnGUI()
    {
        if (chalo == true)
        {
            // OnGUI runs for each GUI event of a frame; the frame's time is added on the repaint.
            if (Event.current.type == EventType.Repaint)
                tymer += Time.deltaTime;
            // Example: tymer = 61.5 gives 1.025 minutes and 1.5 seconds, shown as "01:01".
            float seconds = tymer % 60;
            float minutes = tymer / 60;
            time.text = string.Format("{0:00}:{1:00}", (int)minutes, (int)seconds);
        }
    }

}
