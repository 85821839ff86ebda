/*
 * Holds one node of a freeform path as its editing type, segment type and the X and Y of its
 * point, read from a PowerPoint ShapeNode. Writing back and comparison do no property work:
 * ToTarget only runs the custom check and HasSamePropertyValues always answers Equal.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Interop.PowerPoint;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Model.Base;
using Microsoft.Office.Core;
using core = Microsoft.Office.Core;
using powerpoint = Microsoft.Office.Interop.PowerPoint;
using office = Microsoft.Office.Core;

namespace Pridania.Miriro.Common.Model.Ppt
{
    public class ShapeNode : SyncProperties<powerpoint.ShapeNode>, IExtendedEquatable<ShapeNode, powerpoint.ShapeNode>
    {
        public ShapeNode() : base() { }

        public ShapeNode(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        {
        }

        #region FromSource

        public override void FromSource(powerpoint.ShapeNode source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                // A failing EditingType read is logged as a warning through the ILogger obtained
                // from PridaniaFactory, and msoEditingSmooth is stored instead, so the import of
                // the node continues.
                try{ SetFromSourceValue("EditingType", source.EditingType); }
                catch(Exception e)
                { PridaniaFactory.GetInstance<ILogger>().LogWarning(e); SetFromSourceValue("EditingType", MsoEditingType.msoEditingSmooth); }

                SetFromSourceValue("SegmentType", source.SegmentType);
                // Points is cast to a two-dimensional float array read with 1-based indices: row
                // 1, column 1 is stored as PointsX and row 1, column 2 as PointsY.
                SetFromSourceValue("PointsX", ((float[,])source.Points)[1, 1]);
                SetFromSourceValue("PointsY", ((float[,])source.Points)[1, 2]);
            }
        }

        #endregion FromSource

        #region ToTarget

        public override void ToTarget(powerpoint.ShapeNode target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The answer of the custom check is discarded and no value is written to the target
            // node.
            ToTargetCustomPassed(customPassed, string.Empty, target);
        }
        #endregion ToTarget

        #region IExtendedEquatable members

        public bool Equals(ShapeNode other)
        {
            return IsEqualModelProperties(other);
        }

        public override SameResult HasSamePropertyValues(powerpoint.ShapeNode other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            return SameResult.Equal;
        }
        #endregion
    }
}
