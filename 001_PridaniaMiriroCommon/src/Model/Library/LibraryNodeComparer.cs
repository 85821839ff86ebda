/*
 * Supplies a shared comparer that sorts library tree nodes by folder status and then by title.
 */
using System.Collections.Generic;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Patterns;

namespace Pridania.Miriro.Common.Model.Library
{
    /// <summary>
    /// Orders library nodes: folders first, then by title.
    /// </summary>
    internal sealed class LibraryNodeComparer : Singleton<LibraryNodeComparer>, IComparer<PridaniaTreeNode>
    {
        public LibraryNodeComparer()
        {
        }

        public int Compare(PridaniaTreeNode x, PridaniaTreeNode y)
        {
            int result = 0;
            if (x is LibraryFolder && !(y is LibraryFolder))
            {
                result = -1;
            }
            else if (!(x is LibraryFolder) && y is LibraryFolder)
            {
                result = 1;
            }
            if (result != 0)
            {
                return result;
            }
            // Here both nodes are folders or neither is, so the title decides. A null node or
            // title counts as a null string, which string.Compare puts before any non-null title,
            // so null against "A" gives a negative result.
            return string.Compare(x?.Annotation.Title.Value, y?.Annotation.Title.Value);
        }
    }
}
