using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;

namespace Pridania.Miriro.Common.Model.Mso
{
    /// <summary>
    /// Contains the line formatting properties of an object.
    /// </summary>
    public class LineFormat : SyncProperties<Microsoft.Office.Core.LineFormat>, IExtendedEquatable<LineFormat, Microsoft.Office.Core.LineFormat>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public LineFormat()
        {
        }

        /// <summary>
        /// Constructor setting the parent and the instance property name
        /// </summary>
        /// <param name="parent">Parent model wrapper class</param>
        /// <param name="instancePropertyName">Optional the name of the propety to the model instance in the model properties dictionary</param>
        public LineFormat(ModelProperties parent, string instancePropertyName)
            : base(parent, instancePropertyName)
        {
        }

        /// <summary>
        /// Constructor setting the parent and the instance property name
        /// </summary>
        /// <param name="parent">Parent model wrapper class</param>
        /// <param name="instancePropertyName">Optional the name of the propety to the model instance in the model properties dictionary</param>
        /// <param name="source">Source</param>
        /// <param name="errorLog">List to store thrown exceptions</param>
        /// <param name="type">Controlls the behavior</param>
        /// <param name="customPassed">Custom method to determine if a property should be changed</param>
        public LineFormat(ModelProperties parent, string instancePropertyName, Microsoft.Office.Core.LineFormat source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
            : base(parent, instancePropertyName)
        {
            // The new wrapper is filled from source during construction, so it is ready to use
            // once the constructor returns.
            DoFromSource(source, errorLog, type, customPassed);
        }

        /// <summary>
        /// Determines whether the line is visible.
        /// </summary>
        public MsoTriState? Visible
        {
            get
            {
                // Returns null when no Visible value was stored, so callers can tell "not read"
                // apart from msoFalse.
                MsoTriState? visible = null;
                if (HasValue("Visible"))
                {
                    visible = Value<MsoTriState>("Visible");
                }

                return visible;
            }
        }

        /// <summary>
        /// Method to read actual property values out of the source class and write the data to the model wrapper class instance.
        /// </summary>
        /// <param name="source">source with the values</param>
        /// <param name="errorLog">List to store thrown exceptions</param>
        /// <param name="type">Controlls the behavior</param>
        /// <param name="customPassed">Custom method to determine if a property should be changed</param>
        public override void FromSource(Microsoft.Office.Core.LineFormat source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            // check parameter
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                // check if the line is visible if not skip all properties at all
                if (FromSourceCustomPassed(customPassed, "Visible", source.Visible))
                {
                    // Visible is stored only if the custom check allows it. The check below still
                    // reads source.Visible directly, so the other properties are read for a
                    // visible line even when Visible itself was skipped.
                    this.SetFromSourceValue("Visible", source.Visible);
                }

                // For a line that is not visible, none of the values below are stored. This leaves
                // the HasValue checks in ToTarget false, so those properties are never written.
                if (source.Visible == MsoTriState.msoTrue)
                {
                    // Weight and the other plain values have no per-property custom check. Only
                    // Transparency and the two colors can be filtered out one by one.
                    this.SetFromSourceValue("Weight", source.Weight);
                    if (FromSourceCustomPassed(customPassed, "Transparency", source.Transparency))
                    {
                        this.SetFromSourceValue("Transparency", source.Transparency);
                    }

                    this.SetFromSourceValue("DashStyle", source.DashStyle);
                    this.SetFromSourceValue("Style", source.Style);
                    this.SetFromSourceValue("BeginArrowheadLength", source.BeginArrowheadLength);
                    this.SetFromSourceValue("BeginArrowheadStyle", source.BeginArrowheadStyle);
                    this.SetFromSourceValue("BeginArrowheadWidth", source.BeginArrowheadWidth);
                    this.SetFromSourceValue("EndArrowheadLength", source.EndArrowheadLength);
                    this.SetFromSourceValue("EndArrowheadStyle", source.EndArrowheadStyle);
                    this.SetFromSourceValue("EndArrowheadWidth", source.EndArrowheadWidth);
                    this.SetFromSourceValue("Pattern", source.Pattern);
                    this.SetFromSourceValue("InsetPen", source.InsetPen);

                    // BackColor. 
                    if (FromSourceCustomPassed(customPassed, "BackColor", source.BackColor))
                    {
                        // The color is read into the nested ColorFormat model held under
                        // "BackColor", not into a new object.
                        Value<ColorFormat>("BackColor").DoFromSource(source.BackColor, errorLog, type, customPassed);
                    }

                    // ForeColor
                    if (FromSourceCustomPassed(customPassed, "ForeColor", source.ForeColor))
                    {
                        Value<ColorFormat>("ForeColor").DoFromSource(source.ForeColor, errorLog, type, customPassed);
                    }
                }
            }
        }

        /// <summary>
        /// Method to set the actual values on the target class.
        /// </summary>
        /// <param name="target">The target object for the values</param>
        /// <param name="errorLog">List to store thrown exceptions</param>
        /// <param name="type">Controlls the behavior</param>
        /// <param name="customPassed">Custom method to determine if a property should be changed</param>
        public override void ToTarget(Microsoft.Office.Core.LineFormat target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            // check parameter
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                // write visibility only, if custom
                if (ToTargetCustomPassed(customPassed, "Visible", target.Visible))
                {
                    // The decision to write the remaining properties uses the stored Visible
                    // value, not target.Visible. They are written for a stored msoTrue even if
                    // this assignment was skipped.
                    target.Visible = Value<MsoTriState>("Visible");
                }

                // force to set other properties if the custom method requests it or if visible is msoTrue
                if ((customPassed != null ? ToTargetCustomPassed(customPassed, "ForceSetPropertiesAllways", target) : false) || Value<MsoTriState>("Visible") == MsoTriState.msoTrue)
                {
                    // weight
                    if (HasValue("Weight"))
                    {
                        // Every property below is guarded by HasValue, because a line read while
                        // hidden stored none of them.
                        target.Weight = Value<float>("Weight");
                    }

                    // transparency
                    if (HasValue("Transparency") && ToTargetCustomPassed(customPassed, "Transparency", target.Transparency))
                    {
                        target.Transparency = PositiveFloat("Transparency");
                    }

                    // DashStyle
                    if (HasValue("DashStyle"))
                    {
                        target.DashStyle = Value<MsoLineDashStyle>("DashStyle");
                    }

                    // Style
                    if (HasValue("Style"))
                    {
                        target.Style = Value<MsoLineStyle>("Style");
                    }

                    // InsetPen
                    if (HasValue("InsetPen"))
                    {
                        target.InsetPen = Value<MsoTriState>("InsetPen");
                    }

                    // ForeColor
                    if (HasValue("ForeColor") && ToTargetCustomPassed(customPassed, "ForeColor", target.ForeColor))
                    {
                        // Unlike BackColor, ForeColor can also be skipped by the custom check.
                        Value<ColorFormat>("ForeColor").DoToTarget(target.ForeColor, errorLog, type, customPassed);
                    }

                    // BackColor
                    if (HasValue("BackColor"))
                    {
                        Value<ColorFormat>("BackColor").DoToTarget(target.BackColor, errorLog, type, customPassed);
                    }

                    // All arrowhead assignments run inside one Execute.Call with
                    // CatchMode.CatchDoNothing, so an exception from one of them skips every
                    // assignment after it in this block.
                    Execute.Call(() =>
                    {
                        // BeginArrowheadLength
                        if (HasValue("BeginArrowheadLength") && target.BeginArrowheadLength != Value<MsoArrowheadLength>("BeginArrowheadLength"))
                        {
                            // Each arrowhead property is assigned only when it differs from the
                            // target, so unchanged values are never written.
                            target.BeginArrowheadLength = Value<MsoArrowheadLength>("BeginArrowheadLength");
                        }

                        // BeginArrowheadStyle
                        if (HasValue("BeginArrowheadStyle") && target.BeginArrowheadStyle != Value<MsoArrowheadStyle>("BeginArrowheadStyle"))
                        {
                            target.BeginArrowheadStyle = Value<MsoArrowheadStyle>("BeginArrowheadStyle");
                        }

                        // BeginArrowheadWidth
                        if (HasValue("BeginArrowheadWidth") && target.BeginArrowheadWidth != Value<MsoArrowheadWidth>("BeginArrowheadWidth"))
                        {
                            target.BeginArrowheadWidth = Value<MsoArrowheadWidth>("BeginArrowheadWidth");
                        }

                        // EndArrowheadLength
                        if (HasValue("EndArrowheadLength") && target.EndArrowheadLength != Value<MsoArrowheadLength>("EndArrowheadLength"))
                        {
                            target.EndArrowheadLength = Value<MsoArrowheadLength>("EndArrowheadLength");
                        }

                        // EndArrowheadStyle
                        if (HasValue("EndArrowheadStyle") && target.EndArrowheadStyle != Value<MsoArrowheadStyle>("EndArrowheadStyle"))
                        {
                            target.EndArrowheadStyle = Value<MsoArrowheadStyle>("EndArrowheadStyle");
                        }

                        // EndArrowheadWidth
                        if (HasValue("EndArrowheadWidth") && target.EndArrowheadWidth != Value<MsoArrowheadWidth>("EndArrowheadWidth"))
                        {
                            target.EndArrowheadWidth = Value<MsoArrowheadWidth>("EndArrowheadWidth");
                        }
                    }, Execute.CatchMode.CatchDoNothing);
                }
            }
        }

        /// <summary>
        /// Compare this instance with other class
        /// </summary> 
        /// <param name="other">Other class to compare</param>
        /// <returns>True if equal</returns>
        public bool Equals(LineFormat other)
        {
            // Compares only the stored model properties of both wrappers; no Office object is
            // touched.
            return IsEqualModelProperties(other);
        }

        /// <summary>
        /// Compare the actual property values of this instance with the given source.
        /// </summary>
        /// <param name="other">The source of the comparition</param>
        /// <param name="errorLog">List to store thrown exceptions</param>
        /// <param name="type">Controlls the behavior</param>
        /// <param name="isEqualMethod">Custom method to compare property values</param>
        /// <returns>True if all property values are equal</returns>
        public override SameResult HasSamePropertyValues(Microsoft.Office.Core.LineFormat other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            // sameResult only collects minor color differences. Every other mismatch below returns
            // at once.
            SameResult sameResult = SameResult.Equal;
            SameResult preResult = SameResult.Equal;

            // compare the visibility first
            if (!this.IsEqualLog(other, "Visible", other.Visible, isEqualMethod, "LineFormat"))
            {
                // Visibility is checked first. If it differs, nothing else is compared.
                return SameResult.MinorNotEqual;
            }

            // comare other values only if forced or if the line is visible
            if ((isEqualMethod != null ? (int)isEqualMethod(this, "ForceSetPropertiesAllways", other.Visible, other) : 0) == 1 || this.HasEqualValue(MsoTriState.msoTrue, "Visible", "LineFormat"))
            {
                // Details are compared only when the custom method returns 1 for
                // "ForceSetPropertiesAllways" or the stored Visible is msoTrue. If neither holds,
                // two hidden lines with equal Visible count as Equal.
                if (HasValueLog("ForeColor", "LineFormat"))
                {
                    preResult = Value<ColorFormat>("ForeColor").DoHasSamePropertyValues(other.ForeColor, errorLog, type, isEqualMethod);

                    // return if mandatory values are not equal
                    if (preResult == SameResult.MajorNotEqual)
                    {
                        return preResult;
                    }

                    // if at least one value is not equal keep this in mind
                    if (preResult == SameResult.MinorNotEqual)
                    {
                        sameResult = preResult;
                    }
                }
                else
                {
                    // A missing stored ForeColor counts as different without comparing the live
                    // color.
                    return SameResult.MinorNotEqual;
                }

                if (HasValueLog("BackColor", "LineFormat"))
                {
                    preResult = Value<ColorFormat>("BackColor").DoHasSamePropertyValues(other.BackColor, errorLog, type, isEqualMethod);

                    // return if mandatory values are not equal
                    if (preResult == SameResult.MajorNotEqual)
                    {
                        return preResult;
                    }

                    // if at least one value is not equal keep this in mind
                    if (preResult == SameResult.MinorNotEqual)
                    {
                        sameResult = preResult;
                    }
                }
                else
                {
                    return SameResult.MinorNotEqual;
                }

                // All three begin-arrowhead values must be stored. If any one is missing, the
                // result is MinorNotEqual.
                if (HasValueLog("BeginArrowheadLength", "LineFormat") && HasValueLog("BeginArrowheadStyle", "LineFormat") && HasValueLog("BeginArrowheadWidth", "LineFormat"))
                {
                    if (!this.IsEqualLog(other, "BeginArrowheadLength", other.BeginArrowheadLength, isEqualMethod, "LineFormat"))
                    {
                        return SameResult.MinorNotEqual;
                    }

                    if (!this.IsEqualLog(other, "BeginArrowheadStyle", other.BeginArrowheadStyle, isEqualMethod, "LineFormat"))
                    {
                        return SameResult.MinorNotEqual;
                    }

                    if (!this.IsEqualLog(other, "BeginArrowheadWidth", other.BeginArrowheadWidth, isEqualMethod, "LineFormat"))
                    {
                        return SameResult.MinorNotEqual;
                    }
                }
                else
                {
                    return SameResult.MinorNotEqual;
                }

                // This follows the same rule as the begin arrowhead: all three end values must be
                // stored.
                if (HasValueLog("EndArrowheadLength", "LineFormat") && HasValueLog("EndArrowheadStyle", "LineFormat") && HasValueLog("EndArrowheadWidth", "LineFormat"))
                {
                    if (!this.IsEqualLog(other, "EndArrowheadLength", other.EndArrowheadLength, isEqualMethod, "LineFormat"))
                    {
                        return SameResult.MinorNotEqual;
                    }

                    if (!this.IsEqualLog(other, "EndArrowheadStyle", other.EndArrowheadStyle, isEqualMethod, "LineFormat"))
                    {
                        return SameResult.MinorNotEqual;
                    }

                    if (!this.IsEqualLog(other, "EndArrowheadWidth", other.EndArrowheadWidth, isEqualMethod, "LineFormat"))
                    {
                        return SameResult.MinorNotEqual;
                    }
                }
                else
                {
                    return SameResult.MinorNotEqual;
                }

                // Weight is the only line property here whose mismatch counts as MajorNotEqual.
                if (!this.IsEqualLog(other, "Weight", other.Weight, isEqualMethod, "LineFormat"))
                {
                    return SameResult.MajorNotEqual;
                }

                if (!this.IsEqualLog(other, "Transparency", other.Transparency, isEqualMethod, "LineFormat"))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!this.IsEqualLog(other, "DashStyle", other.DashStyle, isEqualMethod, "LineFormat"))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!this.IsEqualLog(other, "InsetPen", other.InsetPen, isEqualMethod, "LineFormat"))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!this.IsEqualLog(other, "Style", other.Style, isEqualMethod, "LineFormat"))
                {
                    return SameResult.MinorNotEqual;
                }
            }

            // When this is MinorNotEqual, the difference came from ForeColor or BackColor only.
            return sameResult;
        }
    }
}
