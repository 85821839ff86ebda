/*
 * Null-guarded helpers for lists and arrays. Two of them report whether a collection has any
 * entries, and one returns an array's first element. Each throws ArgumentNullException on null
 * input rather than returning a result.
 */
using System;
using System.Collections.Generic;

static class CollectionChecks
{
    internal static bool HasItems<T>(List<T> li)
    {
        if (li == null)
        {
            throw new ArgumentNullException();
        }
        return li.Count != 0;
    }

    internal static bool HasElements<T>(T[] li)
    {
        if (li == null)
        {
            throw new ArgumentNullException();
        }
        return li.Length != 0;
    }

    /// <summary>
    /// On an empty array this returns default(T), which is null for reference types and 0 for int,
    /// so it looks the same as a stored default.
    /// </summary>
    internal static T FirstOrDefault<T>(T[] li)
    {
        if (li == null)
        {
            throw new ArgumentNullException();
        }
        if(li.Length != 0)
        {
            return li[0];
        }
        return default(T);
    }
}
