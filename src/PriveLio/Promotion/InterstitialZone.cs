/*
 * A named ad zone with a trigger direction and an interval. IsStatusMatch requires both an exact
 * name match and the same WHEN value.
 */
using PriveLio.Diagnostics;

namespace PriveLio.Promotion{
public class InterstitialZone
{
    public enum WHEN{ NONE, IN, OUT }

    public string Name{get;set;}
    public WHEN When{get;set;}
    public int Interval{get;set;}

    public bool IsStatusMatch( string condition, WHEN when )
    {
        return (Name == condition && When == when);
    }

    public override string ToString()
    {
        return "Zone (" + Name + ") When (" + When + ") Interval (" + Interval + ")";
    }
}

}//~ namespace
