/*
 * Stores the width of one table column and copies it between a PowerPoint Column and the model.
 * FromSource records the width. ToTarget writes it back only if one was recorded and the custom
 * hook agrees. Comparison against a live column needs a stored width that equals the column's
 * width exactly.
 */
namespace Pridania.Miriro.Common.Model.Ppt
{
    using System;
    using System.Collections.Generic;
    using Pridania.Miriro.Common.Base;
    using Microsoft.Office.Interop.PowerPoint;
    using Pridania.Miriro.Common.Model.Base;

    public class TableColumn : SyncProperties<Microsoft.Office.Interop.PowerPoint.Column>, IExtendedEquatable<TableColumn, Microsoft.Office.Interop.PowerPoint.Column>, IEquatable<TableColumn>
    {
        #region Propertyname constants

        public const string WidthName = "Width";

        #endregion

        #region Constructor

        public TableColumn()
            : base()
        {

        }

        public TableColumn(ModelProperties parent, string instancePropertyName)
            : base(parent, instancePropertyName)
        {
        }

        #endregion

        #region GetValue/SetValue-Properties

        public float? Width
        {
            get
            {
                // Stays null until FromSource has stored a width.
                float? val = null;
                if (HasValue(WidthName))
                {
                    val = Value<float>(WidthName);
                }
                return val;
            }
        }

        #endregion

        #region Do-Methods

        public override void FromSource(Microsoft.Office.Interop.PowerPoint.Column source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                SetValue(source.Width, WidthName);
            }
        }

        public override void ToTarget(Microsoft.Office.Interop.PowerPoint.Column target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            // HasValue is tested first, so with no stored width the custom hook is never consulted
            // and the target keeps its width. The check also keeps Width.Value from being read on
            // null.
            if (HasValue(WidthName) && ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                target.Width = Width.Value;
            }
        }

        #endregion

        #region Equality members

        public bool Equals(TableColumn other)
        {
            return IsEqualModelProperties(other);
        }

        public override SameResult HasSamePropertyValues(Microsoft.Office.Interop.PowerPoint.Column other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            // Starts as MajorNotEqual, so a missing width counts as a mismatch. The float
            // comparison is exact: a stored 72.0 against a live 72.01 gives MajorNotEqual.
            // MinorNotEqual is never produced.
            SameResult result = SameResult.MajorNotEqual;

            if (HasValue(WidthName) && (Value<float>(WidthName) == other.Width))
            {
                result = SameResult.Equal;
            }

            return result;
        }
        #endregion
    }
}
