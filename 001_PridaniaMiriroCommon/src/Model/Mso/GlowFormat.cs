using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;

namespace Pridania.Miriro.Common.Model.Mso
{
    /// <summary>
    /// Contains the glow formatting properties of an object, including color, transparency, size, and a rounded glow effect.
    /// </summary>
    public class GlowFormat : SyncProperties<Microsoft.Office.Core.GlowFormat>, IExtendedEquatable<GlowFormat, Microsoft.Office.Core.GlowFormat>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public GlowFormat()
        {
        }

        /// <summary>
        /// Constructor setting the parent and the instance property name
        /// </summary>
        /// <param name="parent">Parent model wrapper class</param>
        /// <param name="instancePropertyName">Optional the name of the propety to the model instance in the model properties dictionary</param>
        public GlowFormat(ModelProperties parent, string instancePropertyName)
            : base(parent, instancePropertyName)
        {
        }

        /// <summary>
        /// Method to read actual property values out of the source class and write the data to the model wrapper class instance.
        /// </summary>
        /// <param name="source">source with the values</param>
        /// <param name="errorLog">List to store thrown exceptions</param>
        /// <param name="type">Controlls the behavior</param>
        /// <param name="customPassed">Custom method to determine if a property should be changed</param>
        public override void FromSource(Microsoft.Office.Core.GlowFormat source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            // check parameter
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // If the whole-object check fails, nothing is read and any values stored earlier stay
            // as they were.
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                Value<ColorFormat>("Color").DoFromSource(source.Color, errorLog, type, customPassed);
                this.SetFromSourceValue("Radius", source.Radius);
                // Transparency is stored through the same ValidateZeroOrAbove call that
                // HasSamePropertyValues applies to the live value, so a round trip compares like
                // with like.
                this.SetFromSourceValue("Transparency", source.Transparency.ValidateZeroOrAbove());
            }
        }

        /// <summary>
        /// Method to set the actual values on the target class.
        /// </summary>
        /// <param name="target">The target object for the values</param>
        /// <param name="errorLog">List to store thrown exceptions</param>
        /// <param name="type">Controlls the behavior</param>
        /// <param name="customPassed">Custom method to determine if a property should be changed</param>
        public override void ToTarget(Microsoft.Office.Core.GlowFormat target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            // check parameter
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // set values on the object if the proeprty is cusomt or not read only
            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                // radius of glow ( 0 = glow is off, because color is more relevant set this one at first )
                target.Radius = Value<float>("Radius");

                // only set color and transparency if radius > 0
                if (Value<float>("Radius") != 0)
                {
                    // color transparency
                    target.Transparency = Math.Max(Value<float>("Transparency"), 0);

                    // color
                    Value<ColorFormat>("Color").DoToTarget(target.Color, errorLog, type, customPassed);
                }
            }
        }

        /// <summary>
        /// Compare this instance with other class
        /// </summary> 
        /// <param name="other">Other class to compare</param>
        /// <returns>True if equal</returns>
        public bool Equals(GlowFormat other)
        {
            // Compares only the stored model properties of both wrappers; no Office object is
            // touched.
            return IsEqualModelProperties(other);
        }

        /// <summary>
        /// Compare the actual property values of this instance with the given source.
        /// </summary>
        /// <param name="other">The source of the comparition</param>
        /// <param name="errorLog">List to store thrown exceptions</param>
        /// <param name="type">Controlls the behavior</param>
        /// <param name="isEqualMethod">Custom method to compare property values</param>
        /// <returns>True if all property values are equal</returns>
        public override SameResult HasSamePropertyValues(Microsoft.Office.Core.GlowFormat other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            // sameResult only collects minor differences. Any MajorNotEqual from the color is
            // returned at once.
            SameResult sameResult = SameResult.Equal;
            SameResult preResult = SameResult.Equal;

            // Radius and Transparency are compared only when a Color value was stored.
            if (HasValueLog("Color", "GlowFormat"))
            {
                preResult = Value<ColorFormat>("Color").DoHasSamePropertyValues(other.Color, errorLog, type, isEqualMethod);

                // return if mandatory value(s) is(are) not equal
                if (preResult == SameResult.MajorNotEqual)
                {
                    return preResult;
                }

                // if at least one value is not equal keep this in mind
                if (preResult == SameResult.MinorNotEqual)
                {
                    sameResult = preResult;
                }

                // A radius mismatch returns MinorNotEqual straight away, so transparency is not
                // compared and any minor result from the color is replaced.
                if (!this.IsEqualLog(other, "Radius", other.Radius, isEqualMethod, "GlowFormat"))
                {
                    return SameResult.MinorNotEqual;
                }

                // compare transparency: PowerPoint allows value < 0 but return always 0, so the value is validated before comparing
                if (!this.IsEqualLog(other, "Transparency", other.Transparency.ValidateZeroOrAbove(), isEqualMethod, "GlowFormat"))
                {
                    sameResult = SameResult.MinorNotEqual;
                }
            }
            else
            {
                // No stored Color means the glow counts as different, even if Radius and
                // Transparency would match.
                return SameResult.MinorNotEqual;
            }

            // This is Equal only when color, radius and transparency all matched.
            return sameResult;
        }
    }
}
