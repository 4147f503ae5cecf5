using System.Collections.Generic;

/// <summary>
/// A parsed CSV table: its rows, in file order.
/// </summary>
public class BelvevexCSVObject
{
    public BelvevexCSVObject()
    {
        Entry = new List<BelvevexCSVEntry>();
    }

    public List<BelvevexCSVEntry> Entry { get; private set; }
}
