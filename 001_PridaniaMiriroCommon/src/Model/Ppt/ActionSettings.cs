/*
 * Mirrors a PowerPoint ActionSettings collection as two ActionSetting children, stored under
 * "MouseClick" and "MouseOver". FromSource captures the click and hover entries from the
 * collection indexed by PpMouseActivation, and ToTarget writes each child back to the matching
 * entry. Both steps run only when the custom hook allows the whole object under the empty property
 * name. Property comparison always reports Equal, and Equals throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;
using Microsoft.Office.Interop.PowerPoint;
using ppt = Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Ppt
{
    public class ActionSettings : SyncProperties<Microsoft.Office.Interop.PowerPoint.ActionSettings>, IExtendedEquatable<ActionSettings, Microsoft.Office.Interop.PowerPoint.ActionSettings>
    {
        #region Construct

        public ActionSettings() { }
        public ActionSettings(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName) { }
        /// <summary>
        /// Captures the source at construction and logs errors to the given list.
        /// </summary>
        public ActionSettings(ModelProperties parent, string instancePropertyName, Microsoft.Office.Interop.PowerPoint.ActionSettings source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null) : base(parent, instancePropertyName) { DoFromSource(source, errorLog, type, customPassed); }
        /// <summary>
        /// The same as the previous constructor, but with no error list. It calls the DoFromSource
        /// overload that takes no errorLog.
        /// </summary>
        public ActionSettings(ModelProperties parent, string instancePropertyName, Microsoft.Office.Interop.PowerPoint.ActionSettings source, string type, FromSourceCustom customPassed = null) : base(parent, instancePropertyName) { DoFromSource(source, type, customPassed); }

        #endregion

        #region Implementation of ModelProperties

        public override void FromSource(Microsoft.Office.Interop.PowerPoint.ActionSettings source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                // Each child is created or found by name in the store and then fills itself from
                // the matching collection entry.
                Value<ActionSetting>("MouseClick").DoFromSource(source[PpMouseActivation.ppMouseClick], errorLog, type, customPassed);
                Value<ActionSetting>("MouseOver").DoFromSource(source[PpMouseActivation.ppMouseOver], errorLog, type, customPassed);
            }
        }

        public override void ToTarget(Microsoft.Office.Interop.PowerPoint.ActionSettings target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                // The children are written back in the same click-then-hover order as they were
                // read, each to its matching activation entry.
                Value<ActionSetting>("MouseClick").DoToTarget(target[PpMouseActivation.ppMouseClick], errorLog, type, customPassed);
                Value<ActionSetting>("MouseOver").DoToTarget(target[PpMouseActivation.ppMouseOver], errorLog, type, customPassed);
            }
        }

        /// <summary>
        /// No child is compared, so the result is Equal whatever the target holds.
        /// </summary>
        public override SameResult HasSamePropertyValues(Microsoft.Office.Interop.PowerPoint.ActionSettings other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            return SameResult.Equal;
        }
        #endregion

        #region Implementation of IExtendedEquatable<ActionSettings>

        public bool Equals(ActionSettings other) { throw new NotSupportedException(); }

        #endregion
    }
}
