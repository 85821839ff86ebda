/*
 * Turns a list of integers into a compact text of ascending ranges, such as "1-3, 5, 7". It sorts
 * a copy of the input and walks it once, opening a dash on each step of exactly one and closing
 * the range at its last consecutive value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

sealed class IntegerRangeFormatter
{
    static internal string FormatRanges(List<int> pages)
    {
        string newPageRange = String.Empty;

        // An empty list gives String.Empty, and a null list throws at pages.Count.
        if (pages.Count > 0)
        {
            // Sorts a copy, so the caller's list keeps its order.
            pages = pages.ToList();
            pages.Sort();
            newPageRange = pages[0].ToString();
            // state is true while a dash has been written but its closing number has not.
            bool state = false;
            for (Int32 i = 1; i < pages.Count; i++)
            {
                if (pages[i] == (pages[i - 1] + 1) && !state)
                {
                    newPageRange = newPageRange + '-';
                    state = true;
                }
                else if (pages[i] != (pages[i - 1] + 1))
                {
                    newPageRange = newPageRange + ", " + pages[i];
                    state = false;
                }
                
                // The last value closes an open range, because there is no next value to compare
                // with.
                if (i == pages.Count - 1)
                {
                    if (state)
                    {
                        newPageRange += pages[i];
                    }
                }
                else
                {
                    if (pages[i] + 1 != pages[i + 1] && state == true)
                    {
                        newPageRange += pages[i];
                    }
                }
            }
        }

        return newPageRange;
    }
}
