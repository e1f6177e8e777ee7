/*
 * Thin wrappers around MiniJSON: encoding methods pass a collection to MiniJSON.jsonEncode, and
 * decoding methods run MiniJSON.jsonDecode and cast the result. The `as` casts give null when the
 * top-level JSON value is not of the requested collection type.
 */
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Extension methods that encode objects to JSON and decode JSON into collections with MiniJSON.
/// </summary>
public static class MiniJsonExtensions
{
	public static string toJson( this Hashtable obj )
	{
		return MiniJSON.jsonEncode( obj );
	}

	public static string toJson<T>(this List<T> obj) where T : class
	{
		// The elements are copied into an ArrayList, so MiniJSON gets an ArrayList rather than the
		// generic list.
		return MiniJSON.jsonEncode( new ArrayList( obj ) );
	}

	public static string toJson<T>( this T[] obj ) where T : class
	{
		return MiniJSON.jsonEncode( new ArrayList( obj ) );
	}


	public static string toJson( this Dictionary<string,string> obj )
	{
		return MiniJSON.jsonEncode( obj );
	}


	public static ArrayList arrayListFromJson( this string json )
	{
		return MiniJSON.jsonDecode( json ) as ArrayList;
	}


    /// <summary>
    /// The JSON must decode to an array; each element is cast to T as it is copied.
    /// </summary>
    public static List<T> listFromJson<T>(this string json)
    {
        var decoded = MiniJSON.jsonDecode(json) as ArrayList;
		var list = new List<T>( decoded.Count );

        // The foreach casts each element to T, so an element of another type throws
        // InvalidCastException.
        foreach( T item in decoded )
            list.Add( item );

        return list;
    }

    public static Hashtable hashtableFromJson(this string json)
    {
        return MiniJSON.jsonDecode(json) as Hashtable;
    }
}
