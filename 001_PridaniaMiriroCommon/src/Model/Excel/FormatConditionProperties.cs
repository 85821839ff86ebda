/*
 * Copies one Excel conditional format into a store of values keyed by name and back, and compares
 * a live condition against the stored values. FromSource reads Type, Operator, Formula1 and
 * Formula2 under the four name constants. ToTarget replays them through FormatCondition.Modify.
 * HasSamePropertyValues checks Type first and then the other three. When the COM call fails, the
 * operator and formula reads fall back to 0 or an empty string. On the way back those fallbacks
 * become Type.Missing, so a stored zero or empty value means "not given" rather than a real
 * argument.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Interop.Excel;

namespace Pridania.Miriro.Common.Model.Excel
{
    /// <summary>
    /// Model of one conditional format of an Excel range: its type, operator and formulas.
    /// </summary>
    internal sealed class FormatConditionProperties : SyncProperties<FormatCondition>, IExtendedEquatable<FormatConditionProperties, FormatCondition>, IEquatable<FormatConditionProperties>
    {
        /// <summary>
        /// These are the keys the values are stored under. FromSource, ToTarget and
        /// HasSamePropertyValues must use the same key for each property, or written and compared
        /// values will not line up.
        /// </summary>
        private const string TypeName = "Type";
        private const string OperatorName = "Operator";
        private const string Formula1Name = "Formula1";
        private const string Formula2Name = "Formula2";

        public FormatConditionProperties()
        {
        }

        public FormatConditionProperties(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        {
        }

        public override void FromSource(FormatCondition source, List<Exception> errors, string path, FromSourceCustom custom = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            // Nothing is read unless FromSourceCustomPassed accepts the condition as a whole,
            // which is asked with an empty property name.
            if (FromSourceCustomPassed(custom, string.Empty, source))
            {
                SetFromSourceValue(TypeName, source.Type);
                // Operator and formulas do not exist for every type of condition
                SetFromSourceValue(OperatorName, Execute.Call(() => source.Operator, 0, Execute.CatchMode.CatchDoNothing));
                SetFromSourceValue(Formula1Name, Execute.Call(() => source.Formula1, string.Empty, Execute.CatchMode.CatchDoNothing));
                SetFromSourceValue(Formula2Name, Execute.Call(() => source.Formula2, string.Empty, Execute.CatchMode.CatchDoNothing));
            }
        }

        public override void ToTarget(FormatCondition target, List<Exception> errors, string path, ToTargetCustom custom = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            // Without a stored Type there is nothing to rebuild, so the target is left as it is.
            if (ToTargetCustomPassed(custom, string.Empty, target) && HasValue(TypeName))
            {
                // Example: a stored Operator of 0 and a Formula2 of "" both go to Modify as
                // Type.Missing, so Excel receives only the type and Formula1.
                target.Modify(
                    (XlFormatConditionType)Value<int>(TypeName),
                    ValueOrMissing(Value<int>(OperatorName)),
                    ValueOrMissing(Value<string>(Formula1Name)),
                    ValueOrMissing(Value<string>(Formula2Name)));
            }
        }

        public override SameResult HasSamePropertyValues(FormatCondition other, List<Exception> errors, string path, IsEqualCustomMethod isEqualMethod = null)
        {
            // A different Type makes the whole condition a major mismatch, while different
            // operators or formulas count only as minor. other must not be null here, since
            // other.Type is read before anything else.
            if (!IsEqualLog(other, TypeName, other.Type, isEqualMethod))
            {
                return SameResult.MajorNotEqual;
            }

            // All three comparisons run before the result is combined, so IsEqualLog sees each of
            // them. The reads use the same fallbacks as FromSource, so an unreadable operator
            // compares as 0.
            var sameOperator = IsEqualLog(other, OperatorName, Execute.Call(() => other.Operator, 0, Execute.CatchMode.CatchDoNothing), isEqualMethod);
            var sameFormula1 = IsEqualLog(other, Formula1Name, Execute.Call(() => other.Formula1, string.Empty, Execute.CatchMode.CatchDoNothing), isEqualMethod);
            var sameFormula2 = IsEqualLog(other, Formula2Name, Execute.Call(() => other.Formula2, string.Empty, Execute.CatchMode.CatchDoNothing), isEqualMethod);

            return sameOperator && sameFormula1 && sameFormula2 ? SameResult.Equal : SameResult.MinorNotEqual;
        }

        /// <summary>
        /// Compares the stored values of two models rather than a model with a live
        /// FormatCondition.
        /// </summary>
        public bool Equals(FormatConditionProperties other)
        {
            return IsEqualModelProperties(other);
        }

        /// <summary>
        /// Zero stands for an unset operator, so it is sent as Type.Missing instead of a literal 0.
        /// </summary>
        private static object ValueOrMissing(int value)
        {
            return value == 0 ? Type.Missing : (object)value;
        }

        private static object ValueOrMissing(string value)
        {
            return string.IsNullOrEmpty(value) ? Type.Missing : (object)value;
        }
    }
}
