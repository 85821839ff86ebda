/*
 * Copies a PowerPoint action setting into a model of named property values and writes it back to a
 * live object. FromSource always stores Action, and stores the nested Hyperlink or SlideShowName
 * only when the action type uses it. ToTarget writes only properties that hold a value, each one
 * gated by the optional custom callback.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Ppt
{
    public class ActionSetting : SyncProperties<Microsoft.Office.Interop.PowerPoint.ActionSetting>, IExtendedEquatable<ActionSetting, Microsoft.Office.Interop.PowerPoint.ActionSetting>
    {
        #region Construct

        public ActionSetting() { }
        public ActionSetting(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName) { }
        /// <summary>
        /// Fills the model at once from the given interop object by way of DoFromSource.
        /// </summary>
        public ActionSetting(ModelProperties parent, string instancePropertyName, Microsoft.Office.Interop.PowerPoint.ActionSetting source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null) : base(parent, instancePropertyName) { DoFromSource(source, errorLog, type, customPassed); }

        #endregion

        #region Implementation of ModelProperties
        public Hyperlink Hyperlink { get { return Value<Hyperlink>(nameof(Hyperlink)); } }
        public override void FromSource(Microsoft.Office.Interop.PowerPoint.ActionSetting source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            // The callback gets an empty property name, so it decides for the whole object; when
            // it declines, nothing is read.
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                SetFromSourceValue(nameof(Action), source.Action);
                // Only a hyperlink action reads the nested hyperlink; a named slide show action
                // stores SlideShowName instead, and other action types store only Action.
                if (source.Action == PpActionType.ppActionHyperlink)
                    Value<Hyperlink>(nameof(Hyperlink)).DoFromSource(source.Hyperlink, errorLog, type);
                if (source.Action == PpActionType.ppActionNamedSlideShow)
                    SetFromSourceValue(nameof(Microsoft.Office.Interop.PowerPoint.ActionSetting.SlideShowName), source.SlideShowName);
            }
        }

        public override void ToTarget(Microsoft.Office.Interop.PowerPoint.ActionSetting target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            // Action is written ahead of the properties that apply only to some action types.
            if (HasValue(nameof(Action)) && ToTargetCustomPassed(customPassed, nameof(Action), target))
                target.Action = Value<PpActionType>(nameof(Action));
            if (HasValue(nameof(target.SlideShowName)) && ToTargetCustomPassed(customPassed, nameof(target.SlideShowName), target))
                target.SlideShowName = Value<string>(nameof(target.SlideShowName));
            // The same callback is passed down, so it also gates the hyperlink's own properties.
            if (HasValue(nameof(Hyperlink)) && ToTargetCustomPassed(customPassed, nameof(Hyperlink), target))
                Value<Hyperlink>(nameof(Hyperlink)).DoToTarget(target.Hyperlink, errorLog, type, customPassed);
        }

        #endregion

        #region Implementation of IExtendedEquatable<ActionSetting>

        /// <summary>
        /// Compares the stored property values of two models, not live interop objects.
        /// </summary>
        public bool Equals(ActionSetting other) { return IsEqualModelProperties(other); }

        public override SameResult HasSamePropertyValues(Microsoft.Office.Interop.PowerPoint.ActionSetting other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            if (other == null)
                throw new ArgumentNullException(nameof(other));

            return SameResult.Equal;
        }



        #endregion
    }
}
