/*
 * Collects the nodes of a PowerPoint ShapeNodes collection into a list of ShapeNode models. Only
 * FromSource does work; ToTarget runs the custom check and writes nothing, and
 * HasSamePropertyValues always returns Equal.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Interop.PowerPoint;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Model.Mso;
using Pridania.Miriro.Common.Model.Tags;
using Microsoft.Office.Core;
using core = Microsoft.Office.Core;
using powerpoint = Microsoft.Office.Interop.PowerPoint;
using office = Microsoft.Office.Core;

namespace Pridania.Miriro.Common.Model.Ppt
{
    public class ShapeNodes : SyncProperties<powerpoint.ShapeNodes>, IExtendedEquatable<ShapeNodes, powerpoint.ShapeNodes>
    {
        public ShapeNodes() : base() { }

        /// <summary>
        /// Reads the stored list on each access; FromSource clears and refills this same list in
        /// place.
        /// </summary>
        private List<ShapeNode> ShapeNodeList => Value<List<ShapeNode>>();

        #region FromSource

        public override void FromSource(powerpoint.ShapeNodes source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                // The list is cleared only when the custom check passes, so a rejected import
                // keeps the earlier nodes. The collection is 1-based, hence the index + 1: for
                // three nodes items 1, 2 and 3 are read in order.
                ShapeNodeList.Clear();
                for (int shapeNodeIndex = 0; shapeNodeIndex < source.Count; shapeNodeIndex++)
                {
                    // Each node is built with the parameterless constructor and filled through its
                    // FromSource directly, with the same type and custom callback.
                    ShapeNode tempShapeNode = new ShapeNode();
                    tempShapeNode.FromSource(source[shapeNodeIndex + 1], errorLog, type, customPassed);
                    ShapeNodeList.Add(tempShapeNode);
                }
            }
        }

        #endregion FromSource

        #region ToTarget

        public override void ToTarget(powerpoint.ShapeNodes target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            ToTargetCustomPassed(customPassed, string.Empty, target);
        }
        #endregion ToTarget

        #region IExtendedEquatable members

        public bool Equals(ShapeNodes other)
        {
            return IsEqualModelProperties(other);
        }

        public override SameResult HasSamePropertyValues(powerpoint.ShapeNodes other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            return SameResult.Equal;
        }
        #endregion
    }
}
