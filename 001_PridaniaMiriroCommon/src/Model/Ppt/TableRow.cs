/*
 * Stores the height of one table row and copies it between a PowerPoint Row and the model.
 * FromSource records the height. ToTarget writes it back only if one was recorded and the custom
 * hook agrees. Comparison against a live row needs a stored height that equals the row's height
 * exactly.
 */
namespace Pridania.Miriro.Common.Model.Ppt
{
    using System;
    using System.Collections.Generic;
    using Pridania.Miriro.Common.Base;
    using Microsoft.Office.Interop.PowerPoint;
    using Pridania.Miriro.Common.Model.Base;

    public class TableRow : SyncProperties<Microsoft.Office.Interop.PowerPoint.Row>, IExtendedEquatable<TableRow, Microsoft.Office.Interop.PowerPoint.Row>, IEquatable<TableRow>
    {
        #region Propertyname constants

        public const string HeightName = "Height";

        #endregion

        #region Constructor

        public TableRow()
            : base()
        {

        }

        public TableRow(ModelProperties parent, string instancePropertyName)
            : base(parent, instancePropertyName)
        {
        }

        #endregion

        #region GetValue/SetValue-Properties

        public float? Height
        {
            get
            {
                // Stays null until FromSource has stored a height.
                float? val = null;
                if (HasValue(HeightName))
                {
                    val = Value<float>(HeightName);
                }
                return val;
            }
        }

        #endregion

        #region Do-Methods

        public override void FromSource(Microsoft.Office.Interop.PowerPoint.Row source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                SetValue(source.Height, HeightName);
            }
        }

        public override void ToTarget(Microsoft.Office.Interop.PowerPoint.Row target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            // HasValue is checked before the custom hook, so a row model without a stored height
            // never calls the hook and leaves the target row's height unchanged. The check also
            // keeps Height.Value from being read on null.
            if (HasValue(HeightName) && ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                target.Height = Height.Value;
            }
        }

        #endregion

        #region Equality members

        public bool Equals(TableRow other)
        {
            return IsEqualModelProperties(other);
        }

        public override SameResult HasSamePropertyValues(Microsoft.Office.Interop.PowerPoint.Row other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            // A missing height counts as MajorNotEqual, and the float comparison is exact: a
            // stored 20.0 against a live 20.5 is MajorNotEqual. Only Equal or MajorNotEqual can
            // come back.
            SameResult result = SameResult.MajorNotEqual;

            if (HasValue(HeightName) && (Value<float>(HeightName) == other.Height))
            {
                result = SameResult.Equal;
            }

            return result;
        }
        #endregion
    }
}
