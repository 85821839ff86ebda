/*
 * Holds one date-based conditional formatting rule for the table designer. It stores a date to
 * compare against, a condition, whether the time part is ignored, and the font, border and
 * background styling that goes with the rule. Each property setter raises a change notification
 * only when the new value differs from the stored one. Clone copies every setting, including the
 * inherited StopIfTrue. Serialize and FromXElement round-trip the same settings as named child
 * elements in invariant-string form.
 */
using System;
using System.Windows.Media;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating
{
    public class DateFormatRule : FormatRule
    {
        private DateTime _value;
        private DateFormatCondition _condition;
        /// <summary>
        /// Starts as null. The colour fields start as Transparent and IgnoreTime starts as true;
        /// these are the values a new rule has before anything is assigned.
        /// </summary>
        private bool? _fontBold;
        private bool _ignoreTime = true;
        private Color _fontColor = Colors.Transparent;
        private Color _borderColor = Colors.Transparent;
        private Color _backColor = Colors.Transparent;

        public DateFormatRule()
        {

        }

        public DateTime Value
        {
            get { return _value; }
            set
            {
                // The equality check keeps repeated assignments quiet: setting the same date twice
                // raises "Value" once. The other setters in this class follow the same pattern.
                if (value != _value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public bool IgnoreTime
        {
            get { return _ignoreTime; }
            set
            {
                if (value != _ignoreTime)
                {
                    _ignoreTime = value;
                    OnPropertyChanged("IgnoreTime");
                }
            }
        }

        public DateFormatCondition Condition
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
                // Color compares its channel values, so assigning an equal colour built separately
                // raises no notification.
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
            // The object initializer goes through the public setters, so the copy raises
            // notifications for each value that differs from the defaults.
            return new DateFormatRule()
            {
                Value = this.Value,
                Condition = this.Condition,
                IgnoreTime = this.IgnoreTime,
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

            // Each child element name matches the property name. FromXElement looks the elements
            // up by these same names, so renaming one here breaks reading.
            element.Add(new System.Xml.Linq.XElement("Value", this.Value.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("Condition", this.Condition.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("IgnoreTime", this.IgnoreTime.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("StopIfTrue", this.StopIfTrue.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("FontColor", this.FontColor.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("FontBold", this.FontBold.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("BorderColor", this.BorderColor.ToInvariantString()));
            element.Add(new System.Xml.Linq.XElement("BackColor", this.BackColor.ToInvariantString()));

            return element;
        }

        /// <summary>
        /// Assigning through the properties, not the fields, means listeners are notified of every
        /// value that changes while loading.
        /// </summary>
        public override void FromXElement(System.Xml.Linq.XElement element)
        {
            // The second argument to each read is a default handed to the extension method. For
            // Value it is DateTime.MinValue and for Condition it is Match.
            this.Value = element.Element("Value").Value.FromInvariantString(DateTime.MinValue);
            this.Condition = element.Element("Condition").Value.FromInvariantString(DateFormatCondition.Match);
            // The explicit string cast yields null when the IgnoreTime element is absent, so such
            // XML still loads. The other reads use .Value and need their element to be present.
            this.IgnoreTime = ((string)element.Element("IgnoreTime")).FromInvariantString(true);
            this.StopIfTrue = element.Element("StopIfTrue").Value.FromInvariantString(false);
            this.FontColor = element.Element("FontColor").Value.FromInvariantString();
            // FontBold is nullable, so it is read with the nullable variant of the extension, with
            // false as the default.
            this.FontBold = element.Element("FontBold").Value.FromInvariantNullableString(false);
            this.BorderColor = element.Element("BorderColor").Value.FromInvariantString();
            this.BackColor = element.Element("BackColor").Value.FromInvariantString();
        }
    }
}
