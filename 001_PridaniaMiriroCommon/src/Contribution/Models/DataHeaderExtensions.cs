/*
 * Classifies a column by testing every non-blank cell against one rule: a type of Value2 (or
 * Value), a parsed date, a range from 0 to 1, or a fixed set of texts. Each test passes only if
 * the column has at least one non-blank cell and every such cell passes, so a column that is
 * missing or all blank returns false from all of them. IsTextDataColumn combines the others:
 * strings that neither parse as dates nor match any of the special text sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pridania.Miriro.Common.Contribution.Models
{
    /// <summary>
    /// What kind of data a column holds, judged by its non-empty cells; the table designer picks the column type by it.
    /// </summary>
    public static class DataHeaderExtensions
    {
        /// <summary>
        /// Compared after trimming and lowercasing the display text; short codes such as "u" and
        /// "c" also appear in TrendTexts, so a column holding only those counts as both RAG and
        /// trend.
        /// </summary>
        private static readonly string[] RagTexts = { "red", "r", "amber", "a", "yellow", "y", "green", "g", "complete", "c", "k", "unknown", "u", "unkown" };
        private static readonly string[] TrendTexts = { "up", "u", "p", "down", "d", "const", "constant", "c", "n" };
        private static readonly string[] CheckBoxTexts = { "true", "false", "yes", "no", "wahr", "falsch", "ja", "nein", "on", "off", "x" };

        private static IEnumerable<DataItem> Cells(DataHeader header)
        {
            // A null Items collection counts as no cells; blank display texts are skipped, not
            // tested.
            return (header.Items ?? Enumerable.Empty<DataItem>()).Where(e => !string.IsNullOrWhiteSpace(e.DisplayValue));
        }

        private static bool All(DataHeader header, Func<DataItem, bool> predicate)
        {
            var cells = Cells(header).ToList();
            return cells.Count > 0 && cells.All(predicate);
        }

        private static bool AllTexts(DataHeader header, string[] texts)
        {
            // Requires a string value, so a cell whose Value2 is a bool never counts even if it
            // shows "TRUE"; e.g. " Yes " becomes "yes" and matches CheckBoxTexts.
            return All(header, e => e.Value2IncludeParent is string && texts.Contains(e.DisplayValue.Trim().ToLower()));
        }

        private static bool IsNumber(object value)
        {
            return value is double || value is float || value is decimal || value is int || value is long || value is short;
        }

        public static bool IsByteArrayColumn(this DataHeader header)
        {
            return All(header, e => e.Value2IncludeParent is byte[]);
        }

        public static bool IsDateTimeTypeDataColumn(this DataHeader header)
        {
            return All(header, e => e.ValueIncludeParent is DateTime || e.Value2IncludeParent is DateTime);
        }

        public static bool IsDateDataColumn(this DataHeader header)
        {
            DateTime date;
            return All(header, e => e.Value2IncludeParent is string && DateTime.TryParse(e.DisplayValue, out date));
        }

        public static bool IsNumberTypeDataColumn(this DataHeader header)
        {
            return All(header, e => IsNumber(e.Value2IncludeParent));
        }

        /// <summary>
        /// Numbers that are all shares between 0 and 1 (e.g. 75 %)
        /// </summary>
        public static bool IsProgressDataColumn(this DataHeader header)
        {
            return header.IsNumberTypeDataColumn() && All(header, e => Convert.ToDouble(e.Value2IncludeParent) >= 0 && Convert.ToDouble(e.Value2IncludeParent) <= 1);
        }

        public static bool IsBoolTypeDataColumn(this DataHeader header)
        {
            return All(header, e => e.Value2IncludeParent is bool);
        }

        public static bool IsCheckBoxDataColumn(this DataHeader header)
        {
            return AllTexts(header, CheckBoxTexts);
        }

        public static bool IsRAGDataColumn(this DataHeader header)
        {
            return AllTexts(header, RagTexts);
        }

        public static bool IsTrendDataColumn(this DataHeader header)
        {
            return AllTexts(header, TrendTexts);
        }

        /// <summary>
        /// Free text: texts that are no dates, check marks, RAG states or trends
        /// </summary>
        public static bool IsTextDataColumn(this DataHeader header)
        {
            // Each of the Is...Column calls below walks the cells again.
            return All(header, e => e.Value2IncludeParent is string)
                && !header.IsDateDataColumn() && !header.IsCheckBoxDataColumn() && !header.IsRAGDataColumn() && !header.IsTrendDataColumn();
        }
    }
}
