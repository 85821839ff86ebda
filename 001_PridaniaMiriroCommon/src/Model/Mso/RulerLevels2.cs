/*
 * Snapshots the first and left margin of each level of an Office ruler into two float arrays plus
 * a level count, and writes them back. FromSource rebuilds the whole store from the live levels.
 * ToTarget copies margins level by level onto a live ruler. HasSamePropertyValues reports
 * MajorNotEqual on any difference in count or margin. Office levels are numbered from 1 while the
 * arrays start at 0, so level i lives at index i - 1.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Mso
{
    /// <summary>
    /// Wrapper model of <seealso cref="Microsoft.Office.Core.RulerLevels2">Microsoft.Office.Core.RulerLevels2</seealso>.
    /// Pass an appropriate Microsoft.Office.Core.RulerLevels2 instance to fill up the model.
    /// </summary>
    public class RulerLevels2 : SyncProperties<Microsoft.Office.Core.RulerLevels2>, IExtendedEquatable<RulerLevels2, Microsoft.Office.Core.RulerLevels2>
    {
        public RulerLevels2()
        {
        }

        public RulerLevels2(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        {
        }

        /// <summary>
        /// The number of ruler levels.
        /// </summary>
        public int Count => Value<int>(OfficeProperties.RulerLevels2Count);

        /// <summary>
        /// Compares this model with another RulerLevels2 model.
        /// </summary>
        /// <param name="other">the other RulerLevels2 model</param>
        /// <returns>true if the model properties are equal, otherwise false</returns>
        public bool Equals(RulerLevels2 other) => this.IsEqualModelProperties(other);

        public override void FromSource(Microsoft.Office.Core.RulerLevels2 source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                // Both arrays are sized from source.Count. A ruler with 3 levels gives arrays of
                // length 3, with Item(1) stored at index 0 and Item(3) at index 2.
                var firstMargin = new float[source.Count];
                var leftMargin = new float[source.Count];

                for (var i = 1; i <= source.Count; i++)
                {
                    firstMargin[i - 1] = source.Item(i).FirstMargin;
                    leftMargin[i - 1] = source.Item(i).LeftMargin;
                }
                // Clearing first drops every earlier key, so after this call the store holds just
                // the count and the two margin arrays.
                Properties.Clear();
                Properties.Add(OfficeProperties.RulerLevels2Count, source.Count);
                Properties.Add(OfficeProperties.RulerLevels2FirstMargin, firstMargin);
                Properties.Add(OfficeProperties.RulerLevels2LeftMargin, leftMargin);
            }
        }

        public override void ToTarget(Microsoft.Office.Core.RulerLevels2 target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));

            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                var firstMargin = Value<float[]>(OfficeProperties.RulerLevels2FirstMargin);
                var leftMargin = Value<float[]>(OfficeProperties.RulerLevels2LeftMargin);

                // A missing array becomes empty, which makes the loop bound zero, so nothing is
                // written to the target.
                if (firstMargin == null) firstMargin = new float[] { };
                if (leftMargin == null) leftMargin = new float[] { };

                // Only levels present on both sides are written. For example, a target with 5
                // levels and 3 stored margins gets levels 1 to 3, and levels 4 and 5 keep their
                // values.
                for (var i = 1; i <= Math.Min(target.Count, firstMargin.Length); i++)
                {

                    target.Item(i).FirstMargin = firstMargin[i - 1];
                    target.Item(i).LeftMargin = leftMargin[i - 1];
                }
            }
        }

        public override SameResult HasSamePropertyValues(Microsoft.Office.Core.RulerLevels2 other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {

            var result = SameResult.Equal;
            // A different level count ends the comparison at once, before any margin is read.
            if (!IsEqualLog(other, OfficeProperties.RulerLevels2Count, other.Count, isEqualMethod)) return SameResult.MajorNotEqual;
            // Both margin arrays must be stored; if either is absent, the result is MajorNotEqual.
            if (HasValueLog(new[] { OfficeProperties.RulerLevels2FirstMargin, OfficeProperties.RulerLevels2LeftMargin }))
            {
                var firstMargin = Value<float[]>(OfficeProperties.RulerLevels2FirstMargin);
                var leftMargin = Value<float[]>(OfficeProperties.RulerLevels2LeftMargin);
                // The loop runs over the stored count, which has just compared equal to
                // other.Count.
                for (var i = 1; i <= Value<int>(OfficeProperties.RulerLevels2Count); i++)
                {
                    // from powerpoint object level is fetched to make sure that internally gets update.
                    var otherLevel = other.Item(i);
                    // Margins are compared with exact float equality, and the first level that
                    // differs returns MajorNotEqual.
                    if (firstMargin[i - 1] != otherLevel.FirstMargin ||
                        leftMargin[i - 1] != otherLevel.LeftMargin)
                        return SameResult.MajorNotEqual;
                }
            }
            else
            {
                return SameResult.MajorNotEqual;
            }

            return result;
        }

    }
}
