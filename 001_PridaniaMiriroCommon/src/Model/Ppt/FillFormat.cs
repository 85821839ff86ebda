/*
 * Copies a PowerPoint fill into this model, writes the model back onto a fill, and compares the
 * model with a live fill. Reading and writing follow the same path: Visible first, and only when
 * the stored Visible is msoTrue the colors, the fill type, transparency and the fields of that
 * fill type. The colors are nested ColorFormat models that receive the same error log, type and
 * hook, so one hook steers the whole tree. Comparison gives Equal, MinorNotEqual or MajorNotEqual,
 * and a hook can skip or decide any property by its name.
 */
using Pridania.Miriro.Common.Model.Base;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Windows;
using Pridania.Miriro.Common.Base;

namespace Pridania.Miriro.Common.Model.Ppt
{
    /// <summary>
    /// Model/Wrapper for Microsoft.Office.Interop.PowerPoint.FillFormat class
    /// </summary>
    public class FillFormat : SyncProperties<PowerPoint.FillFormat>, IExtendedEquatable<FillFormat, PowerPoint.FillFormat>
    {
        #region Constructors
        /// <summary>
        /// default constuctor
        /// </summary>
        public FillFormat()
        {
        }
        /// <summary>
        /// constructor with parent info
        /// </summary>
        /// <param name="parent">parent</param>
        /// <param name="instancePropertyName">property name of parent where this instance is assigned to</param>
        public FillFormat(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        {
        }

        /// <summary>
        /// constructor with parent info, filled from the source
        /// </summary>
        public FillFormat(ModelProperties parent, string instancePropertyName, PowerPoint.FillFormat source) : base(parent, instancePropertyName)
        {
            // Fills the new model from the live fill at once, so a model built this way starts out
            // matching its source.
            DoFromSource(source);
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// foreground color
        /// </summary>
        public ColorFormat ForeColor => Value<ColorFormat>(nameof(ForeColor));
        #endregion Properties

        #region from source to model
        /// <summary>
        /// update value of instance from source
        /// </summary>
        /// <param name="source">source object</param>
        /// <param name="errorLog">list of exceptions to be logged</param>
        /// <param name="type">type of object the custom method get passed</param>
        /// <param name="customPassed">custom method that can override default behavior</param>
        /// <exception cref="ArgumentNullException">error if source is null</exception>
        public override void FromSource(PowerPoint.FillFormat source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            // A null source throws instead of leaving the model as it was.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            else
            {
                // The hook is first asked with an empty property name and the whole fill; if it
                // does not pass, nothing is read and every stored value stays as it was.
                if (FromSourceCustomPassed(customPassed, string.Empty, source))
                {
                    if (FromSourceCustomPassed(customPassed, "Visible", source.Visible))
                    {
                        SetFromSourceValue("Visible", source.Visible);
                    }
                    // The gate reads the stored Visible, not the source's, so if the hook skipped
                    // Visible the older stored value decides. With a stored msoFalse, nothing
                    // below is read and the colors and type keep their old values.
                    if (Value<Office.MsoTriState>("Visible") == Office.MsoTriState.msoTrue)
                    {
                        if (FromSourceCustomPassed(customPassed, "BackColor", source.BackColor))
                        {
                            // The nested back color model reads its own properties, with the same
                            // error log, type and hook applied to each of them.
                            Value<ColorFormat>("BackColor").DoFromSource(source.BackColor, errorLog, type, customPassed);
                        }
                        if (FromSourceCustomPassed(customPassed, nameof(ForeColor), source.ForeColor))
                        {
                            Value<ColorFormat>(nameof(ForeColor)).DoFromSource(source.ForeColor, errorLog, type, customPassed);
                        }
                        // The fill type is stored with no hook check, so the branches below always
                        // pick their fields by the source's current type.
                        SetFromSourceValue(nameof(Type), source.Type);
                        if (FromSourceCustomPassed(customPassed, "Transparency", source.BackColor))
                        {
                            SetFromSourceValue("Transparency", source.Transparency);
                        }
                        // Only the fields of the current type are read; a solid fill reads none
                        // here, and fields of other types keep whatever was stored before.
                        if (Value<Office.MsoFillType>(nameof(Type)) == Office.MsoFillType.msoFillPatterned)
                        {
                            SetFromSourceValue("Pattern", source.Pattern);
                        }
                        else if (Value<Office.MsoFillType>(nameof(Type)) == Office.MsoFillType.msoFillTextured)
                        {
                            // A textured fill keeps its preset texture together with tiling,
                            // offsets, scales and alignment, which the writing side needs to
                            // rebuild it.
                            SetFromSourceValue("PresetTexture", source.PresetTexture);
                            SetFromSourceValue("TextureTile", source.TextureTile);
                            SetFromSourceValue("TextureOffsetX", source.TextureOffsetX);
                            SetFromSourceValue("TextureOffsetY", source.TextureOffsetY);
                            SetFromSourceValue("TextureHorizontalScale", source.TextureHorizontalScale);
                            SetFromSourceValue("TextureVerticalScale", source.TextureVerticalScale);
                            SetFromSourceValue("TextureAlignment", source.TextureAlignment);
                        }
                        else if (Value<Office.MsoFillType>(nameof(Type)) == Office.MsoFillType.msoFillGradient)
                        {
                            // A gradient keeps its color type, angle, style, variant and degree;
                            // the writing side uses the color type to choose between one and two
                            // color gradients.
                            SetFromSourceValue("GradientColorType", source.GradientColorType);
                            SetFromSourceValue("GradientAngle", source.GradientAngle);
                            SetFromSourceValue("GradientStyle", source.GradientStyle);
                            SetFromSourceValue("GradientVariant", source.GradientVariant);
                            SetFromSourceValue("GradientDegree", source.GradientDegree);
                        }
                    }
                }
            }
        }
        #endregion from source to model

        #region from model to target
        /// <summary>
        /// apply model values to fill format
        /// </summary>
        /// <param name="target">fill format</param>
        /// <param name="errorLog">list of exceptions to be logged</param>
        /// <param name="type">type of object the custom method get passed</param>
        /// <param name="customPassed">custom method that can override default behavior</param>
        /// <exception cref="ArgumentNullException">exception if target is null</exception>
        public override void ToTarget(PowerPoint.FillFormat target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            // A null target throws before anything is written.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            // If the whole-object hook does not pass, the target is left untouched.
            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                if (ToTargetCustomPassed(customPassed, "Visible", target.Visible))
                {
                    target.Visible = Value<Office.MsoTriState>("Visible");
                }
                // Gated by the model's Visible, so a hidden model only sets Visible on the target
                // and writes nothing else.
                if (Value<Office.MsoTriState>("Visible") == Office.MsoTriState.msoTrue)
                {
                    // Fore color is written before back color, the reverse of the reading order.
                    if (ToTargetCustomPassed(customPassed, nameof(ForeColor), target.ForeColor))
                    {
                        Value<ColorFormat>(nameof(ForeColor)).DoToTarget(target.ForeColor, errorLog, type, customPassed);
                    }
                    if (ToTargetCustomPassed(customPassed, "BackColor", target.BackColor))
                    {
                        Value<ColorFormat>("BackColor").DoToTarget(target.BackColor, errorLog, type, customPassed);
                    }
                    // Each fill type gets its own branch; a solid fill only needs its
                    // transparency, since its color is already set above.
                    if (Value<Office.MsoFillType>(nameof(Type)) == Office.MsoFillType.msoFillSolid)
                    {
                        if (ToTargetCustomPassed(customPassed, "Transparency", target.Transparency))
                        {
                            target.Transparency = Value<float>("Transparency");
                        }
                    }
                    else if (Value<Office.MsoFillType>(nameof(Type)) == Office.MsoFillType.msoFillPatterned)
                    {
                        // The pattern is applied without asking the hook; transparency is then
                        // written only if the hook passes.
                        target.Patterned(Value<Office.MsoPatternType>("Pattern"));
                        if (ToTargetCustomPassed(customPassed, "Transparency", target.Transparency))
                        {
                            target.Transparency = Value<float>("Transparency");
                        }
                    }
                    else if (Value<Office.MsoFillType>(nameof(Type)) == Office.MsoFillType.msoFillTextured)
                    {
                        // msoPresetTextureMixed names no single texture, so in that case the
                        // preset and all texture settings are skipped and only transparency may be
                        // written.
                        if (Value<Office.MsoPresetTexture>("PresetTexture") != Office.MsoPresetTexture.msoPresetTextureMixed)
                        {
                            target.PresetTextured(Value<Office.MsoPresetTexture>("PresetTexture"));
                            target.TextureTile = Value<Office.MsoTriState>("TextureTile");
                            target.TextureOffsetX = Value<float>("TextureOffsetX");
                            target.TextureOffsetY = Value<float>("TextureOffsetY");
                            target.TextureHorizontalScale = Value<float>("TextureHorizontalScale");
                            target.TextureVerticalScale = Value<float>("TextureVerticalScale");
                            target.TextureAlignment = Value<Office.MsoTextureAlignment>("TextureAlignment");
                        }
                        if (ToTargetCustomPassed(customPassed, "Transparency", target.Transparency))
                        {
                            target.Transparency = Value<float>("Transparency");
                        }
                    }
                    else if (Value<Office.MsoFillType>(nameof(Type)) == Office.MsoFillType.msoFillGradient)
                    {

                        // A one-color gradient is rebuilt from style, variant and degree; any
                        // other color type goes to TwoColorGradient with style and variant only,
                        // and the stored degree and angle are not used. This branch writes no
                        // transparency.
                        if (Value<Office.MsoGradientColorType>("GradientColorType") == Office.MsoGradientColorType.msoGradientOneColor)
                        {
                            target.OneColorGradient(Value<Office.MsoGradientStyle>("GradientStyle"), Value<int>("GradientVariant"), Value<float>("GradientDegree"));
                        }
                        else
                        {
                            target.TwoColorGradient(Value<Office.MsoGradientStyle>("GradientStyle"), Value<int>("GradientVariant"));
                        }
                    }
                    else
                    {
                        // Any other fill type, for example a picture or background fill, only gets
                        // its transparency.
                        if (ToTargetCustomPassed(customPassed, "Transparency", target.Transparency))
                        {
                            target.Transparency = Value<float>("Transparency");
                        }
                    }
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
        public bool Equals(FillFormat other)
        {
            // Compares the stored values of two models, not a model with a live fill as
            // HasSamePropertyValues does.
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
        public override SameResult HasSamePropertyValues(PowerPoint.FillFormat other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            // diffResult holds the outcome of one nested color; returnresult starts at Equal and
            // can only drop to MinorNotEqual before the end.
            SameResult diffResult = SameResult.MinorNotEqual;
            SameResult returnresult = SameResult.Equal;
            SamePropertyValues? isEqualCustom;

            /*
             * Visible is stored as MsoTriState which can have three different types
             * msoFalse, msoTrue and msoMixed
             * We do assume, that Visible = msoTrue
             * In case of Visible = msoFalse all other propertys do not count
             */
            if (!IsEqualLog(other, "Visible", other.Visible, isEqualMethod))
            {
                // A differing Visible stops the comparison at once with a minor difference.
                return SameResult.MinorNotEqual;
            }
            // With no hook the default is IsNotEqual, so the stored Visible alone decides whether
            // the rest is compared; a hook answering IsEqual forces the full comparison.
            isEqualCustom = isEqualMethod?.Invoke(this, "Visible", other.Visible, other) ?? SamePropertyValues.IsNotEqual;
            // If the model is not visible and the hook did not force it, the other properties are
            // ignored: two hidden fills with different colors give Equal.
            if (isEqualCustom == SamePropertyValues.IsEqual ||
                HasEqualValue(Office.MsoTriState.msoTrue, "Visible"))
            {
                // Here the default is NotProceed, so with no hook the back color is compared
                // normally.
                isEqualCustom = isEqualMethod?.Invoke(this, "BackColor", other.BackColor, other) ?? SamePropertyValues.NotProceed;
                if (isEqualCustom == SamePropertyValues.NotProceed)
                {
                    // A model with no stored back color cannot match and gives a minor difference.
                    if (HasValue("BackColor"))
                    {
                        diffResult = Value<ColorFormat>("BackColor").DoHasSamePropertyValues(other.BackColor, errorLog, type, isEqualMethod);
                        if (diffResult == SameResult.MajorNotEqual)
                        {
                            // A major difference in a color returns at once; a minor one is
                            // remembered and the comparison goes on.
                            return diffResult;
                        }
                        if (diffResult == SameResult.MinorNotEqual)
                        {
                            returnresult = diffResult;
                        }
                    }
                    else
                    {
                        return SameResult.MinorNotEqual;
                    }
                }
                else if (isEqualCustom.Value == SamePropertyValues.IsNotEqual)
                {
                    // A hook answering IsNotEqual counts as a minor difference; IsEqual skips the
                    // color without changing the result.
                    returnresult = SameResult.MinorNotEqual;
                }
                isEqualCustom = isEqualMethod?.Invoke(this, nameof(ForeColor), other.ForeColor, other) ?? SamePropertyValues.NotProceed;
                if (isEqualCustom == SamePropertyValues.NotProceed)
                {
                    if (HasValue(nameof(ForeColor)))
                    {
                        diffResult = Value<ColorFormat>(nameof(ForeColor)).DoHasSamePropertyValues(other.ForeColor, errorLog, type, isEqualMethod);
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
                        return SameResult.MinorNotEqual;
                    }
                }
                else if (isEqualCustom.Value == SamePropertyValues.IsNotEqual)
                {
                    returnresult = SameResult.MinorNotEqual;
                }
                // Unlike the colors, a differing type or transparency returns at once, so later
                // fields are not checked.
                if (!IsEqualLog(other, nameof(Type), other.Type, isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }
                if (!IsEqualLog(other, "Transparency", other.Transparency, isEqualMethod))
                {
                    return SameResult.MinorNotEqual;
                }
                // Only gradients get further checks; pattern and texture fields are never
                // compared.
                if (HasEqualValue(Office.MsoFillType.msoFillGradient, nameof(Type)))
                {
                    if (!IsEqualLog(other, "GradientColorType", other.GradientColorType, isEqualMethod))
                    {
                        return SameResult.MinorNotEqual;
                    }
                    // A one-color gradient also compares its degree, matching the fields ToTarget
                    // uses for OneColorGradient; the other gradients compare style and variant
                    // only.
                    if (HasEqualValue(Office.MsoGradientColorType.msoGradientOneColor, "GradientColorType"))
                    {
                        if (!IsEqualLog(other, "GradientStyle", other.GradientStyle, isEqualMethod))
                        {
                            return SameResult.MinorNotEqual;
                        }
                        if (!IsEqualLog(other, "GradientVariant", other.GradientVariant, isEqualMethod))
                        {
                            return SameResult.MinorNotEqual;
                        }
                        if (!IsEqualLog(other, "GradientDegree", other.GradientDegree, isEqualMethod))
                        {
                            return SameResult.MinorNotEqual;
                        }
                    }
                    else
                    {
                        if (!IsEqualLog(other, "GradientStyle", other.GradientStyle, isEqualMethod))
                        {
                            return SameResult.MinorNotEqual;
                        }
                        if (!IsEqualLog(other, "GradientVariant", other.GradientVariant, isEqualMethod))
                        {
                            return SameResult.MinorNotEqual;
                        }
                    }
                }
            }
            // Reached only when no check returned early: Equal, or MinorNotEqual if a color
            // differed slightly or a hook reported a difference.
            return returnresult;
        }
        #endregion IExtendedEquatable
    }
}
