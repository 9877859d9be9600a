/*
 * Orders keys for a SortedList so that two keys never compare as equal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Comparer<T> : IComparer<T> where T : IComparable
{
    public int Compare(T x, T y)
    {
        // A tie gives -1 rather than 0.
        if(x.CompareTo(y) != 1)
        {
            return -1;
        }
        return 1;
    }
}
