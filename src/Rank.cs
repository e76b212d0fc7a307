using UnityEngine;

/// <summary>
/// Per-car tallies of the first track, shared by checkpoint1, countpoint and result. Index 0 is the
/// player and index k is the car tagged "AIk".
/// </summary>
public class Rank : MonoBehaviour
{

    public int ranking;
    public int[] cars = new int[8];
    public int[] car = new int[9];
    public int[] laps = new int[8];
    public int[] myrank = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
}
