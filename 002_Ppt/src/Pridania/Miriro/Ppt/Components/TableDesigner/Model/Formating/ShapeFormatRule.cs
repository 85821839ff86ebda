/*
 * Defines the text-comparison rule for shapes and the extension methods that test a shape's text
 * against such rules. ShapeFormatRule holds the comparison string, a ShapeFormatCondition,
 * IgnoreCase and Trim flags and the styling to apply, with change-notifying setters, Clone and XML
 * conversion. TryGetFormatRule picks one rule from an ordered list and ValueMatchRule tests a
 * single rule; both route each condition to one of four private helpers, and the negated
 * conditions simply invert Equal and Contains. Each helper maps null to an empty string,
 * optionally lowercases and trims both sides, then compares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating
{
    public static class ShapeFormatExtensions
    {
        /// <summary>
        /// Every rule is tested in order, the last matching rule wins, and a matching rule with
        /// StopIfTrue ends the scan at once. Example: text 'Total' with rules [StartsWith 'T',
        /// Contains 'tal' with StopIfTrue, Equal 'Total'] returns the Contains rule. A non-null
        /// result passed in survives when nothing matches, and the method then returns true.
        /// </summary>
        public static bool TryGetFormatRule(this IEnumerable<ShapeFormatRule> formatRules, string text, ref ShapeFormatRule result)
        {
            if (formatRules.Any())
            {
                bool match = false;

                foreach (var rule in formatRules)
                {
                    switch (rule.Condition)
                    {
                        case ShapeFormatCondition.Equal:
                            match = EqualOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                            break;
                        case ShapeFormatCondition.NotEqual:
                            // NotEqual and ContainsNot are plain negations, so they match exactly
                            // where Equal and Contains fail, after the same lowercasing and
                            // trimming.
                            match = !EqualOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                            break;
                        case ShapeFormatCondition.Contains:
                            match = ContainsOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                            break;
                        case ShapeFormatCondition.ContainsNot:
                            match = !ContainsOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                            break;
                        case ShapeFormatCondition.StartsWith:
                            match = StartsWithOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                            break;
                        case ShapeFormatCondition.EndsWith:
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
        /// Tests one rule alone, ignoring StopIfTrue; a condition outside the six cases yields
        /// false.
        /// </summary>
        public static bool ValueMatchRule(this ShapeFormatRule rule, string text)
        {
            bool match = false;
            switch (rule.Condition)
            {
                case ShapeFormatCondition.Equal:
                    {
                        match = EqualOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                        break;
                    }
                case ShapeFormatCondition.NotEqual:
                    {
                        match = !EqualOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                        break;
                    }
                case ShapeFormatCondition.Contains:
                    {
                        match = ContainsOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                        break;
                    }
                case ShapeFormatCondition.ContainsNot:
                    {
                        match = !ContainsOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                        break;
                    }
                case ShapeFormatCondition.StartsWith:
                    {
                        match = StartsWithOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                        break;
                    }
                case ShapeFormatCondition.EndsWith:
                    {
                        match = EndsWithOperation(rule.Value, text, rule.IgnoreCase, rule.Trim);
                        break;
                    }
            }
            return match;
        }

        private static bool EqualOperation(string value, string text, bool ignoreCase, bool trim)
        {
            // Null on either side becomes empty, so a null Value equals empty or null text and the
            // comparison never throws on null.
            var actual = text ?? string.Empty;
            var expected = value ?? string.Empty;

            // ToLower uses the current culture, so case folding of some letters can differ from
            // one culture to another.
            if (ignoreCase)
            {
                actual = actual.ToLower();
                expected = expected.ToLower();
            }

            // Trimming runs after lowercasing and on both sides: value ' Abc ' with ignoreCase and
            // trim set equals text 'abc'.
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

            // IndexOf(string) is a culture-sensitive search. An empty expected string is found at
            // index 0, so an empty or null Value makes Contains match every text and ContainsNot
            // match none.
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

            // StartsWith(string) compares culture-sensitively, and an empty expected string
            // matches any text.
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

            // EndsWith(string) is also culture-sensitive. For example, 'Report.pdf' ends with '
            // PDF ' only when both ignoreCase and trim are set.
            return actual.EndsWith(expected);
        }
    }

    public class ShapeFormatRule : FormatRule
    {
        /// <summary>
        /// Null until set; the match helpers treat null as an empty string.
        /// </summary>
        private string _value;
        /// <summary>
        /// Both flags start false, so matching is case-sensitive and whitespace-exact until they
        /// are set.
        /// </summary>
        private bool _ignoreCase;
        private bool _trim;
        private ShapeFormatCondition _condition;
        private Color _fontColor = Colors.Transparent;
        private bool? _fontBold;
        private Color _borderColor = Colors.Transparent;
        private Color _backColor = Colors.Transparent;

        public ShapeFormatRule()
        {

        }

        public string Value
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

        public bool IgnoreCase
        {
            get { return _ignoreCase; }
            set
            {
                if (value != _ignoreCase)
                {
                    _ignoreCase = value;
                    OnPropertyChanged("IgnoreCase");
                }
            }
        }

        public bool Trim
        {
            get { return _trim; }
            set
            {
                if (value != _trim)
                {
                    _trim = value;
                    OnPropertyChanged("Trim");
                }
            }
        }

        public ShapeFormatCondition Condition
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
            // Copies all nine settable properties, including IgnoreCase and Trim, through the
            // setters of a new instance that has no subscribers.
            return new ShapeFormatRule()
            {
                Value = this.Value,
                Condition = this.Condition,
                StopIfTrue = this.StopIfTrue,
                FontColor = this.FontColor,
                FontBold = this.FontBold,
                BorderColor = this.BorderColor,
                BackColor = this.BackColor,
                IgnoreCase = this.IgnoreCase,
                Trim = this.Trim
            };
        }

        public override System.Xml.Linq.XElement Serialize()
        {
            var element = new System.Xml.Linq.XElement("ShapeFormatRule");

            // Value goes in as raw element text without conversion. A null Value produces an empty
            // element, which FromXElement reads back as an empty string rather than null; the
            // match helpers treat both alike.
            element.Add(new System.Xml.Linq.XElement("Value", this.Value));
            element.Add(new System.Xml.Linq.XElement("Condition", this.Condition.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("StopIfTrue", this.StopIfTrue.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("FontColor", this.FontColor.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("FontBold", this.FontBold.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("BorderColor", this.BorderColor.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("BackColor", this.BackColor.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("IgnoreCase", this.IgnoreCase.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("Trim", this.Trim.ToInvariantString()));

            return element;
        }

        public override void FromXElement(System.Xml.Linq.XElement element)
        {
            // All nine child elements must be present, because .Value is read on each Element
            // result without a null check.
            this.Value = element.Element("Value").Value;
            this.Condition = element.Element("Condition").Value.FromInvariantString(ShapeFormatCondition.Equal);
            this.StopIfTrue = element.Element("StopIfTrue").Value.FromInvariantString(false);
            this.FontColor = element.Element("FontColor").Value.FromInvariantString();
            this.FontBold = element.Element("FontBold").Value.FromInvariantNullableString(false);
            this.BorderColor = element.Element("BorderColor").Value.FromInvariantString();
            this.BackColor = element.Element("BackColor").Value.FromInvariantString();
            this.IgnoreCase = element.Element("IgnoreCase").Value.FromInvariantString(false);
            this.Trim = element.Element("Trim").Value.FromInvariantString(false);
        }
    }

}
