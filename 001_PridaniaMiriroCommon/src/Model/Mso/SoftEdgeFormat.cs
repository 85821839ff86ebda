using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;

namespace Pridania.Miriro.Common.Model.Mso
{
    /// <summary>
    /// Model of Microsoft.Office.Core.SoftEdgeFormat. It holds the radius and the soft edge type.
    /// </summary>
    public class SoftEdgeFormat : SyncProperties<Microsoft.Office.Core.SoftEdgeFormat>,
        IExtendedEquatable<ShadowFormat, Microsoft.Office.Core.SoftEdgeFormat>
    {
        public SoftEdgeFormat()
        {
        }

        public SoftEdgeFormat(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        {
        }

        /// <summary>
        /// Throws on a null source. When the custom check passes, both values are always read, with
        /// no condition on the type.
        /// </summary>
        public override void FromSource(Microsoft.Office.Core.SoftEdgeFormat source, List<Exception> errorLog,
            string type, FromSourceCustom customPassed = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                SetFromSourceValue(OfficeProperties.SoftEdgeFormatRadius, source.Radius);
                SetFromSourceValue(OfficeProperties.ShadowFormatType, source.Type);
            }
        }

        /// <summary>
        /// Throws on a null target. When the custom check passes, the type and the radius are
        /// always written.
        /// </summary>
        public override void ToTarget(Microsoft.Office.Core.SoftEdgeFormat target, List<Exception> errorLog,
            string type, ToTargetCustom customPassed = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                target.Type = Value<Microsoft.Office.Core.MsoSoftEdgeType>(OfficeProperties.ShadowFormatType);
                target.Radius = Value<float>(OfficeProperties.SoftEdgeFormatRadius);
            }
        }

        public bool Equals(ShadowFormat other) => IsEqualModelProperties(other);

        /// <summary>
        /// Unlike ShadowFormat, every difference here is major. The type is checked before the
        /// radius, and the first mismatch ends the check.
        /// </summary>
        public override SameResult HasSamePropertyValues(Microsoft.Office.Core.SoftEdgeFormat other,
            List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            var result = SameResult.Equal;

            if (!IsEqualLog(other, OfficeProperties.ShadowFormatType, other.Type, isEqualMethod))
            {
                return SameResult.MajorNotEqual;
            }

            if (!IsEqualLog(other, OfficeProperties.SoftEdgeFormatRadius, other.Radius, isEqualMethod))
            {
                return SameResult.MajorNotEqual;
            }

            return result;
        }
    }
}
