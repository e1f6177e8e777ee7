/*
 * A List that holds at most MaxCount items: Add drops the oldest item at index 0 once Count
 * exceeds the limit, and Pop removes and returns the newest item.
 */
using System.Collections.Generic;
using PriveLio;
using PriveLio.Diagnostics;
using UnityEngine;

public class CircularQuene<T> : List<T>
{
    private int limit;

    public int MaxCount
    {
        get { return limit; }
        set { limit = value; }
    }

    public CircularQuene(int maxCount)
    {
        limit = maxCount;
    }

    public new void Add(T item)
    {
        base.Add(item);
        if(Count > limit)
        {
            RemoveAt(0);
        }
    }

    public T Pop()
    {
        T result = this[Count-1];
        RemoveAt(Count-1);

        return result;
    }
}
