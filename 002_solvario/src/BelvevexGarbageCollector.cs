using UnityEngine;

// Temp class to drive garbage collection
public class BelvevexGarbageCollector
{
    protected float mGCFrequency	= 15;

    public float Frequency
    {
        get { return mGCFrequency; }
        set { mGCFrequency = value; }
    }

    public void Init()
    {
    }

    public void Term()
    {
    }

    public void Begin()
    {
    }

    public void End()
    {
    }

    /// <summary>
    /// Collects on frames whose number is a multiple of Frequency, e.g. 15 gives frames 15, 30, 45.
    /// Must be called every frame.
    /// </summary>
    public void Run()
    {
        // skip GC if frequency is 0
        if ((Time.frameCount % mGCFrequency) == 0)
        {
            System.GC.Collect();
        }
    }
}
