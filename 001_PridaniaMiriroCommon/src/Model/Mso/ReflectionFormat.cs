/*
 * Mirrors an Office reflection format into a keyed property store and back. FromSource copies the
 * reflection type and, unless the type is msoReflectionTypeNone, the blur, offset, size and
 * transparency. ToTarget writes stored values onto a live reflection object. HasSamePropertyValues
 * compares stored values with a live object and stops at the first difference. Equals compares two
 * models through their stored properties, not through Office.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Base;

namespace Pridania.Miriro.Common.Model.Mso
{
    /// <summary>
    /// Values live under OfficeProperties keys in the SyncProperties base, and each read here goes
    /// through Value&lt;T&gt; with the key used when filling.
    /// </summary>
    public class ReflectionFormat : SyncProperties<Microsoft.Office.Core.ReflectionFormat>,
        IExtendedEquatable<ReflectionFormat, Microsoft.Office.Core.ReflectionFormat>
    {
        public ReflectionFormat()
        {
        }

        public ReflectionFormat(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        {
        }

        public override void FromSource(Microsoft.Office.Core.ReflectionFormat source, List<Exception> errorLog,
            string type, FromSourceCustom customPassed = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Nothing is copied when FromSourceCustomPassed returns false, so values stored
            // earlier stay in place.
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                SetFromSourceValue(OfficeProperties.ReflectionFormatType, source.Type);
                // With no reflection the other values are not read, so this call stores no new
                // blur, offset, size or transparency.
                if (source.Type != Microsoft.Office.Core.MsoReflectionType.msoReflectionTypeNone)
                {
                    SetFromSourceValue(OfficeProperties.ReflectionFormatBlur, source.Blur);
                    SetFromSourceValue(OfficeProperties.ReflectionFormatOffset, source.Offset);
                    SetFromSourceValue(OfficeProperties.ReflectionFormatSize, source.Size);
                    SetFromSourceValue(OfficeProperties.ReflectionFormatBlur, source.Blur);
                    SetFromSourceValue(OfficeProperties.ReflectionFormatTransparency, source.Transparency);
                }
            }
        }

        public override void ToTarget(Microsoft.Office.Core.ReflectionFormat target, List<Exception> errorLog,
            string type, ToTargetCustom customPassed = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                // When the stored type is msoReflectionTypeMixed, the four numeric values are
                // written and Type is left as it is. For any other stored type, only Type is
                // written and the numeric values are not touched.
                if (Value<Microsoft.Office.Core.MsoReflectionType>(OfficeProperties.ReflectionFormatType)
                    == Microsoft.Office.Core.MsoReflectionType.msoReflectionTypeMixed)
                {
                    target.Blur = Value<float>(OfficeProperties.ReflectionFormatBlur);
                    target.Offset = Value<float>(OfficeProperties.ReflectionFormatOffset);
                    target.Size = Value<float>(OfficeProperties.ReflectionFormatSize);
                    target.Transparency = Value<float>(OfficeProperties.ReflectionFormatTransparency);
                }
                else
                {
                    target.Type = Value<Microsoft.Office.Core.MsoReflectionType>(OfficeProperties.ReflectionFormatType);
                }
            }
        }

        public bool Equals(ReflectionFormat other) => this.IsEqualModelProperties(other);


        public override SameResult HasSamePropertyValues(Microsoft.Office.Core.ReflectionFormat other,
            List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null
        )
        {
            // Every mismatch below returns MinorNotEqual at once, so this method never returns
            // MajorNotEqual. It stays Equal only when every check passes.
            var result = SameResult.Equal;

            if (!IsEqualLog(other, OfficeProperties.ReflectionFormatType, other.Type, isEqualMethod))
            {
                return SameResult.MinorNotEqual;
            }

            // The numeric values are compared only when the stored type is msoReflectionTypeMixed.
            // Offset from the live object goes through ValidateZeroOrAbove before it is compared.
            if (HasEqualValue(Microsoft.Office.Core.MsoReflectionType.msoReflectionTypeMixed,
                OfficeProperties.ReflectionFormatType))
            {
                if (!IsEqualLog(other, OfficeProperties.ReflectionFormatBlur, other.Blur, isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, OfficeProperties.ReflectionFormatOffset, other.Offset.ValidateZeroOrAbove(), isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, OfficeProperties.ReflectionFormatSize, other.Size, isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }

                if (!IsEqualLog(other, OfficeProperties.ReflectionFormatTransparency, other.Transparency,
                    isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }
            }

            return result;
        }
    }
}
