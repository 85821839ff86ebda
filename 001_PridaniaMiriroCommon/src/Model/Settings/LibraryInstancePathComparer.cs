/*
 * Compares tree nodes in three ranks: the add node is 0, library path nodes are 1 and all other
 * nodes are 2. Library paths are then ordered by library type and, within a type, by key, ignoring
 * case.
 */
using System;
using System.Collections.Generic;

namespace Pridania.Miriro.Common.Model.Settings
{
    using Data;

    /// <summary>
    /// Orders the nodes of the library paths list: the add node first, then the paths by library type and key.
    /// </summary>
    public class LibraryInstancePathComparer : IComparer<PridaniaTreeNode>
    {
        public int Compare(PridaniaTreeNode x, PridaniaTreeNode y)
        {
            var byRank = Rank(x).CompareTo(Rank(y));
            if (byRank != 0)
            {
                return byRank;
            }

            // Two nodes of the same rank that are not both library paths, or where either Path is
            // null, count as equal.
            var pathX = (x as SettingsNodeLibraryPath)?.Path;
            var pathY = (y as SettingsNodeLibraryPath)?.Path;
            if (pathX == null || pathY == null)
            {
                return 0;
            }

            var byType = pathX.LibraryInstanceType.CompareTo(pathY.LibraryInstanceType);
            // For example, two paths of the same type with the keys beta and Alpha put Alpha
            // first, because the comparison ignores case.
            return byType != 0 ? byType : string.Compare(pathX.Key, pathY.Key, StringComparison.OrdinalIgnoreCase);
        }

        private static int Rank(PridaniaTreeNode node)
        {
            if (node is SettingsNodeAddLibraryPath)
            {
                return 0;
            }

            return node is SettingsNodeLibraryPath ? 1 : 2;
        }
    }
}
