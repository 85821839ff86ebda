/*
 * Writes and compares the list of per-condition models against an Excel FormatConditions
 * collection by position. Model index i pairs with Excel item i + 1 because the collection is
 * 1-based. ToTarget only updates conditions that exist on both sides and never adds or removes
 * any. HasSamePropertyValues treats a null collection or a different count as a major mismatch,
 * and otherwise returns the highest SameResult of the conditions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Model.Base;
using Microsoft.Office.Interop.Excel;

namespace Pridania.Miriro.Common.Model.Excel
{
    /// <summary>
    /// Writing and comparing the conditional formats of a range, one <see cref="FormatConditionProperties"/> a condition (1-based in Excel).
    /// </summary>
    internal sealed partial class FormatConditionsProperties
    {
        public override void ToTarget(FormatConditions target, List<Exception> errors, string path, ToTargetCustom custom = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            if (ToTargetCustomPassed(custom, string.Empty, target))
            {
                // Example: 3 stored conditions against a range with 2 conditions write only the
                // first 2, and the third is left unused.
                var count = Math.Min(Conditions.Count, target.Count);
                for (var index = 0; index < count; index++)
                {
                    Conditions[index].DoToTarget((FormatCondition)target.Item(index + 1), errors, path, custom);
                }
            }
        }

        public override SameResult HasSamePropertyValues(FormatConditions other, List<Exception> errors, string path, IsEqualCustomMethod isEqualMethod = null)
        {
            if (other == null || other.Count != Conditions.Count)
            {
                return SameResult.MajorNotEqual;
            }

            var results = Conditions.Select((condition, index) =>
                condition.DoHasSamePropertyValues((FormatCondition)other.Item(index + 1), errors, path, isEqualMethod)).ToArray();

            // Max picks the highest SameResult value among the conditions. With no conditions on
            // either side the result is Equal.
            return results.Length == 0 ? SameResult.Equal : results.Max();
        }

        public bool Equals(FormatConditionsProperties other)
        {
            return IsEqualModelProperties(other);
        }
    }
}
