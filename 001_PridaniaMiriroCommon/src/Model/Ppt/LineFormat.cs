/*
 * Mirrors a PowerPoint line format into this model's property store, writes the stored values back
 * to a live line, and grades how far a live line differs from the stored one. FromSource always
 * considers Visible, but reads the other line properties only while the source line is visible
 * (msoTrue). The back and fore colours are delegated to the nested ColorFormat models kept under
 * their property names. ToTarget writes Visible first and then writes the rest only when the
 * stored line is visible or the custom callback approves. HasSamePropertyValues treats a different
 * Weight as a major difference and most other differences as minor.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;

namespace Pridania.Miriro.Common.Model.Ppt
{
    /// <summary>
    /// Implements the PowerPoint <see cref="Microsoft.Office.Interop.PowerPoint.LineFormat"/>.
    /// </summary>
    public class LineFormat : SyncProperties<Microsoft.Office.Interop.PowerPoint.LineFormat>,
        IExtendedEquatable<LineFormat, Microsoft.Office.Interop.PowerPoint.LineFormat>,
        IEquatable<LineFormat>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LineFormat"/> class.
        /// </summary>
        public LineFormat()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LineFormat"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="instancePropertyName">Name of the instance property.</param>
        public LineFormat(ModelProperties parent, String instancePropertyName)
            : base(parent, instancePropertyName)
        {
        }

        /// <summary>
        /// Fills the new instance from source straight after the base constructor runs, using the
        /// DoFromSource overload that takes only the source, so no error log, type or custom
        /// callback is supplied.
        /// </summary>
        public LineFormat(ModelProperties parent, String instancePropertyName, Microsoft.Office.Interop.PowerPoint.LineFormat source)
            : base(parent, instancePropertyName)
        {
            DoFromSource(source);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LineFormat"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="instancePropertyName">Name of the instance property.</param>
        /// <param name="source">The sources.</param>
        /// <param name="errorLog">The error log.</param>
        /// <param name="type">The type.</param>
        /// <param name="customPassed">The custom passed.</param>
        public LineFormat(ModelProperties parent, String instancePropertyName,
            Microsoft.Office.Interop.PowerPoint.LineFormat source,
            List<Exception> errorLog, String type, FromSourceCustom customPassed = null)
            : base(parent, instancePropertyName)
        {
            // Loads from source at construction and forwards errorLog, type and customPassed
            // unchanged, so the initial load is filtered by the same callback the caller passes.
            DoFromSource(source, errorLog, type, customPassed);
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="LineFormat"/> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public MsoTriState? Visible
        {
            get
            {
                // Starts as null so that callers can tell "never read" apart from msoFalse;
                // Value<MsoTriState> alone could not make that distinction.
                MsoTriState? visible = default(MsoTriState?);
                if (HasValue(nameof(Microsoft.Office.Interop.PowerPoint.LineFormat.Visible)))
                {
                    // Only a stored Visible is returned. For example, before any FromSource the
                    // property is null, and after reading a hidden line it is msoFalse.
                    visible = Value<MsoTriState>(nameof(Microsoft.Office.Interop.PowerPoint.LineFormat.Visible));
                }

                return visible;
            }
        }

        /// <summary>
        /// Transfers the specified PowerPoint sources values to this instance.
        /// </summary>
        /// <param name="source">The PowerPoint sources.</param>
        /// <param name="errorLog">The error log.</param>
        /// <param name="type">The type.</param>
        /// <param name="customPassed">The custom passed.</param>
        public override void FromSource(Microsoft.Office.Interop.PowerPoint.LineFormat source,
            List<Exception> errorLog, String type, FromSourceCustom customPassed = null)
        {
            // The null check comes before any callback is consulted, so a null source throws even
            // when customPassed would have skipped the whole object.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // The String.Empty key asks the callback whether this object should be read at all; if
            // it declines, nothing is stored.
            if (FromSourceCustomPassed(customPassed, String.Empty, source))
            {
                // Visible has its own callback key, so a caller can exclude it while still letting
                // the other properties through.
                if (FromSourceCustomPassed(customPassed, nameof(source.Visible), source.Visible))
                {
                    SetFromSourceValue(nameof(source.Visible), source.Visible);
                }

                // The test reads the live source.Visible, not the stored value, so the detail
                // properties are read for a visible line even if the callback kept Visible from
                // being stored. For msoFalse or msoTriStateMixed, this call stores nothing beyond
                // Visible.
                if (source.Visible == MsoTriState.msoTrue)
                {
                    // Weight and the properties below are stored without asking the callback; only
                    // Transparency and the two colours are filtered individually.
                    SetFromSourceValue(nameof(source.Weight), source.Weight);
                    if (FromSourceCustomPassed(customPassed, nameof(source.Transparency), source.Transparency))
                    {
                        SetFromSourceValue(nameof(source.Transparency), source.Transparency);
                    }

                    SetFromSourceValue(nameof(source.DashStyle), source.DashStyle);
                    SetFromSourceValue(nameof(source.Style), source.Style);
                    SetFromSourceValue(nameof(source.BeginArrowheadLength), source.BeginArrowheadLength);
                    SetFromSourceValue(nameof(source.BeginArrowheadStyle), source.BeginArrowheadStyle);
                    SetFromSourceValue(nameof(source.BeginArrowheadWidth), source.BeginArrowheadWidth);
                    SetFromSourceValue(nameof(source.EndArrowheadLength), source.EndArrowheadLength);
                    SetFromSourceValue(nameof(source.EndArrowheadStyle), source.EndArrowheadStyle);
                    SetFromSourceValue(nameof(source.EndArrowheadWidth), source.EndArrowheadWidth);
                    SetFromSourceValue(nameof(source.Pattern), source.Pattern);
                    SetFromSourceValue(nameof(source.InsetPen), source.InsetPen);
                    // The colour is read into the ColorFormat already held under the same key,
                    // with the same errorLog, type and customPassed passed down, so the callback
                    // also filters the colour's own properties.
                    if (FromSourceCustomPassed(customPassed, nameof(source.BackColor), source.BackColor))
                    {
                        Value<ColorFormat>(nameof(source.BackColor)).DoFromSource(source.BackColor, errorLog, type,
                            customPassed);
                    }

                    if (FromSourceCustomPassed(customPassed, nameof(source.ForeColor), source.ForeColor))
                    {
                        Value<ColorFormat>(nameof(source.ForeColor)).DoFromSource(source.ForeColor, errorLog, type,
                            customPassed);
                    }
                }
            }
        }

        /// <summary>
        /// Transfers this instances values to the specified PowerPoint target.
        /// </summary>
        /// <param name="target">The PowerPoint target.</param>
        /// <param name="errorLog">The error log.</param>
        /// <param name="type">The type.</param>
        /// <param name="customPassed">The custom passed.</param>
        public override void ToTarget(Microsoft.Office.Interop.PowerPoint.LineFormat target,
            List<Exception> errorLog, String type, ToTargetCustom customPassed = null)
        {
            // As in FromSource, a null target throws before the callback is asked anything.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (ToTargetCustomPassed(customPassed, String.Empty, target))
            {
                // Visible is written before the other properties, and the callback sees the
                // target's current Visible value.
                if (ToTargetCustomPassed(customPassed, nameof(target.Visible), target.Visible))
                {
                    target.Visible = Value<MsoTriState>(nameof(target.Visible));
                }

                // The remaining properties are written when a callback approves the key named
                // after ModelProperties.FromSource for this target, or when the stored Visible is
                // msoTrue. With no callback, only the stored visibility decides; for example, a
                // stored msoFalse means only Visible is written.
                if ((customPassed != null && ToTargetCustomPassed(customPassed, nameof(ModelProperties.FromSource), target))
                    || (Value<MsoTriState>(nameof(target.Visible)) == MsoTriState.msoTrue))
                {
                    // Each property is written only if it was stored, so properties that were
                    // never read (for instance, from a hidden source line) leave the target's
                    // current values untouched.
                    if (HasValue((nameof(target.Weight))))
                    {
                        target.Weight = Value<float>(nameof(target.Weight));
                    }

                    // Transparency needs both a stored value and callback approval, and it is
                    // written through PositiveFloat rather than Value<float>.
                    if (HasValue((nameof(target.Transparency)))
                        && ToTargetCustomPassed(customPassed, nameof(target.Transparency), target.Transparency))
                    {
                        target.Transparency = PositiveFloat(nameof(target.Transparency));
                    }

                    if (HasValue((nameof(target.DashStyle))))
                    {
                        target.DashStyle = Value<MsoLineDashStyle>(nameof(target.DashStyle));
                    }

                    if (HasValue((nameof(target.Style))))
                    {
                        target.Style = Value<MsoLineStyle>(nameof(target.Style));
                    }

                    if (HasValue((nameof(target.InsetPen))))
                    {
                        target.InsetPen = Value<MsoTriState>(nameof(target.InsetPen));
                    }

                    // ForeColor needs both a stored value and callback approval, whereas BackColor
                    // below only needs a stored value; customPassed is passed into the nested
                    // colour write as well.
                    if (HasValue(nameof(target.ForeColor)) && ToTargetCustomPassed(customPassed, nameof(target.ForeColor), target.ForeColor))
                    {
                        Value<ColorFormat>(nameof(target.ForeColor)).DoToTarget(target.ForeColor, errorLog, type, customPassed);
                    }

                    if (HasValue((nameof(target.BackColor))))
                    {
                        Value<ColorFormat>(nameof(target.BackColor)).DoToTarget(target.BackColor, errorLog, type, customPassed);
                    }

                    // The six arrowhead writes share one lambda run through Execute.Call with
                    // CatchMode.CatchDoNothing. An exception from one assignment therefore skips
                    // every assignment after it in this block.
                    Execute.Call(() =>
                    {
                        // Each arrowhead property is compared with the target's current value
                        // first and assigned only when it differs, so unchanged values are not
                        // reassigned.
                        if (HasValue(nameof(target.BeginArrowheadLength))
                            && target.BeginArrowheadLength != Value<MsoArrowheadLength>(nameof(target.BeginArrowheadLength)))
                        {
                            target.BeginArrowheadLength = Value<MsoArrowheadLength>(nameof(target.BeginArrowheadLength));
                        }

                        if (HasValue(nameof(target.BeginArrowheadStyle))
                            && target.BeginArrowheadStyle != Value<MsoArrowheadStyle>(nameof(target.BeginArrowheadStyle)))
                        {
                            target.BeginArrowheadStyle = Value<MsoArrowheadStyle>(nameof(target.BeginArrowheadStyle));
                        }

                        if (HasValue(nameof(target.BeginArrowheadWidth))
                            && target.BeginArrowheadWidth != Value<MsoArrowheadWidth>(nameof(target.BeginArrowheadWidth)))
                        {
                            target.BeginArrowheadWidth = Value<MsoArrowheadWidth>(nameof(target.BeginArrowheadWidth));
                        }

                        if (HasValue(nameof(target.EndArrowheadLength))
                            && target.EndArrowheadLength != Value<MsoArrowheadLength>(nameof(target.EndArrowheadLength)))
                        {
                            target.EndArrowheadLength = Value<MsoArrowheadLength>(nameof(target.EndArrowheadLength));
                        }

                        if (HasValue(nameof(target.EndArrowheadStyle))
                            && target.EndArrowheadStyle != Value<MsoArrowheadStyle>(nameof(target.EndArrowheadStyle)))
                        {
                            target.EndArrowheadStyle = Value<MsoArrowheadStyle>(nameof(target.EndArrowheadStyle));
                        }

                        if (HasValue(nameof(target.EndArrowheadWidth))
                            && target.EndArrowheadWidth != Value<MsoArrowheadWidth>(nameof(target.EndArrowheadWidth)))
                        {
                            target.EndArrowheadWidth = Value<MsoArrowheadWidth>(nameof(target.EndArrowheadWidth));
                        }
                    }, Execute.CatchMode.CatchDoNothing);
                }
            }
        }

        /// <summary>
        /// Returns true, if all properties of the other object are equal to the properties of this object.
        /// </summary>
        /// <param name="other">An other object to compare to this object.</param>
        public Boolean Equals(LineFormat other)
        {
            // Compares two models through the base IsEqualModelProperties, whereas
            // HasSamePropertyValues compares this model against a live PowerPoint line.
            return IsEqualModelProperties(other);
        }

        /// <summary>
        /// Determines whether <paramref name="other" /> has the same property values like this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <param name="errorLog">The error log.</param>
        /// <param name="type">The type.</param>
        /// <param name="isEqualMethod">The is equal method.</param>
        public override SameResult HasSamePropertyValues(Microsoft.Office.Interop.PowerPoint.LineFormat other,
            List<Exception> errorLog, String type, IsEqualCustomMethod isEqualMethod = null)
        {
            // same keeps the worst non-fatal result found so far, res holds a nested colour
            // comparison result, and custom holds the callback's verdict for the property being
            // checked.
            var same = SameResult.Equal;
            SameResult res = SameResult.Equal;
            SamePropertyValues? custom = null;

            // A Visible difference returns MinorNotEqual straight away, before any other property
            // is looked at.
            if (!IsEqualLog(other, nameof(other.Visible), other.Visible, isEqualMethod, nameof(errorLog)))
            {
                return SameResult.MinorNotEqual;
            }

            // Without a callback, custom becomes IsNotEqual, so the check below then depends only
            // on the stored Visible.
            custom = isEqualMethod?.Invoke(this, nameof(other.Visible),
                 other.Visible, other) ?? SamePropertyValues.IsNotEqual;
            // The remaining properties are compared only if the callback reports Visible as equal
            // or the stored Visible is msoTrue. With no callback and a stored msoFalse, the method
            // skips to the end and returns Equal, however the weights or colours differ.
            if (custom == SamePropertyValues.IsEqual
                || HasEqualValue(MsoTriState.msoTrue, nameof(other.Visible), nameof(errorLog)))
            {
                // There are three outcomes for the colour. A callback verdict other than
                // NotProceed decides it, and IsNotEqual is only noted as minor. Otherwise a stored
                // colour is compared in depth. A missing stored colour returns MinorNotEqual.
                custom = isEqualMethod?.Invoke(this, nameof(other.BackColor),
                    other.BackColor, other);
                if (custom != null && custom != SamePropertyValues.NotProceed)
                {
                    if (custom.Value == SamePropertyValues.IsNotEqual)
                    {
                        same = SameResult.MinorNotEqual;
                    }
                }
                else if (HasValue(nameof(other.BackColor)))
                {
                    res = Value<ColorFormat>(nameof(other.BackColor)).DoHasSamePropertyValues(other.BackColor,
                        errorLog,
                        type, isEqualMethod);
                    // A major colour difference ends the comparison at once. A minor one is
                    // remembered in same, and checking continues so that a later major difference
                    // can still take over.
                    if (res == SameResult.MajorNotEqual)
                    {
                        return res;
                    }

                    if (res == SameResult.MinorNotEqual)
                    {
                        same = res;
                    }
                }
                else
                {
                    return SameResult.MinorNotEqual;
                }

                // ForeColor follows the same three-way rule as BackColor.
                custom = isEqualMethod?.Invoke(this, nameof(other.ForeColor),
                    other.ForeColor, other);
                if (custom != null && custom != SamePropertyValues.NotProceed)
                {
                    if (custom.Value == SamePropertyValues.IsNotEqual)
                    {
                        same = SameResult.MinorNotEqual;
                    }
                }
                else if (HasValue(nameof(other.ForeColor)))
                {
                    res = Value<ColorFormat>(nameof(other.ForeColor)).DoHasSamePropertyValues(other.ForeColor,
                        errorLog,
                        type, isEqualMethod);
                    if (res == SameResult.MajorNotEqual)
                    {
                        return res;
                    }

                    if (res == SameResult.MinorNotEqual)
                    {
                        same = res;
                    }
                }
                else
                {
                    return SameResult.MinorNotEqual;
                }

                // Arrow Style
                if (HasValueLog(nameof(other.BeginArrowheadLength), nameof(errorLog))
                    && HasValueLog(nameof(other.BeginArrowheadStyle), nameof(errorLog))
                    && HasValueLog(nameof(other.BeginArrowheadWidth), nameof(errorLog)))
                {
                    // This branch is reached only when all three begin-arrowhead values are
                    // stored. Each mismatch returns MinorNotEqual at once, so the properties after
                    // it are not compared.
                    if (!IsEqualLog(other, nameof(other.BeginArrowheadLength), other.BeginArrowheadLength, isEqualMethod, nameof(errorLog)))
                    {
                        return SameResult.MinorNotEqual;
                    }

                    if (!IsEqualLog(other, nameof(other.BeginArrowheadStyle), other.BeginArrowheadStyle, isEqualMethod, nameof(errorLog)))
                    {
                        return SameResult.MinorNotEqual;
                    }

                    if (!IsEqualLog(other, nameof(other.BeginArrowheadWidth), other.BeginArrowheadWidth, isEqualMethod, nameof(errorLog)))
                    {
                        return SameResult.MinorNotEqual;
                    }
                }
                else
                {
                    // If any begin-arrowhead value was never stored, the result is a minor
                    // difference, even when everything else matches.
                    return SameResult.MinorNotEqual;
                }

                // The end arrowhead uses the same all-three-stored rule as the begin arrowhead.
                if (HasValueLog(nameof(other.EndArrowheadLength), nameof(errorLog))
                    && HasValueLog(nameof(other.EndArrowheadStyle), nameof(errorLog))
                    && HasValueLog(nameof(other.EndArrowheadWidth), nameof(errorLog)))
                {
                    if (!IsEqualLog(other, nameof(other.EndArrowheadLength), other.EndArrowheadLength, isEqualMethod, nameof(errorLog)))
                    {
                        return SameResult.MinorNotEqual;
                    }

                    if (!IsEqualLog(other, nameof(other.EndArrowheadStyle), other.EndArrowheadStyle, isEqualMethod, nameof(errorLog)))
                    {
                        return SameResult.MinorNotEqual;
                    }

                    if (!IsEqualLog(other, nameof(other.EndArrowheadWidth), other.EndArrowheadWidth, isEqualMethod, nameof(errorLog)))
                    {
                        return SameResult.MinorNotEqual;
                    }
                }
                else
                {
                    return SameResult.MinorNotEqual;
                }

                // Weight is the only direct line property whose mismatch is graded MajorNotEqual.
                if (!IsEqualLog(other, nameof(other.Weight), other.Weight, isEqualMethod, nameof(errorLog)))
                {
                    return SameResult.MajorNotEqual;
                }

                // Transparency, DashStyle, InsetPen and Style mismatches each return MinorNotEqual
                // at once.
                if (!IsEqualLog(other, nameof(other.Transparency), other.Transparency, isEqualMethod, nameof(errorLog)))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, nameof(other.DashStyle), other.DashStyle, isEqualMethod, nameof(errorLog)))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, nameof(other.InsetPen), other.InsetPen, isEqualMethod, nameof(errorLog)))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, nameof(other.Style), other.Style, isEqualMethod, nameof(errorLog)))
                {
                    return SameResult.MinorNotEqual;
                }
            }

            // Returns Equal, or MinorNotEqual when a colour comparison or a colour callback
            // verdict recorded a minor difference without any early return.
            return same;
        }
    }
}
