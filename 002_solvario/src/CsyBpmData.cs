/*
 * Holds one tempo entry: a Bpm value paired with a Time.
 */
using UnityEngine;


public class CsyBpmData 
{
    public CsyBpmData ()
    {
    }

    public int Bpm { get; set; }
    public int Time { get; set; }
}
