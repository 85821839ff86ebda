/*
 * Mirrors an Office shadow format into a keyed property store and back, with the fore colour held
 * as a nested ColorFormat model. Visible is recorded on each copy, and the remaining values are
 * read, written and compared only when the stored visibility is msoTrue. FromSource fills the
 * store from a live shadow, and ToTarget pushes stored values onto a live shadow.
 * HasSamePropertyValues checks stored values against a live shadow and returns at the first
 * difference. Equals compares two models by their stored properties.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;

namespace Pridania.Miriro.Common.Model.Mso
{
    public class ShadowFormat : SyncProperties<Microsoft.Office.Core.ShadowFormat>,
        IExtendedEquatable<ShadowFormat, Microsoft.Office.Core.ShadowFormat>
    {
        public ShadowFormat()
        {
        }

        public ShadowFormat(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        {
        }

        public override void FromSource(Microsoft.Office.Core.ShadowFormat source, List<Exception> errorLog,
            string type, FromSourceCustom customPassed = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Nothing is copied when FromSourceCustomPassed returns false.
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                SetFromSourceValue(OfficeProperties.ShadowFormatVisible, source.Visible);

                // Only msoTrue counts as visible. Any other tri-state value leaves the other
                // stored values as they were, so they may still hold what an earlier copy stored.
                if (source.Visible == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    SetFromSourceValue(OfficeProperties.ShadowFormatBlur, source.Blur);
                    // The fore colour is not stored as a plain value. Instead, the nested
                    // ColorFormat model under ShadowFormatForeColor fills itself from the live
                    // ColorFormat, using the same error log, type and custom hook.
                    Value<ColorFormat>(OfficeProperties.ShadowFormatForeColor).DoFromSource(source.ForeColor, errorLog,
                        type, customPassed);
                    SetFromSourceValue(OfficeProperties.ShadowFormatObscured, source.Obscured);
                    SetFromSourceValue(OfficeProperties.ShadowFormatOffsetX, source.OffsetX);
                    SetFromSourceValue(OfficeProperties.ShadowFormatOffsetY, source.OffsetY);
                    SetFromSourceValue(OfficeProperties.ShadowFormatRotateWithShape, source.RotateWithShape);
                    SetFromSourceValue(OfficeProperties.ShadowFormatSize, source.Size);
                    SetFromSourceValue(OfficeProperties.ShadowFormatStyle, source.Style);
                    SetFromSourceValue(OfficeProperties.ShadowFormatTransparency, source.Transparency);
                    SetFromSourceValue(OfficeProperties.ShadowFormatType, source.Type);
                }
            }
        }

        public override void ToTarget(Microsoft.Office.Core.ShadowFormat target, List<Exception> errorLog, string type,
            ToTargetCustom customPassed = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                // Visible is assigned only when it differs from the target, so an unchanged shadow
                // gets no extra write.
                if (target.Visible != Value<Microsoft.Office.Core.MsoTriState>(OfficeProperties.ShadowFormatVisible))
                {
                    target.Visible = Value<Microsoft.Office.Core.MsoTriState>(OfficeProperties.ShadowFormatVisible);
                }

                // Visible is set first, so a hidden stored shadow turns the target's shadow off
                // and nothing else is written.
                if (Value<Microsoft.Office.Core.MsoTriState>(OfficeProperties.ShadowFormatVisible)
                    == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    // Type is written only when a value was stored and it is not msoShadowMixed.
                    // Any stored type that passes is applied before style, size and the rest.
                    if (HasValue(OfficeProperties.ShadowFormatType)
                        && Value<Microsoft.Office.Core.MsoShadowType>(OfficeProperties.ShadowFormatType)
                        != Microsoft.Office.Core.MsoShadowType.msoShadowMixed)
                    {
                        target.Type = Value<Microsoft.Office.Core.MsoShadowType>(OfficeProperties.ShadowFormatType);
                    }

                    // These values are written without a HasValue check, so each takes whatever
                    // Value<T> returns for its key.
                    target.Style = Value<Microsoft.Office.Core.MsoShadowStyle>(OfficeProperties.ShadowFormatStyle);
                    target.Size = Value<float>(OfficeProperties.ShadowFormatSize);
                    target.RotateWithShape =
                        Value<Microsoft.Office.Core.MsoTriState>(OfficeProperties.ShadowFormatRotateWithShape);
                    // The fore colour is pushed through the nested ColorFormat model onto
                    // target.ForeColor rather than assigned as a single value.
                    Value<ColorFormat>(OfficeProperties.ShadowFormatForeColor).DoToTarget(target.ForeColor, errorLog,
                        type, customPassed);
                    target.Transparency = Value<float>(OfficeProperties.ShadowFormatTransparency);
                    target.Blur = Value<float>(OfficeProperties.ShadowFormatBlur);
                    target.OffsetX = Value<float>(OfficeProperties.ShadowFormatOffsetX);
                    target.OffsetY = Value<float>(OfficeProperties.ShadowFormatOffsetY);
                }
            }
        }

        public bool Equals(ShadowFormat other) => IsEqualModelProperties(other);

        public override SameResult HasSamePropertyValues(Microsoft.Office.Core.ShadowFormat other,
            List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            // result starts as Equal and only the fore colour check can lower it to MinorNotEqual;
            // every other mismatch returns directly.
            var result = SameResult.Equal;
            var internalSubClassResult = SameResult.Equal;

            // A visibility mismatch returns MinorNotEqual without looking at any other value.
            if (!IsEqualLog(other, OfficeProperties.ShadowFormatVisible, other.Visible, isEqualMethod))
            {
                return SameResult.MinorNotEqual;
            }

            // The detailed values are compared only when the stored visibility is msoTrue, so a
            // hidden shadow that matches on Visible counts as Equal.
            if (HasEqualValue(Microsoft.Office.Core.MsoTriState.msoTrue, OfficeProperties.ShadowFormatVisible))
            {
                if (!IsEqualLog(other, OfficeProperties.ShadowFormatStyle, other.Style, isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, OfficeProperties.ShadowFormatBlur, other.Blur, isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, OfficeProperties.ShadowFormatObscured, other.Obscured, isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, OfficeProperties.ShadowFormatOffsetX, other.OffsetX, isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, OfficeProperties.ShadowFormatOffsetY, other.OffsetY, isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, OfficeProperties.ShadowFormatRotateWithShape, other.RotateWithShape,
                    isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, OfficeProperties.ShadowFormatSize, other.Size, isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, OfficeProperties.ShadowFormatTransparency, other.Transparency, isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }

                // The fore colour comparison is handed to the nested ColorFormat model.
                // MajorNotEqual is returned straight away, MinorNotEqual is kept as the result,
                // and Equal leaves the result as Equal. This is the only path here that yields
                // MajorNotEqual.
                internalSubClassResult =
                    Value<ColorFormat>(OfficeProperties.ShadowFormatForeColor).DoHasSamePropertyValues(other.ForeColor, errorLog, type,
                        isEqualMethod);
                if (internalSubClassResult == SameResult.MajorNotEqual)
                {
                    return internalSubClassResult;
                }

                if (internalSubClassResult == SameResult.MinorNotEqual)
                {
                    result = internalSubClassResult;
                }
            }

            return result;
        }
    }
}
