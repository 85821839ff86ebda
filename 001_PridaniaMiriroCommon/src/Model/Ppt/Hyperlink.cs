using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;

namespace Pridania.Miriro.Common.Model.Ppt
{
    /// <summary>
    /// Implements the PowerPoint <see cref="Microsoft.Office.Interop.PowerPoint.Hyperlink"/>.
    /// </summary>
    public class Hyperlink : SyncProperties<Microsoft.Office.Interop.PowerPoint.Hyperlink>,
        IExtendedEquatable<Hyperlink, Microsoft.Office.Interop.PowerPoint.Hyperlink>,
        IEquatable<Hyperlink>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Hyperlink"/> class.
        /// </summary>
        public Hyperlink()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Hyperlink"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="instancePropertyName">Name of the instance property.</param>
        public Hyperlink(ModelProperties parent, String instancePropertyName)
            : base(parent, instancePropertyName)
        {
        }

        /// <summary>
        /// Transfers the specified PowerPoint sources values to this instance.
        /// </summary>
        /// <param name="source">The PowerPoint source.</param>
        /// <param name="errorLog">The error log.</param>
        /// <param name="type">The type.</param>
        /// <param name="customPassed">The custom passed.</param>
        public override void FromSource(Microsoft.Office.Interop.PowerPoint.Hyperlink source,
            List<Exception> errorLog, String type, FromSourceCustom customPassed = null)
        {
            // An empty property name asks the custom callback about the whole hyperlink. A false
            // result skips every read below and leaves previously stored values unchanged.
            if (FromSourceCustomPassed(customPassed, String.Empty, source))
            {
                SetFromSourceValue(nameof(source.Address), source.Address);
                // EmailSubject is stored only when the source returns a non-null value. A null
                // subject therefore leaves no entry, and ToTarget then skips writing it.
                if (source.EmailSubject != null)
                {
                    SetFromSourceValue(nameof(source.EmailSubject), source.EmailSubject);
                }

                // Address and ScreenTip are stored even when null, so ToTarget always writes them
                // back.
                SetFromSourceValue(nameof(source.ScreenTip), source.ScreenTip);
                // Same rule as EmailSubject: a null SubAddress is not stored and is not written
                // back later.
                if (source.SubAddress != null)
                {
                    SetFromSourceValue(nameof(source.SubAddress), source.SubAddress);
                }

                // Type is kept in the model only. ToTarget never writes it, and
                // HasSamePropertyValues does not compare it.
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
        public override void ToTarget(Microsoft.Office.Interop.PowerPoint.Hyperlink target,
            List<Exception> errorLog, String type, ToTargetCustom customPassed = null)
        {
            if (ToTargetCustomPassed(customPassed, String.Empty, target))
            {
                target.Address = Value<String>(nameof(target.Address));
                // This mirrors the null check in FromSource, so only a subject that was actually
                // captured is written to the target.
                if (HasValue(nameof(target.EmailSubject)))
                {
                    target.EmailSubject = Value<String>(nameof(target.EmailSubject));
                }

                target.ScreenTip = Value<String>(nameof(target.ScreenTip));
                if (HasValue(nameof(target.SubAddress)))
                {
                    target.SubAddress = Value<String>(nameof(target.SubAddress));
                }
            }
        }

        /// <summary>
        /// Returns true, if all properties of the other object are equal to the properties of this object.
        /// </summary>
        /// <param name="other">An other object to compare to this object.</param>
        public Boolean Equals(Hyperlink other)
        {
            // Compares the stored model values of both instances, not live interop objects.
            return IsEqualModelProperties(other);
        }

        /// <summary>
        /// Determines whether <paramref name="other" /> has the same property values like this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <param name="errorLog">The error log.</param>
        /// <param name="type">The type.</param>
        /// <param name="isEqualMethod">The is equal method.</param>
        public override SameResult HasSamePropertyValues(Microsoft.Office.Interop.PowerPoint.Hyperlink other,
            List<Exception> errorLog, String type, IsEqualCustomMethod isEqualMethod = null)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            var same = SameResult.Equal;
            // The first differing field returns at once, so later fields are neither compared nor
            // logged. Every difference here counts as major, so the result is only Equal or
            // MajorNotEqual.
            if (!IsEqualLog(other, nameof(other.Address), other.Address, isEqualMethod, nameof(errorLog)))
            {
                return SameResult.MajorNotEqual;
            }

            if (!IsEqualLog(other, nameof(other.EmailSubject), other.EmailSubject, isEqualMethod, nameof(errorLog)))
            {
                return SameResult.MajorNotEqual;
            }

            if (!IsEqualLog(other, nameof(other.ScreenTip), other.ScreenTip, isEqualMethod, nameof(errorLog)))
            {
                return SameResult.MajorNotEqual;
            }

            if (!IsEqualLog(other, nameof(other.SubAddress), other.SubAddress, isEqualMethod, nameof(errorLog)))
            {
                return SameResult.MajorNotEqual;
            }

            return same;
        }
    }
}
