/*
 * Matching logic for text formatting rules, the same as the shape rule extensions but typed to
 * TextFormatRule and TextFormatCondition. TryGetFormatRule scans an ordered rule list for a piece
 * of text. It keeps the last matching rule, or stops at the first matching rule that has
 * StopIfTrue. ValueMatchRule tests one rule in isolation. The four private helpers map null to
 * empty, apply optional lowercasing and trimming to both sides, then run an equality, IndexOf,
 * StartsWith or EndsWith comparison; the negated conditions invert Equal and Contains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating
{
    public static class TextFormatExtensions
    {
        /// <summary>
        /// Example: text 'Draft v2' with rules [Contains 'draft' with IgnoreCase, EndsWith 'v1']
        /// returns the first rule, because EndsWith fails and leaves the earlier result in place.
        /// An empty list or no match leaves result as it was passed in, and the return value only
        /// reports whether it is non-null.
        /// </summary>
        public static bool TryGetFormatRule(this IEnumerable<TextFormatRule> formatRules, string text, ref TextFormatRule result)
        {
            if (formatRules.Any())
            {
                bool match = false;

                foreach (var rule in formatRules)
                {
                    // A rule is read only through Condition, Value, IgnoreCase, Trim and
                    // StopIfTrue; its styling plays no part in the selection.
                    switch (rule.Condition)
                    {
                        case TextFormatCondition.Equal:
                            match = EqualOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                            break;
                        case TextFormatCondition.NotEqual:
                            match = !EqualOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                            break;
                        case TextFormatCondition.Contains:
                            match = ContainsOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                            break;
                        case TextFormatCondition.ContainsNot:
                            match = !ContainsOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                            break;
                        case TextFormatCondition.StartsWith:
                            match = StartsWithOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                            break;
                        case TextFormatCondition.EndsWith:
                            match = EndsWithOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                            break;
                    }

                    if (match)
                    {
                        result = rule;
                        if (rule.StopIfTrue)
                        {
                            break;
                        }
                    }
                }
            }
            return (result != null);
        }

        /// <summary>
        /// Tests a single rule with no StopIfTrue handling; a condition outside the six cases
        /// returns false.
        /// </summary>
        public static bool ValueMatchRule(this TextFormatRule rule, string text)
        {
            bool match = false;
            switch (rule.Condition)
            {
                case TextFormatCondition.Equal:
                    {
                        match = EqualOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                        break;
                    }
                case TextFormatCondition.NotEqual:
                    {
                        match = !EqualOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                        break;
                    }
                case TextFormatCondition.Contains:
                    {
                        match = ContainsOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                        break;
                    }
                case TextFormatCondition.ContainsNot:
                    {
                        match = !ContainsOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                        break;
                    }
                case TextFormatCondition.StartsWith:
                    {
                        match = StartsWithOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                        break;
                    }
                case TextFormatCondition.EndsWith:
                    {
                        match = EndsWithOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                        break;
                    }
            }
            return match;
        }

        private static bool EqualOperation(string value, string text, bool ignoreCase, bool trim)
        {
            // Null text or Value becomes empty, so Equal between a null Value and empty text is
            // true.
            var actual = text ?? string.Empty;
            var expected = value ?? string.Empty;

            // Lowercasing uses the current culture and happens before trimming; both steps change
            // both sides.
            if (ignoreCase)
            {
                actual = actual.ToLower();
                expected = expected.ToLower();
            }

            if (trim)
            {
                actual = actual.Trim();
                expected = expected.Trim();
            }

            return (actual == expected);
        }

        private static bool ContainsOperation(string value, string text, bool ignoreCase, bool trim)
        {
            var actual = text ?? string.Empty;
            var expected = value ?? string.Empty;

            if (ignoreCase)
            {
                actual = actual.ToLower();
                expected = expected.ToLower();
            }

            if (trim)
            {
                actual = actual.Trim();
                expected = expected.Trim();
            }

            // An empty expected string is found at index 0, so an empty Value matches Contains for
            // every text and never matches ContainsNot.
            return (actual.IndexOf(expected) > -1);
        }

        private static bool StartsWithOperation(string value, string text, bool ignoreCase, bool trim)
        {
            var actual = text ?? string.Empty;
            var expected = value ?? string.Empty;

            if (ignoreCase)
            {
                actual = actual.ToLower();
                expected = expected.ToLower();
            }

            if (trim)
            {
                actual = actual.Trim();
                expected = expected.Trim();
            }

            // Culture-sensitive prefix test. With trim set, leading spaces in the text are
            // dropped, so '  Note: x' starts with 'note' only when IgnoreCase is also set.
            return actual.StartsWith(expected);
        }

        private static bool EndsWithOperation(string value, string text, bool ignoreCase, bool trim)
        {
            var actual = text ?? string.Empty;
            var expected = value ?? string.Empty;

            if (ignoreCase)
            {
                actual = actual.ToLower();
                expected = expected.ToLower();
            }

            if (trim)
            {
                actual = actual.Trim();
                expected = expected.Trim();
            }

            // Culture-sensitive suffix test; an empty expected string matches any text.
            return actual.EndsWith(expected);
        }
    }
}
