using UnityEngine;

/// <summary>
/// Per-car tallies shared by count2 and result2. Index 0 is the player and index k is the car
/// tagged "AIk".
/// </summary>
public class rank2 : MonoBehaviour
{

    public int ranking;
    public int[] cars = new int[11];
    public int[] car = new int[12];
    public int[] laps = new int[11];
    public int[] myrank = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };

    // Use this for initialization

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
