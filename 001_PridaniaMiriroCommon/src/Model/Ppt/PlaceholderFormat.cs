using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Ppt
{
    /// <summary>
    /// Implements the PowerPoint <see cref="Microsoft.Office.Interop.PowerPoint.PlaceholderFormat"/>.
    /// </summary>
    public class PlaceholderFormat : SyncProperties<Microsoft.Office.Interop.PowerPoint.PlaceholderFormat>,
        IExtendedEquatable<PlaceholderFormat, Microsoft.Office.Interop.PowerPoint.PlaceholderFormat>,
        IEquatable<PlaceholderFormat>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlaceholderFormat"/> class.
        /// </summary>
        public PlaceholderFormat()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaceholderFormat"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="instancePropertyName">Name of the instance property.</param>
        public PlaceholderFormat(ModelProperties parent, String instancePropertyName)
            : base(parent, instancePropertyName)
        {
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public PpPlaceholderType Type => Value<PpPlaceholderType>(nameof(Microsoft.Office.Interop.PowerPoint.PlaceholderFormat.Type));

        /// <summary>
        /// Transfers the specified PowerPoint sources values to this instance.
        /// </summary>
        /// <param name="source">The PowerPoint sources.</param>
        /// <param name="errorLog">The error log.</param>
        /// <param name="type">The type.</param>
        /// <param name="customPassed">The custom passed.</param>
        public override void FromSource(Microsoft.Office.Interop.PowerPoint.PlaceholderFormat source,
            List<Exception> errorLog, String type, FromSourceCustom customPassed = null)
        {
            // The source is checked before the callback, so a null source throws even when a
            // callback would veto the read.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // A false result from the whole-object callback check leaves all three values
            // unstored.
            if (FromSourceCustomPassed(customPassed, String.Empty, source))
            {
                // There are no per-property callback checks, so ContainedType, Name and Type are
                // always read together.
                SetFromSourceValue(nameof(source.ContainedType), source.ContainedType);
                SetFromSourceValue(nameof(source.Name), source.Name);
                SetFromSourceValue(nameof(source.Type), source.Type);
            }
        }

        /// <summary>
        /// Transfers this instances values to the specified PowerPoint target.
        /// </summary>
        /// <param name="target">The PowerPoint target.</param>
        /// <param name="errorLog">The error log.</param>
        /// <param name="type">The type.</param>
        /// <param name="customPassed">The custom passed.</param>
        public override void ToTarget(Microsoft.Office.Interop.PowerPoint.PlaceholderFormat target,
            List<Exception> errorLog, String type, ToTargetCustom customPassed = null)
        {
            // Only the target is validated. No placeholder value is ever written back, so the
            // target is left unchanged.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
        }

        /// <summary>
        /// Returns true, if all properties of the other object are equal to the properties of this object.
        /// </summary>
        /// <param name="other">An other object to compare to this object.</param>
        public Boolean Equals(PlaceholderFormat other)
        {
            // Compares stored model values of both instances, not the interop object.
            return IsEqualModelProperties(other);
        }

        /// <summary>
        /// Determines whether <paramref name="other" /> has the same property values like this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <param name="errorLog">The error log.</param>
        /// <param name="type">The type.</param>
        /// <param name="isEqualMethod">The is equal method.</param>
        public override SameResult HasSamePropertyValues(Microsoft.Office.Interop.PowerPoint.PlaceholderFormat other,
            List<Exception> errorLog, String type, IsEqualCustomMethod isEqualMethod = null)
        {
            // Every difference is major, and `same` never changes, so the result is only Equal or
            // MajorNotEqual. The first mismatch returns, and later fields are not compared.
            var same = SameResult.Equal;
            if (!IsEqualLog(other, nameof(Microsoft.Office.Interop.PowerPoint.PlaceholderFormat.ContainedType), other.ContainedType, isEqualMethod, nameof(errorLog)))
            {
                return SameResult.MajorNotEqual;
            }

            if (!IsEqualLog(other, nameof(Microsoft.Office.Interop.PowerPoint.PlaceholderFormat.Name), other.Name, isEqualMethod, nameof(errorLog)))
            {
                return SameResult.MajorNotEqual;
            }

            if (!IsEqualLog(other, nameof(Microsoft.Office.Interop.PowerPoint.PlaceholderFormat.Type), other.Type, isEqualMethod, nameof(errorLog)))
            {
                return SameResult.MajorNotEqual;
            }

            return same;
        }
    }
}
