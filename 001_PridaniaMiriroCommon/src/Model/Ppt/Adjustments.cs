/*
 * Mirrors a PowerPoint shape's Adjustments as a list of floats. FromSource copies each adjustment
 * into the list. HasSamePropertyValues reports MajorNotEqual on any difference in count or value.
 * ToTarget writes the values back only when the target has the same number of adjustments. The
 * Office collection is 1-based while the list is 0-based, so every access shifts the index by one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ppt = Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;

namespace Pridania.Miriro.Common.Model.Ppt
{
    public class Adjustments : SyncProperties<ppt.Adjustments>, IExtendedEquatable<Adjustments, ppt.Adjustments>
    {
        #region Construct

        /// <summary>
        /// Both constructors seed an empty list so that the Values getter and the count comparisons
        /// work before any capture.
        /// </summary>
        public Adjustments()
        {
            SetValue(new List<float>(), nameof(Values));
        }
        public Adjustments(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        {
            SetValue(new List<float>(), nameof(Values));
        }

        #endregion
        private List<float> Values { get { return Value<List<float>>(nameof(Values)); } }

        #region Implementation of ModelProperties

        public override void FromSource(ppt.Adjustments source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                // The list is rebuilt on each capture. A source holding 0.25 and 0.5 yields Values
                // [0.25, 0.5], read from source[1] and source[2].
                Values.Clear();
                for (int iAdj = 0; iAdj < source.Count; iAdj++)
                {
                    Values.Add(source[iAdj + 1]);
                }
            }
        }

        public override SameResult HasSamePropertyValues(ppt.Adjustments other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            SameResult overallResult = SameResult.Equal;
            // Values are compared as exact floats. If the counts differ, or if any pair differs,
            // the result is MajorNotEqual, and the loop stops at the first mismatch. There is no
            // minor level here.
            if (other.Count == Values.Count)
            {
                for (int iAdj = 0; iAdj < Values.Count; iAdj++)
                {
                    if (Values[iAdj] != other[iAdj + 1])
                    {
                        overallResult = SameResult.MajorNotEqual;
                        break;
                    }
                }
            }
            else
                overallResult = SameResult.MajorNotEqual;
            return overallResult;
        }

        public override void ToTarget(ppt.Adjustments target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            // Throws on a null target. If the target's count differs from the stored count,
            // nothing is written at all, so no partial copy is made.
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                if (target.Count == Values.Count)
                {
                    for (int iAdj = 0; iAdj < Values.Count; iAdj++)
                    {
                        target[iAdj + 1] = Values[iAdj];
                    }
                }
            }
        }
        #endregion

        #region Implementation of IExtendedEquatable<in Adjustments, in ppt.Adjustments>

        public bool Equals(Adjustments other)
        {
            return IsEqualModelProperties(other);
        }

        #endregion
    }

}
