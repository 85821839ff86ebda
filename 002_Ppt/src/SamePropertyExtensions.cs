/*
 * Decides whether a model property's value counts as matching a target format by running a fixed
 * chain of rules in order. Each rule pairs a check on the model type of the properties with a
 * check of the property name against two looked-up names. The first rule whose two checks both
 * pass picks the result. A rule either yields Equal outright, or tests the value itself to yield
 * Equal or NotEqual. When no rule matches, each of the three methods returns None, so None marks a
 * property no rule covers, distinct from NotEqual.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Mso;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Extensions;

/// <summary>
/// The first method's rules apply to the Mso FillFormat, Font2, TextRange2 and TextFrame2 models.
/// Tri-state values must equal msoTrue, and colors are cast to the Core ColorFormat and tested with
/// IsRgbType against the rgb argument. Its last rule also admits the Ppt Shape model and runs only
/// when expected has a value, where IsEqualToBool then chooses Equal or NotEqual. A null expected
/// skips that rule and falls through to None, which is why the nullable bool matters.
/// </summary>
internal static class SamePropertyExtensions
{
    // Note! bool as nullable value is required here!
    internal static SamePropertyValues CompareSharedFormatValue(this ModelProperties properties, string propertyName, object value, object otherValue, int rgb, bool? expected) =>
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Mso.FillFormat, Pridania.Miriro.Common.Model.Mso.Font2, Pridania.Miriro.Common.Model.Mso.TextRange2, Pridania.Miriro.Common.Model.Ppt.TextFrame2>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800306), StringLookup.Get(-21800229)) ? SamePropertyValues.Equal :
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Mso.FillFormat, Pridania.Miriro.Common.Model.Mso.Font2, Pridania.Miriro.Common.Model.Mso.TextRange2, Pridania.Miriro.Common.Model.Ppt.TextFrame2>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800306), StringLookup.Get(-21800295)) ? value.To<Microsoft.Office.Core.MsoTriState>() == Microsoft.Office.Core.MsoTriState.msoTrue ? SamePropertyValues.Equal :
        SamePropertyValues.NotEqual :
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Mso.FillFormat, Pridania.Miriro.Common.Model.Mso.Font2, Pridania.Miriro.Common.Model.Mso.TextRange2, Pridania.Miriro.Common.Model.Ppt.TextFrame2>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800306), StringLookup.Get(-21797713)) ? value.CastObj<Microsoft.Office.Core.ColorFormat>().IsRgbType(rgb) ? SamePropertyValues.Equal :
        SamePropertyValues.NotEqual :
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Mso.FillFormat, Pridania.Miriro.Common.Model.Mso.Font2, Pridania.Miriro.Common.Model.Mso.TextRange2, Pridania.Miriro.Common.Model.Ppt.TextFrame2>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800306), StringLookup.Get(-21800378)) ? SamePropertyValues.Equal :
        expected.HasValue &&
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Mso.Font2, Pridania.Miriro.Common.Model.Mso.TextRange2, Pridania.Miriro.Common.Model.Ppt.TextFrame2, Pridania.Miriro.Common.Model.Ppt.Shape>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800297), StringLookup.Get(-21800222)) ? value.To<Microsoft.Office.Core.MsoTriState>().IsEqualToBool(expected.Value) ? SamePropertyValues.Equal :
        SamePropertyValues.NotEqual :
        SamePropertyValues.None;

    /// <summary>
    /// Applies the same rule pattern to the Ppt FillFormat and Shape models, casting colors to the
    /// PowerPoint interop ColorFormat rather than the Core one. It adds a fill type rule, where
    /// msoFillSolid yields Equal and any other fill type, such as a gradient, yields NotEqual.
    /// Three of its name pairs return Equal without reading the value. Because rules are checked in
    /// order, a name pair matched by an earlier rule never reaches a later one.
    /// </summary>
    internal static SamePropertyValues CompareFillValue(this ModelProperties properties, string propertyName, object value, object otherValue, int rgb) =>
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Ppt.FillFormat, Pridania.Miriro.Common.Model.Ppt.Shape>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800306), StringLookup.Get(-21800229)) ? SamePropertyValues.Equal :
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Ppt.FillFormat, Pridania.Miriro.Common.Model.Ppt.Shape>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800306), StringLookup.Get(-21800295)) ? value.To<Microsoft.Office.Core.MsoTriState>() == Microsoft.Office.Core.MsoTriState.msoTrue ? SamePropertyValues.Equal :
        SamePropertyValues.NotEqual :
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Ppt.FillFormat, Pridania.Miriro.Common.Model.Ppt.Shape>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800306), StringLookup.Get(-21814971)) ? value.To<Microsoft.Office.Core.MsoFillType>() == Microsoft.Office.Core.MsoFillType.msoFillSolid ? SamePropertyValues.Equal :
        SamePropertyValues.NotEqual :
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Ppt.FillFormat, Pridania.Miriro.Common.Model.Ppt.Shape>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800306), StringLookup.Get(-21800195)) ? SamePropertyValues.Equal :
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Ppt.FillFormat, Pridania.Miriro.Common.Model.Ppt.Shape>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800306), StringLookup.Get(-21797713)) ? value.CastObj<Microsoft.Office.Interop.PowerPoint.ColorFormat>().IsRgbType(rgb) ? SamePropertyValues.Equal :
        SamePropertyValues.NotEqual :
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Ppt.FillFormat, Pridania.Miriro.Common.Model.Ppt.Shape>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800306), StringLookup.Get(-21800378)) ? SamePropertyValues.Equal :
        SamePropertyValues.None;

    /// <summary>
    /// Mirrors the fill rules for the Ppt LineFormat and Shape models, without a fill type rule.
    /// Two name pairs return Equal outright, one tri-state pair needs msoTrue, and the color pair
    /// passes the value and rgb to IsRgbType. For example, msoFalse on the tri-state pair gives
    /// NotEqual, while a model type outside LineFormat and Shape gives None whatever the name.
    /// </summary>
    internal static SamePropertyValues CompareLineValue(this ModelProperties properties, string propertyName, object value, object otherValue, int rgb) =>
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Ppt.LineFormat, Pridania.Miriro.Common.Model.Ppt.Shape>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800256), StringLookup.Get(-21800229)) ? SamePropertyValues.Equal :
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Ppt.LineFormat, Pridania.Miriro.Common.Model.Ppt.Shape>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800256), StringLookup.Get(-21800295)) ? value.To<Microsoft.Office.Core.MsoTriState>() == Microsoft.Office.Core.MsoTriState.msoTrue ? SamePropertyValues.Equal :
        SamePropertyValues.NotEqual :
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Ppt.LineFormat, Pridania.Miriro.Common.Model.Ppt.Shape>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800256), StringLookup.Get(-21797713)) ? value.CastObj<Microsoft.Office.Interop.PowerPoint.ColorFormat>().IsRgbType(rgb) ? SamePropertyValues.Equal :
        SamePropertyValues.NotEqual :
        properties.ModelTypeIs<Pridania.Miriro.Common.Model.Ppt.LineFormat, Pridania.Miriro.Common.Model.Ppt.Shape>() &&
        properties.NameIs(propertyName, StringLookup.Get(-21800256), StringLookup.Get(-21800378)) ? SamePropertyValues.Equal :
        SamePropertyValues.None;
}
