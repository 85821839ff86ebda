/*
 * Provides small internal helpers: an immutable two-value pair with value equality, an Office
 * ribbon dropdown handler that sets a proofing language, predicates over ModelProperties that flag
 * fixed combinations of model types and property names, two table shape extensions, and date-rule
 * matching. The dropdown's item count, labels and selection all index
 * ProofingLanguageApplier.LanguageIdMap by position, so they line up only while that map
 * enumerates in a stable order between ribbon callbacks. The date helpers share six private
 * comparisons: FindMatchingDateRule walks a rule sequence in order, while RuleMatches evaluates a
 * single rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Extensions;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
using Mso = Pridania.Miriro.Common.Model.Mso;
using Ppt = Pridania.Miriro.Common.Model.Ppt;
/// <summary>
/// Immutable pair whose equality and hash depend on both values rather than on reference identity.
/// </summary>
internal sealed class Pair4<T0, T1> {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 first;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T1 second;
    [System.Diagnostics.DebuggerHiddenAttribute()]
    public Pair4(T0 first, T1 second) {
        this.first = first;
        this.second = second;
    }
    public T0 GetFirst() {
        return first;
    }
    public T1 GetSecond() {
        return second;
    }
    [System.Diagnostics.DebuggerHiddenAttribute()]
    public override bool Equals(object obj) {
        Pair4<T0, T1> other = obj as Pair4<T0, T1>;
        // The reference check short-circuits self-comparison; otherwise the `as` cast gives null
        // for any other type, and EqualityComparer<T>.Default treats two null fields as equal.
        return (object)this == (object)other || (other != null && global::System.Collections.Generic.EqualityComparer<T0>.Default.Equals(first, other.first) && global::System.Collections.Generic.EqualityComparer<T1>.Default.Equals(second, other.second));
    }
    [System.Diagnostics.DebuggerHiddenAttribute()]
    public override int GetHashCode() {
        // Each field's hash goes through the same default comparer that Equals uses, so pairs that
        // compare equal always produce the same hash.
        return (-1867067243 + global::System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(first)) * -1521134295 + global::System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(second);
    }
    [System.Diagnostics.DebuggerHiddenAttribute()]
    public override string ToString() {
        // Joins the two values with a semicolon, for example a pair of 3 and "a" gives "3;a".
        return $"{first};{second}";
    }
}
[HandlerId("spellCheckDropDown")]
internal sealed class SpellCheckDropDownHandler : SelectionChangedHandler {
	public SpellCheckDropDownHandler() {
	}
	/// <summary>
	/// The dropdown is reported as available in every ribbon state.
	/// </summary>
	public override bool IsAvailable(Microsoft.Office.Core.IRibbonControl control) {
		return true;
	}
	public override OnActionResult DDOnAction(Microsoft.Office.Core.IRibbonControl control, string selectedId, int selectedIndex) {
		// Only this control id changes state, but the result is EmptyPassed for any control.
		if (control.Id == "spellCheckDropDown") {
			// The selected index maps to the entry at the same position in LanguageIdMap, and that
			// entry's Value becomes the language to apply. The order matters: the language is
			// stored first, and the label and the two spell-check controls are then invalidated so
			// the ribbon queries them again and reads the new value.
			PridaniaFactory.GetInstance<Ribbon>().proofingLanguage = ProofingLanguageApplier.LanguageIdMap.ElementAt(selectedIndex).Value;
			PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl("lblFormattingLanguageValue");
			PridaniaFactory.GetInstance<Ribbon>().DoInvalidateControl(new[] { "masterSpellCheckPresentation", "masterSpellCheckSlide" });
		}
		return OnActionResult.EmptyPassed;
	}
	public override int GetItemCount(Microsoft.Office.Core.IRibbonControl control) {
		// The item count comes from the same map as the labels, so every index the ribbon passes
		// back is within range.
		return ProofingLanguageApplier.LanguageIdMap.Count;
	}
	public override string GetItemLabel(Microsoft.Office.Core.IRibbonControl control, int index) {
		// Keys are the labels shown to the user; the matching Values are what DDOnAction stores.
		return ProofingLanguageApplier.LanguageIdMap.ElementAt(index).Key;
	}
}
internal static class CellFormatFilters {
	/// <summary>
	/// Returns false when the properties belong to one of the listed model-type groups and NameIs
	/// accepts the given name with the listed pair of arguments, and true for every other property.
	/// The value argument does not affect the result.
	/// </summary>
	internal static bool IsSkippedTextProperty(this ModelProperties properties, string name, object value) {
		if (properties.ModelTypeIs<Mso.FillFormat, Mso.Font2, Mso.TextRange2, Ppt.TextFrame2>() && properties.NameIs(name, "Visible", "Off")) {
			return false;
		}
		if (properties.ModelTypeIs<Mso.FillFormat, Mso.Font2, Mso.TextRange2, Ppt.TextFrame2>() && properties.NameIs(name, "Visible", "On")) {
			return false;
		}
		if (properties.ModelTypeIs<Mso.FillFormat, Mso.Font2, Mso.TextRange2, Ppt.TextFrame2>() && properties.NameIs(name, "Visible", "Value")) {
			return false;
		}
		if (properties.ModelTypeIs<Mso.Font2, Mso.TextRange2, Ppt.TextFrame2, Ppt.Shape>() && properties.NameIs(name, "Visible", "TextFrame2.AutoSize")) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Checks the Ppt.FillFormat/Ppt.Shape group for Off, Inherited and On, and the
	/// Mso.FillFormat/Ppt.Shape group for On and Value; any match returns false.
	/// </summary>
	internal static bool IsSkippedShapeFillProperty(this ModelProperties properties, string name, object value) {
		if (properties.ModelTypeIs<Ppt.FillFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "Off")) {
			return false;
		}
		if (properties.ModelTypeIs<Ppt.FillFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "Inherited")) {
			return false;
		}
		if (properties.ModelTypeIs<Ppt.FillFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "On")) {
			return false;
		}
		if (properties.ModelTypeIs<Mso.FillFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "On")) {
			return false;
		}
		if (properties.ModelTypeIs<Mso.FillFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "Value")) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Same pattern for line formatting: Off, On or Value in the LineFormat/Shape group gives
	/// false, anything else gives true.
	/// </summary>
	internal static bool IsSkippedShapeLineProperty(this ModelProperties properties, string name, object value) {
		if (properties.ModelTypeIs<Ppt.LineFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "Off")) {
			return false;
		}
		if (properties.ModelTypeIs<Ppt.LineFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "On")) {
			return false;
		}
		if (properties.ModelTypeIs<Ppt.LineFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "Value")) {
			return false;
		}
		return true;
	}
}
internal static class TableShapeExtensions {
	internal static void CreateFinalShapes(this Table table) {
		// Delegates to the table's Final model, which builds the slide shapes.
		table.Final.CreatePptShapes();
	}
	internal static bool ExtendsBelowAdorner(this FinalSeperator seperator) {
		// The comparison is strict, so a separator whose bottom is exactly level with the
		// adorner's bounding shape does not count as extending below it.
		return seperator.ShapeBottom() > seperator.Table.Adorner.BoundingShape.Bottom();
	}
}
internal static class ShapeFormatFilters {
	/// <summary>
	/// Shares its checks with CellFormatFilters.IsSkippedTextProperty: false for the four listed
	/// combinations, true otherwise.
	/// </summary>
	internal static bool IsIgnoredTextProperty(this ModelProperties properties, string name, object value) {
		if (properties.ModelTypeIs<Mso.FillFormat, Mso.Font2, Mso.TextRange2, Ppt.TextFrame2>() && properties.NameIs(name, "Visible", "Off")) {
			return false;
		}
		if (properties.ModelTypeIs<Mso.FillFormat, Mso.Font2, Mso.TextRange2, Ppt.TextFrame2>() && properties.NameIs(name, "Visible", "On")) {
			return false;
		}
		if (properties.ModelTypeIs<Mso.FillFormat, Mso.Font2, Mso.TextRange2, Ppt.TextFrame2>() && properties.NameIs(name, "Visible", "Value")) {
			return false;
		}
		if (properties.ModelTypeIs<Mso.Font2, Mso.TextRange2, Ppt.TextFrame2, Ppt.Shape>() && properties.NameIs(name, "Visible", "TextFrame2.AutoSize")) {
			return false;
		}
		return true;
	}
	internal static bool IsIgnoredFillProperty(this ModelProperties properties, string name, object value) {
		if (properties.ModelTypeIs<Ppt.FillFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "Off")) {
			return false;
		}
		if (properties.ModelTypeIs<Ppt.FillFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "Inherited")) {
			return false;
		}
		if (properties.ModelTypeIs<Ppt.FillFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "On")) {
			return false;
		}
		if (properties.ModelTypeIs<Ppt.FillFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "On")) {
			return false;
		}
		// The Value check here includes Ppt.TextFrame2 in the type group, unlike the Off,
		// Inherited and On checks above it.
		if (properties.ModelTypeIs<Ppt.FillFormat, Ppt.TextFrame2, Ppt.Shape>() && properties.NameIs(name, "Visible", "Value")) {
			return false;
		}
		return true;
	}
	internal static bool IsIgnoredLineProperty(this ModelProperties properties, string name, object value) {
		if (properties.ModelTypeIs<Ppt.LineFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "Off")) {
			return false;
		}
		if (properties.ModelTypeIs<Ppt.LineFormat, Ppt.Shape>() && properties.NameIs(name, "Visible", "On")) {
			return false;
		}
		// The Value check pairs LineFormat with TextFrame2 instead of Shape.
		if (properties.ModelTypeIs<Ppt.LineFormat, Ppt.TextFrame2>() && properties.NameIs(name, "Visible", "Value")) {
			return false;
		}
		return true;
	}
}
internal static class DateFormatRuleExtensions {
	/// <summary>
	/// A null date returns false at once and leaves matchingRule as passed in. Otherwise rules are
	/// tested in order and each match overwrites matchingRule, so the last match wins unless a
	/// matching rule has StopIfTrue. Example: rule A matches without StopIfTrue and rule B matches
	/// with StopIfTrue, giving B; if A had StopIfTrue, the loop would end on A.
	/// </summary>
	public static bool FindMatchingDateRule(this IEnumerable<DateFormatRule> rules, DateTime? date, ref DateFormatRule matchingRule) {
		if (!date.HasValue) {
			return false;
		}
		if (rules.Any()) {
			bool isMatch = false;
			foreach (DateFormatRule item in rules) {
				switch (item.Condition) {
				case DateFormatCondition.Match:
					isMatch = Matches(item.Value, date.Value, item.IgnoreTime);
					break;
				case DateFormatCondition.DontMatch:
					isMatch = DoesNotMatch(item.Value, date.Value, item.IgnoreTime);
					break;
				case DateFormatCondition.Above:
					isMatch = IsAbove(item.Value, date.Value, item.IgnoreTime);
					break;
				case DateFormatCondition.AboveOrEqual:
					isMatch = IsAboveOrEqual(item.Value, date.Value, item.IgnoreTime);
					break;
				case DateFormatCondition.Below:
					isMatch = IsBelow(item.Value, date.Value, item.IgnoreTime);
					break;
				case DateFormatCondition.BelowOrEqual:
					isMatch = IsBelowOrEqual(item.Value, date.Value, item.IgnoreTime);
					break;
				}
				if (isMatch) {
					matchingRule = item;
					if (item.StopIfTrue) {
						break;
					}
				}
			}
		}
		// The result reflects matchingRule after the loop, so a non-null rule passed in by the
		// caller yields true even when nothing in the sequence matched.
		return matchingRule != null;
	}
	/// <summary>
	/// Applies one rule's condition to the date and reports false for a null date or for a
	/// condition outside the six listed cases.
	/// </summary>
	public static bool RuleMatches(this DateFormatRule rule, DateTime? date) {
		if (!date.HasValue) {
			return false;
		}
		bool result = false;
		switch (rule.Condition) {
		case DateFormatCondition.Match:
			result = Matches(rule.Value, date.Value, rule.IgnoreTime);
			break;
		case DateFormatCondition.DontMatch:
			result = DoesNotMatch(rule.Value, date.Value, rule.IgnoreTime);
			break;
		case DateFormatCondition.Above:
			result = IsAbove(rule.Value, date.Value, rule.IgnoreTime);
			break;
		case DateFormatCondition.AboveOrEqual:
			result = IsAboveOrEqual(rule.Value, date.Value, rule.IgnoreTime);
			break;
		case DateFormatCondition.Below:
			result = IsBelow(rule.Value, date.Value, rule.IgnoreTime);
			break;
		case DateFormatCondition.BelowOrEqual:
			result = IsBelowOrEqual(rule.Value, date.Value, rule.IgnoreTime);
			break;
		}
		return result;
	}
	private static bool Matches(DateTime ruleValue, DateTime date, bool ignoreTime) {
		// Without ignoreTime the whole DateTime is compared by ticks; with it, both sides first go
		// through ToDay.
		if (!ignoreTime) {
			return date == ruleValue;
		}
		return DateTimeExtensions.ToDay(date) == ruleValue.ToDay();
	}
	private static bool DoesNotMatch(DateTime ruleValue, DateTime date, bool ignoreTime) {
		if (!ignoreTime) {
			return date != ruleValue;
		}
		return DateTimeExtensions.ToDay(date) != ruleValue.ToDay();
	}
	/// <summary>
	/// Above means the tested date is later than the rule value; Below means it is earlier.
	/// </summary>
	private static bool IsAbove(DateTime ruleValue, DateTime date, bool ignoreTime) {
		if (!ignoreTime) {
			return date > ruleValue;
		}
		return DateTimeExtensions.ToDay(date) > ruleValue.ToDay();
	}
	private static bool IsAboveOrEqual(DateTime ruleValue, DateTime date, bool ignoreTime) {
		if (!ignoreTime) {
			return date >= ruleValue;
		}
		return DateTimeExtensions.ToDay(date) >= ruleValue.ToDay();
	}
	private static bool IsBelow(DateTime ruleValue, DateTime date, bool ignoreTime) {
		if (!ignoreTime) {
			return date < ruleValue;
		}
		return DateTimeExtensions.ToDay(date) < ruleValue.ToDay();
	}
	private static bool IsBelowOrEqual(DateTime ruleValue, DateTime date, bool ignoreTime) {
		if (!ignoreTime) {
			return date <= ruleValue;
		}
		return DateTimeExtensions.ToDay(date) <= ruleValue.ToDay();
	}
}
