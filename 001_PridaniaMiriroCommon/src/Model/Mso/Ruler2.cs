using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Base;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Mso
{
    /// <summary>
    /// Wrapper model of <seealso cref="Microsoft.Office.Core.Ruler2">Microsoft.Office.Core.Ruler2</seealso>.
    /// Pass an appropriate Microsoft.Office.Core.Ruler2 instance to fill up the model.
    /// </summary>
    public class Ruler2 : SyncProperties<Microsoft.Office.Core.Ruler2>, IExtendedEquatable<Ruler2, Microsoft.Office.Core.Ruler2>
    {
        public Ruler2()
        {
        }

        public Ruler2(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        {
        }


        /// <summary>
        /// The ruler levels, with the number of levels and
        /// the FirstMargin and LeftMargin of each level.
        /// </summary>
        public RulerLevels2 Levels => Value<RulerLevels2>(OfficeProperties.Ruler2Levels);

        /// <summary>
        /// Compares this model with another Ruler2 model.
        /// </summary>
        /// <param name="other">the other Ruler2 model</param>
        /// <returns>true if the model properties are equal, otherwise false</returns>
        public bool Equals(Ruler2 other) => this.IsEqualModelProperties(other);

        /// <summary>
        /// Ruler2 keeps no values of its own. It fills, in place, the RulerLevels2 model stored
        /// under Ruler2Levels, passing on the same error log, type and custom check.
        /// </summary>
        public override void FromSource(Microsoft.Office.Core.Ruler2 source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                Value<RulerLevels2>(OfficeProperties.Ruler2Levels).DoFromSource(source.Levels, errorLog, type, customPassed);
            }
        }

        public override void ToTarget(Microsoft.Office.Core.Ruler2 target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            // Levels are written only when the model holds them, so an unfilled model leaves the
            // target ruler unchanged.
            if (ToTargetCustomPassed(customPassed, string.Empty, target)
                && HasValue(OfficeProperties.Ruler2Levels))
            {
                Value<RulerLevels2>(OfficeProperties.Ruler2Levels).DoToTarget(target.Levels, errorLog, type, customPassed);
            }

        }

        /// <summary>
        /// A model without levels counts as a major difference.
        /// </summary>
        public override SameResult HasSamePropertyValues(Microsoft.Office.Core.Ruler2 other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {

            var result = SameResult.Equal;
            var internalSubClassResult = SameResult.Equal;

            if (HasValue(OfficeProperties.Ruler2Levels))
            {
                internalSubClassResult =
                    Value<RulerLevels2>(OfficeProperties.Ruler2Levels).DoHasSamePropertyValues(other.Levels, errorLog, type, isEqualMethod);
                // A major difference in the levels is returned at once. A minor one is remembered
                // and returned at the end.
                if (internalSubClassResult == SameResult.MajorNotEqual) return internalSubClassResult;
                if (internalSubClassResult == SameResult.MinorNotEqual) result = internalSubClassResult;
            }
            else
            {
                return SameResult.MajorNotEqual;
            }

            return result;
        }

    }
}
