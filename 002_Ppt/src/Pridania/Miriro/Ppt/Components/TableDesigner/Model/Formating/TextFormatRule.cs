/*
 * Describes a text condition (value, condition, ignore-case and trim flags) and the formatting it
 * applies (font color, bold, border and back colors). Each setter raises PropertyChanged only when
 * the new value differs. Clone copies every setting, including StopIfTrue from the base rule.
 * Serialize writes one child element per setting, and FromXElement reads the same names back
 * through the setters.
 */
using System.Windows.Media;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating
{
    /// <summary>
    /// Conditional format of a textbox cell: when the cell's text meets the condition, its font, border and back colors.
    /// </summary>
    public class TextFormatRule : FormatRule
    {
        private string _value;
        private bool _ignoreCase;
        private bool _trim;
        private TextFormatCondition _condition;
        /// <summary>
        /// The colors start as Transparent and FontBold starts as null.
        /// </summary>
        private Color _fontColor = Colors.Transparent;
        private bool? _fontBold;
        private Color _borderColor = Colors.Transparent;
        private Color _backColor = Colors.Transparent;

        public string Value
        {
            get { return _value; }
            set
            {
                // String inequality here compares text, so assigning equal text raises no change
                // event.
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

        public TextFormatCondition Condition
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
                // With a nullable bool, null and false differ, so switching from null to false
                // raises FontBold.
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

        /// <summary>
        /// The copy is built through the setters on a fresh rule. Only settings that differ from
        /// the new rule's defaults raise events, and no listener is attached yet.
        /// </summary>
        public override FormatRule Clone()
        {
            return new TextFormatRule()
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
            var element = new System.Xml.Linq.XElement("TextFormatRule");

            // Value is written as it is, not through ToInvariantString. A null Value gives an
            // empty element, which reads back as an empty string.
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

        /// <summary>
        /// Element returns null for a missing child, so reading .Value then throws
        /// NullReferenceException. All nine children must be present.
        /// </summary>
        public override void FromXElement(System.Xml.Linq.XElement element)
        {
            this.Value = element.Element("Value").Value;
            // Condition uses Equal as its fallback argument and the bool flags use false. The
            // three colors pass no fallback.
            this.Condition = element.Element("Condition").Value.FromInvariantString(TextFormatCondition.Equal);
            this.StopIfTrue = element.Element("StopIfTrue").Value.FromInvariantString(false);
            this.FontColor = element.Element("FontColor").Value.FromInvariantString();
            // FontBold is read through the nullable parser, so a saved null can be told apart from
            // false, with false as its fallback argument.
            this.FontBold = element.Element("FontBold").Value.FromInvariantNullableString(false);
            this.BorderColor = element.Element("BorderColor").Value.FromInvariantString();
            this.BackColor = element.Element("BackColor").Value.FromInvariantString();
            this.IgnoreCase = element.Element("IgnoreCase").Value.FromInvariantString(false);
            // Each assignment goes through its setter, so loading raises PropertyChanged for every
            // setting that differs from the current one.
            this.Trim = element.Element("Trim").Value.FromInvariantString(false);
        }
    }
}
