/*
 * Copies a PowerPoint ColorFormat into stored values keyed by property name, writes them back, and
 * compares a live ColorFormat with them. FromSource reads every color property, and SchemeColor is
 * read through SafePropertyGet. ToTarget writes back only what belongs to the stored color Type:
 * RGB, the scheme and theme values, or TintAndShade for a mixed color. HasSamePropertyValues lets
 * an optional custom method decide first, and otherwise compares Type and then the properties of
 * that type. The custom hooks are called with an empty name for the whole object and with "RGB"
 * for the RGB value alone.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;

using SafeCast = Pridania.Miriro.Common.Extensions.ReflectionExtensions;

namespace Pridania.Miriro.Common.Model.Ppt
{
    /// <summary>
    /// Zuordnung für Microsoft.Office.Interop.PowerPoint.ColorFormat
    /// </summary>
    public class ColorFormat : Base.SyncProperties<Microsoft.Office.Interop.PowerPoint.ColorFormat>,
                               Pridania.Miriro.Common.Base.IExtendedEquatable<ColorFormat, Microsoft.Office.Interop.PowerPoint.ColorFormat>,
                               IEquatable<ColorFormat>
    {
        #region Konstruktoren

        public ColorFormat()
        {
        }

        public ColorFormat(Base.ModelProperties parent, string instancePropertyName)
            : base(parent, instancePropertyName)
        {
        }

        #endregion

        #region overrides

        public override void FromSource(Microsoft.Office.Interop.PowerPoint.ColorFormat source, List<Exception> errorLog, string type,
                                        Base.FromSourceCustom customPassed = null)
        {
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                SetFromSourceValue("Brightness", source.Brightness);
                SetFromSourceValue("ObjectThemeColor", source.ObjectThemeColor);
                // RGB has its own custom check, so a caller can leave it out while the other
                // properties are still read.
                if (FromSourceCustomPassed(customPassed, "RGB", source))
                {
                    SetFromSourceValue("RGB", source.RGB);
                }
                // Unlike the other properties, SchemeColor is read by name through
                // SafePropertyGet<int> rather than directly.
                SetFromSourceValue("SchemeColor", SafeCast.SafePropertyGet<int>(source, "SchemeColor"));
                SetFromSourceValue("TintAndShade", source.TintAndShade);
                SetFromSourceValue("Type", source.Type);
            }
        }

        public override void ToTarget(Microsoft.Office.Interop.PowerPoint.ColorFormat target, List<Exception> errorLog,
                                      string type, Base.ToTargetCustom customPassed = null)
        {
            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                // Only the properties of the stored Type are written. Example: an RGB color writes
                // RGB alone and leaves theme, tint and brightness on the target untouched.
                if (Value<MsoColorType>("Type") == MsoColorType.msoColorTypeRGB)
                {
                    if (ToTargetCustomPassed(customPassed, "RGB", target))
                    {
                        target.RGB = Value<int>("RGB");
                    }
                }
                else if (Value<MsoColorType>("Type") == MsoColorType.msoColorTypeScheme)
                {
                    // nur, wenn gesetzt
                    if (Value<int>("ObjectThemeColor") > 0)
                    {
                        target.ObjectThemeColor = Value<MsoThemeColorIndex>("ObjectThemeColor");
                    }
                    target.TintAndShade = Value<float>("TintAndShade");
                    // nur, wenn gesetzt
                    if (Value<int>("SchemeColor") > 0)
                    {
                        // SchemeColor is stored as an int, so it is cast back to the PowerPoint
                        // scheme index.
                        target.SchemeColor = (Microsoft.Office.Interop.PowerPoint.PpColorSchemeIndex)Value<int>("SchemeColor");
                    }
                    target.Brightness = Value<float>("Brightness");
                }
                else if (Value<MsoColorType>("Type") == MsoColorType.msoColorTypeMixed)
                {
                    // For a mixed color only TintAndShade is written, and a negative stored value
                    // is written as 0. Example: -0.25 becomes 0, while 0.4 stays 0.4.
                    if (Value<float>("TintAndShade") < 0f)
                    {
                        target.TintAndShade = 0f;
                    }
                    else
                    {
                        target.TintAndShade = Value<float>("TintAndShade");
                    }
                }
            }
        }

        #region IEquatable

        /// <summary>
        /// Compares the stored values of two models rather than a model with a live ColorFormat.
        /// </summary>
        public bool Equals(ColorFormat other)
        {
            return IsEqualModelProperties(other);
        }

        public override Base.SameResult HasSamePropertyValues(Microsoft.Office.Interop.PowerPoint.ColorFormat other,
                                                              List<Exception> errorLog, string type,
                                                              Base.IsEqualCustomMethod isEqualMethod = null)
        {
            // The result stays Equal unless one of the checks below returns early.
            var result = Base.SameResult.Equal;

            // Custom vorhanden, kein ColorFormat API Aufruf
            var customResult = Base.SamePropertyValues.NotProceed;
            if (isEqualMethod != null)
            {
                // The custom method receives the whole object, with an empty name and no value,
                // and can settle the comparison without any ColorFormat call.
                customResult = isEqualMethod(this, string.Empty, null, other);
            }
            // A custom "not equal" counts only as a minor mismatch.
            if (customResult == Base.SamePropertyValues.IsNotEqual)
            {
                return Base.SameResult.MinorNotEqual;
            }
            if (customResult == Base.SamePropertyValues.IsEqual)
            {
                return Base.SameResult.Equal;
            }
            // Wenn keine Übereinstimmung, dann Vergleich ColorFormat
            // Wenn beide identisch, dann Vergleich
            // wenn nicht Vergleich
            // das Mixed kann zu verfälschten Werten führen
            if (customResult == Base.SamePropertyValues.NotProceed)
            {
                // Every mismatch here, a different Type included, returns MinorNotEqual. This
                // method never returns MajorNotEqual.
                if (IsEqualLog(other, "Type", other.Type, isEqualMethod))
                {
                    // Every Type other than RGB, mixed included, is compared by its theme, tint,
                    // scheme and brightness values.
                    if (HasEqualValue(MsoColorType.msoColorTypeRGB, "Type"))
                    {
                        if (!IsEqualLog(other, "RGB", other.RGB, isEqualMethod))
                        {
                            return Base.SameResult.MinorNotEqual;
                        }
                    }
                    else
                    {
                        // The checks stop at the first differing property, so the later properties
                        // are not read.
                        if (!IsEqualLog(other, "ObjectThemeColor", other.ObjectThemeColor, isEqualMethod))
                        {
                            return Base.SameResult.MinorNotEqual;
                        }
                        if (!IsEqualLog(other, "TintAndShade", other.TintAndShade, isEqualMethod))
                        {
                            return Base.SameResult.MinorNotEqual;
                        }
                        if (!IsEqualLog(other, "SchemeColor", SafeCast.SafePropertyGet<int>(other, "SchemeColor"), isEqualMethod))
                        {
                            return Base.SameResult.MinorNotEqual;
                        }
                        if (!IsEqualLog(other, "Brightness", other.Brightness, isEqualMethod))
                        {
                            return Base.SameResult.MinorNotEqual;
                        }
                    }
                }
                else
                {
                    return Base.SameResult.MinorNotEqual;
                }
            }
            // Reached when all compared properties match, or when the custom result is none of
            // IsEqual, IsNotEqual and NotProceed.
            return result;
        }

        #endregion

        #endregion
    }
}
