/*
 * True only for a list that is non-null and has elements.
 */
using System.Collections.Generic;

public static class ListExtension
{
    public static bool IsListValid<T>(this List<T> list)
    {
        return list != null && list.Count > 0;
    }
}
