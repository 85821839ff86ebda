/*
 * Keeps an Office text font (Font2) in step with a property store and grades how far the store
 * differs from a live font. Every constructor seeds defaults first: a visible fill, size 10 and
 * the name Arial. The constructor that takes a source then overwrites those defaults through
 * DoFromSource. FromSource and ToTarget handle the scalar text attributes directly and hand the
 * fill, underline color, reflection, glow, shadow and highlight to nested models, passing along
 * the shared error log, type and callback. HasSamePropertyValues treats core text attributes as
 * major differences and the decorative parts as minor ones.
 */
using Pridania.Miriro.Common.Model.Base;
using Office = Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Pridania.Miriro.Common.Base;
using Drawing = System.Drawing;

namespace Pridania.Miriro.Common.Model.Mso
{
    /// <summary>
    /// Model/Wrapper for Microsoft.Office.Core.Font2 class
    /// </summary>
    public class Font2 : SyncProperties<Office.Font2>, IExtendedEquatable<Font2, Office.Font2>
    {
        #region Constructors
        /// <summary>
        /// default constructor
        /// </summary>
        public Font2() : base()
        {
            InitMissingProperties();
        }
        /// <summary>
        /// constructor with parent info
        /// </summary>
        /// <param name="parent">parent</param>
        /// <param name="instancePropertyName">property name of parent where this instance is assigned to</param>
        public Font2(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        {
            InitMissingProperties();
        }
        /// <summary>
        /// constructor with parent info and update of values from a source instance
        /// </summary>
        /// <param name="parent">parent</param>
        /// <param name="instancePropertyName">property name of parent where this instance is assigned to</param>
        /// <param name="source">source orginal object</param>
        /// <param name="errorLog">list of exceptions to be logged</param>
        /// <param name="type">type of object the custom method get passed</param>
        /// <param name="customPassed">custom method that can override default behavior</param>
        public Font2(ModelProperties parent, string instancePropertyName, Office.Font2 source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null) : base(parent, instancePropertyName)
        {
            InitMissingProperties();
            // Defaults are seeded before DoFromSource so that the source can overwrite them; with
            // the two calls swapped, the defaults would replace the values just read.
            DoFromSource(source, errorLog, type, customPassed);
        }
        /// <summary>
        /// Seeds defaults so that a model that has never read a source still holds a visible fill,
        /// a 10-point size and the Arial name for ToTarget and for comparisons; a later FromSource
        /// replaces them.
        /// </summary>
        private void InitMissingProperties()
        {
            Value<FillFormat>(nameof(Fill)).SetFromSourceValue("Visible", Office.MsoTriState.msoTrue);
            SetFromSourceValue("Size", 10f);
            SetFromSourceValue("Name", "Arial");
        }
        #endregion Constructors

        #region properties
        /// <summary>
        /// Fill for character, visible for
        /// - Office.MsoFillType.msoFillGradient
        /// - Office.MsoFillType.msoFillPatterned
        /// - Office.MsoFillType.msoFillSolid
        /// </summary>
        public FillFormat Fill => Value<FillFormat>(nameof(Fill));
        #endregion properties

        #region from source to model
        /// <summary>
        /// update value of instance from source
        /// </summary>
        /// <param name="source">source object</param>
        /// <param name="errorLog">list of exceptions to be logged</param>
        /// <param name="type">type of object the custom method get passed</param>
        /// <param name="customPassed">custom method that can override default behavior</param>
        /// <exception cref="ArgumentNullException">error if source is null</exception>
        public override void FromSource(Office.Font2 source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            // A null source is rejected before anything is stored, since every later step reads
            // from it.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            // The empty property name asks the callback about the whole font; a false answer skips
            // the entire read.
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                // The scalar attributes are copied without asking the callback; Bold is the only
                // one that can be vetoed on its own.
                SetFromSourceValue("BaselineOffset", source.BaselineOffset);
                SetFromSourceValue("Name", source.Name);
                SetFromSourceValue("Italic", source.Italic);
                // The callback is asked about Bold with the whole source font as the value, not
                // with source.Bold.
                if (FromSourceCustomPassed(customPassed, "Bold", source))
                {
                    SetFromSourceValue("Bold", source.Bold);
                }
                SetFromSourceValue("Size", source.Size);
                SetFromSourceValue("UnderlineStyle", source.UnderlineStyle);
                // The underline color is read only when the source is underlined; for
                // msoNoUnderline the stored UnderlineColor keeps whatever it held before.
                if (source.UnderlineStyle != Office.MsoTextUnderlineType.msoNoUnderline)
                {
                    Value<ColorFormat>("UnderlineColor").DoFromSource(source.UnderlineColor, errorLog, type, customPassed);
                }
                Value<FillFormat>(nameof(Fill)).DoFromSource(source.Fill, errorLog, type, customPassed);
                SetFromSourceValue("Caps", source.Caps);
                SetFromSourceValue("Equalize", source.Equalize);
                SetFromSourceValue("Strike", source.Strike);
                Value<ReflectionFormat>("Reflection").DoFromSource(source.Reflection, errorLog, type, customPassed);
                // GlowRadius is stored on its own even when it is zero, while the full glow is
                // read only for a positive radius. HasSamePropertyValues uses the stored radius to
                // decide whether Glow is compared at all.
                SetFromSourceValue("GlowRadius", source.Glow.Radius);
                if (source.Glow.Radius > 0)
                {
                    Value<GlowFormat>("Glow").DoFromSource(source.Glow, errorLog, type, customPassed);
                }
                Value<ShadowFormat>("Shadow").DoFromSource(source.Shadow, errorLog, type, customPassed);
                Value<ColorFormat>("Highlight").DoFromSource(source.Highlight, errorLog, type, customPassed);
            }
        }
        #endregion from source to model

        #region from model to target
        /// <summary>
        /// apply model values to Font
        /// </summary>
        /// <param name="target">Font</param>
        /// <param name="errorLog">list of exceptions to be logged</param>
        /// <param name="type">type of object the custom method get passed</param>
        /// <param name="customPassed">custom method that can override default behavior</param>
        /// <exception cref="ArgumentNullException">exception if accessor Font is null</exception>
        public override void ToTarget(Office.Font2 target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            // A null target is rejected before any attribute is written.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            // Same whole-object veto as in FromSource: a false answer leaves the target font
            // unchanged.
            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                target.BaselineOffset = Value<float>("BaselineOffset");
                // A null stored Name is not written, so the target keeps its current font name.
                // Name defaults to Arial, so a null can only come from a source that supplied one.
                if (Value<string>("Name") != null)
                {
                    target.Name = Value<string>("Name");
                }
                // As in FromSource, the callback is asked about Bold with the whole target passed
                // as the value.
                if (ToTargetCustomPassed(customPassed, "Bold", target))
                {
                    target.Bold = Value<Office.MsoTriState>("Bold");
                }
                target.Italic = Value<Office.MsoTriState>("Italic");
                target.Size = Value<float>("Size");
                // UnderlineStyle is written before its color. The color is applied only if the
                // model holds one, so when the model has none the target keeps the underline color
                // it already had.
                target.UnderlineStyle = Value<Office.MsoTextUnderlineType>("UnderlineStyle");
                if (HasValue("UnderlineColor"))
                {
                    Value<ColorFormat>("UnderlineColor").DoToTarget(target.UnderlineColor, errorLog, type, customPassed);
                }
                if (HasValue(nameof(Fill)))
                {
                    Value<FillFormat>(nameof(Fill)).DoToTarget(target.Fill, errorLog, type, customPassed);
                }
                target.Caps = Value<Office.MsoTextCaps>("Caps");
                target.Equalize = Value<Office.MsoTriState>("Equalize");
                target.Strike = Value<Office.MsoTextStrike>("Strike");
                // Reflection is the only nested part that is actively cleared: without a stored
                // reflection the target's reflection type becomes none. A missing Glow, Shadow or
                // Highlight leaves the target's existing values in place.
                if (HasValue("Reflection"))
                {
                    Value<ReflectionFormat>("Reflection").DoToTarget(target.Reflection, errorLog, type, customPassed);
                }
                else
                {
                    target.Reflection.Type = Office.MsoReflectionType.msoReflectionTypeNone;
                }
                if (HasValue("Glow"))
                {
                    Value<GlowFormat>("Glow").DoToTarget(target.Glow, errorLog, type, customPassed);
                }
                if (HasValue("Shadow"))
                {
                    Value<ShadowFormat>("Shadow").DoToTarget(target.Shadow, errorLog, type, customPassed);
                }
                if (HasValue("Highlight"))
                {
                    Value<ColorFormat>("Highlight").DoToTarget(target.Highlight, errorLog, type, customPassed);
                }
            }
        }
        #endregion from model to target

        #region IExtendedEquatable
        /// <summary>
        /// Implementation of IEquatable interface
        /// </summary>
        /// <param name="other">model to compare with</param>
        /// <returns>true if same; false if not</returns>
        public bool Equals(Font2 other)
        {
            // Model-to-model equality compares stored property values through the base class, not
            // the live Office font.
            return IsEqualModelProperties(other);
        }
        /// <summary>
        /// gives back information if same property values in both objects are equal
        /// </summary>
        /// <param name="other">other object with values - or in case of typed IEnumerale list of object to be inserted</param>
        /// <param name="errorLog">list to log execeptions</param>
        /// <param name="type">type passed to isEqulMethod</param>
        /// <param name="isEqualMethod">custom method to be called when comparing property values</param>
        /// <returns>Result of comparison</returns>
        public override SameResult HasSamePropertyValues(Office.Font2 other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            // A mismatch in any of the core attributes below, from BaselineOffset to Equalize,
            // returns MajorNotEqual at once. The attributes after them lower the running result to
            // MinorNotEqual and comparison goes on, while a MajorNotEqual from a nested model is
            // still returned immediately. Example: a stored Size of 10 against a 12-point font
            // returns MajorNotEqual before Caps is checked, and a font that differs only in Strike
            // yields MinorNotEqual.
            SameResult diffResult = SameResult.Equal;
            SameResult returnresult = SameResult.Equal;
            if (!IsEqualLog(other, "BaselineOffset", other.BaselineOffset, isEqualMethod))
            {
                return SameResult.MajorNotEqual;
            }
            if (!IsEqualLog(other, "Name", other.Name, isEqualMethod))
            {
                return SameResult.MajorNotEqual;
            }
            if (!IsEqualLog(other, "Italic", other.Italic, isEqualMethod))
            {
                return SameResult.MajorNotEqual;
            }
            if (!IsEqualLog(other, "Bold", other.Bold, isEqualMethod))
            {
                return SameResult.MajorNotEqual;
            }
            if (!IsEqualLog(other, "Size", other.Size, isEqualMethod))
            {
                return SameResult.MajorNotEqual;
            }
            if (!IsEqualLog(other, "Caps", other.Caps, isEqualMethod))
            {
                return SameResult.MajorNotEqual;
            }
            if (!IsEqualLog(other, "Equalize", other.Equalize, isEqualMethod))
            {
                return SameResult.MajorNotEqual;
            }
            if (!IsEqualLog(other, "Strike", other.Strike, isEqualMethod))
            {
                returnresult = SameResult.MinorNotEqual;
            }
            // A model with no stored reflection counts as a minor difference, whatever reflection
            // the live font has.
            if (HasValueLog("Reflection"))
            {
                diffResult = Value<ReflectionFormat>("Reflection").DoHasSamePropertyValues(other.Reflection, errorLog, type, isEqualMethod);
                if (diffResult == SameResult.MajorNotEqual)
                {
                    return diffResult;
                }
                if (diffResult == SameResult.MinorNotEqual)
                {
                    returnresult = diffResult;
                }
            }
            else
            {
                returnresult = SameResult.MinorNotEqual;
            }
            if (!IsEqualLog(other, "UnderlineStyle", other.UnderlineStyle, isEqualMethod))
            {
                returnresult = SameResult.MinorNotEqual;
            }
            // The underline color is compared only when the stored style is underlined, the same
            // condition under which FromSource reads it. A missing stored color then counts as
            // minor.
            if (HasNotEqualValue(Office.MsoTextUnderlineType.msoNoUnderline, "UnderlineStyle"))
            {
                if (HasValueLog("UnderlineColor"))
                {
                    diffResult = Value<ColorFormat>("UnderlineColor").DoHasSamePropertyValues(other.UnderlineColor, errorLog, type);
                    if (diffResult == SameResult.MajorNotEqual)
                    {
                        return diffResult;
                    }
                    if (diffResult == SameResult.MinorNotEqual)
                    {
                        returnresult = diffResult;
                    }
                }
                else
                {
                    returnresult = SameResult.MinorNotEqual;
                }
            }
            // The fill is graded by the nested FillFormat, whose own Visible gate decides how much
            // of it counts.
            if (HasValueLog(nameof(Fill)))
            {
                diffResult = Value<FillFormat>(nameof(Fill)).DoHasSamePropertyValues(other.Fill, errorLog, type, isEqualMethod);
                if (diffResult == SameResult.MajorNotEqual)
                {
                    return diffResult;
                }
                if (diffResult == SameResult.MinorNotEqual)
                {
                    returnresult = diffResult;
                }
            }
            else
            {
                // Without a stored fill, the running result is set from the live font alone:
                // MinorNotEqual when its fill is visible, Equal when it is hidden or mixed.
                returnresult = (other.Fill.Visible == Microsoft.Office.Core.MsoTriState.msoTrue) ? SameResult.MinorNotEqual : SameResult.Equal;
            }
            // A differing glow radius is minor. The full glow is compared only when the stored
            // radius is positive, matching FromSource, which reads Glow only then. A positive
            // radius without a stored Glow counts as a minor difference.
            if (!IsEqualLog(other, "GlowRadius", other.Glow.Radius, isEqualMethod))
            {
                returnresult = SameResult.MinorNotEqual;
            }
            if (HasValueLog("GlowRadius") && Value<float>("GlowRadius") > 0)
            {
                if (HasValue("Glow"))
                {
                    diffResult = Value<GlowFormat>("Glow").DoHasSamePropertyValues(other.Glow, errorLog, type, isEqualMethod);
                    if (diffResult == SameResult.MajorNotEqual)
                    {
                        return diffResult;
                    }
                    if (diffResult == SameResult.MinorNotEqual)
                    {
                        returnresult = diffResult;
                    }
                }
                else
                {
                    returnresult = SameResult.MinorNotEqual;
                }
            }
            // A missing stored Shadow or Highlight counts as a minor difference; a present one is
            // graded by its nested comparison, and a major result from it is returned at once.
            if (HasValue("Shadow"))
            {
                diffResult = Value<ShadowFormat>("Shadow").DoHasSamePropertyValues(other.Shadow, errorLog, type, isEqualMethod);
                if (diffResult == SameResult.MajorNotEqual)
                {
                    return diffResult;
                }
                if (diffResult == SameResult.MinorNotEqual)
                {
                    returnresult = diffResult;
                }
            }
            else
            {
                returnresult = SameResult.MinorNotEqual;
            }
            if (HasValue("Highlight"))
            {
                diffResult = Value<ColorFormat>("Highlight").DoHasSamePropertyValues(other.Highlight, errorLog, type, isEqualMethod);
                if (diffResult == SameResult.MajorNotEqual)
                {
                    return diffResult;
                }
                if (diffResult == SameResult.MinorNotEqual)
                {
                    returnresult = diffResult;
                }
            }
            else
            {
                returnresult = SameResult.MinorNotEqual;
            }
            // Returns the running result; MajorNotEqual never reaches this point, because it is
            // returned as soon as it is found.
            return returnresult;
        }
        #endregion IExtendedEquatable
    }
}
