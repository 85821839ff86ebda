/*
 * Defines the numeric conditional formatting rule and the extension methods that test numbers
 * against such rules. NumberFormatRule stores a float threshold, a NumberFormatCondition and the
 * styling to apply, with change-notifying setters, Clone and XML conversion like the other rule
 * types. TryGetFormatRule walks an ordered rule list and picks the rule to use for a number, while
 * ValueMatchRule tests a single rule. Both compare equality within a tolerance of 0.00001 rather
 * than exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating
{
    public static class NumberFormatExtensions
    {
        /// <summary>
        /// Evaluates the rules in order and keeps the last one that matched, unless a matching rule
        /// has StopIfTrue, which ends the scan with that rule. Example: rules [Above 10, Above 50
        /// with StopIfTrue, Above 80] and number 90 give the Above 50 rule. result is only
        /// overwritten on a match, so a caller passing a non-null result gets true back even when
        /// no rule matches; pass null to learn whether any rule applied.
        /// </summary>
        public static bool TryGetFormatRule(this IEnumerable<NumberFormatRule> formatRules, double number, ref NumberFormatRule result)
        {
            // An empty sequence skips the loop and goes straight to the return.
            if (formatRules.Any())
            {
                bool match = false;

                foreach (var rule in formatRules)
                {
                    switch (rule.Condition)
                    {
                        case NumberFormatCondition.Match:
                            // rule.Value is a float widened to double, and the tolerance absorbs
                            // the float rounding. For example, 0.1f widens to about 0.10000000149,
                            // which differs from the double 0.1 by about 1.5e-9, well under
                            // 0.00001, so Match holds.
                            match = (Math.Abs(number - rule.Value) < 0.00001);
                            break;
                        case NumberFormatCondition.DontMatch:
                            // Exact complement of Match: a difference of 0.00001 or more counts as
                            // not matching.
                            match = (Math.Abs(number - rule.Value) >= 0.00001);
                            break;
                        case NumberFormatCondition.Above:
                            // Range conditions compare directly with no tolerance. For number 10
                            // and Value 10, Above and Below are false while AboveOrEqual and
                            // BelowOrEqual are true.
                            match = (number > rule.Value);
                            break;
                        case NumberFormatCondition.AboveOrEqual:
                            match = (number >= rule.Value);
                            break;
                        case NumberFormatCondition.Below:
                            match = (number < rule.Value);
                            break;
                        case NumberFormatCondition.BelowOrEqual:
                            match = (number <= rule.Value);
                            break;
                    }

                    if (match)
                    {
                        result = rule;
                        // StopIfTrue only takes effect on a matching rule; a non-matching rule
                        // with the flag set does not stop the scan.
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
        /// Tests one rule alone, with no ordering or StopIfTrue handling; a condition outside the
        /// listed cases returns false.
        /// </summary>
        public static bool ValueMatchRule(this NumberFormatRule rule, double value)
        {
            bool match = false;
            double epsilon = 0.00001;
            switch (rule.Condition)
            {
                case NumberFormatCondition.Match:
                    {
                        match = (Math.Abs(value - rule.Value) < epsilon);
                        break;
                    }
                case NumberFormatCondition.DontMatch:
                    {
                        // DontMatch here needs a difference strictly greater than epsilon.
                        match = (Math.Abs(value - rule.Value) > epsilon);
                        break;
                    }
                case NumberFormatCondition.Above:
                    {
                        match = (value > rule.Value);
                        break;
                    }
                case NumberFormatCondition.AboveOrEqual:
                    {
                        match = (value >= rule.Value);
                        break;
                    }
                case NumberFormatCondition.Below:
                    {
                        match = (value < rule.Value);
                        break;
                    }
                case NumberFormatCondition.BelowOrEqual:
                    {
                        match = (value <= rule.Value);
                        break;
                    }
            }
            return match;
        }
    }

    public class NumberFormatRule : FormatRule
    {
        /// <summary>
        /// Stored as float, so thresholds keep about seven significant digits; the comparisons
        /// widen it to double.
        /// </summary>
        private float _value = 0;
        private NumberFormatCondition _condition;
        private Color _fontColor = Colors.Transparent;
        private bool? _fontBold;
        private Color _borderColor = Colors.Transparent;
        private Color _backColor = Colors.Transparent;

        public NumberFormatRule()
        {

        }

        public float Value
        {
            get { return _value; }
            set
            {
                if (value != _value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public NumberFormatCondition Condition
        {
            get { return _condition; }
            set
            {
                if (value != _condition)
                {
                    _condition = value;
                    OnPropertyChanged("Condition");
                }
            }
        }

        public Color FontColor
        {
            get { return _fontColor; }
            set
            {
                if (value != _fontColor)
                {
                    _fontColor = value;
                    OnPropertyChanged("FontColor");
                }
            }
        }

        public bool? FontBold
        {
            get { return _fontBold; }
            set
            {
                if (value != _fontBold)
                {
                    _fontBold = value;
                    OnPropertyChanged("FontBold");
                }
            }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                if (value != _borderColor)
                {
                    _borderColor = value;
                    OnPropertyChanged("BorderColor");
                }
            }
        }

        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (value != _backColor)
                {
                    _backColor = value;
                    OnPropertyChanged("BackColor");
                }
            }
        }

        public override FormatRule Clone()
        {
            // Copies all seven settable properties, including the base StopIfTrue, through the
            // setters of a fresh instance that has no subscribers.
            return new NumberFormatRule()
            {
                Value = this.Value,
                Condition = this.Condition,
                StopIfTrue = this.StopIfTrue,
                FontColor = this.FontColor,
                FontBold = this.FontBold,
                BorderColor = this.BorderColor,
                BackColor = this.BackColor
            };
        }

        public override System.Xml.Linq.XElement Serialize()
        {
            var element = new System.Xml.Linq.XElement("NumberFormatRule");

            // These child element names must match the ones FromXElement reads below.
            element.Add(new System.Xml.Linq.XElement("Value", this.Value.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("Condition", this.Condition.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("StopIfTrue", this.StopIfTrue.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("FontColor", this.FontColor.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("FontBold", this.FontBold.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("BorderColor", this.BorderColor.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("BackColor", this.BackColor.ToInvariantString()));

            return element;
        }

        public override void FromXElement(System.Xml.Linq.XElement element)
        {
            // Every child element must be present, since .Value is read on each Element result
            // without a null check. Values are restored through the setters, which raise
            // PropertyChanged for each one that changes.
            this.Value = element.Element("Value").Value.FromInvariantString(0f);
            this.Condition = element.Element("Condition").Value.FromInvariantString(NumberFormatCondition.Match);
            this.StopIfTrue = element.Element("StopIfTrue").Value.FromInvariantString(false);
            this.FontColor = element.Element("FontColor").Value.FromInvariantString();
            this.FontBold = element.Element("FontBold").Value.FromInvariantNullableString(false);
            this.BorderColor = element.Element("BorderColor").Value.FromInvariantString();
            this.BackColor = element.Element("BackColor").Value.FromInvariantString();
        }
    }
}
