/*
 * Mirrors an Office BulletFormat2 as a model of named property values. FromSource reads a live
 * bullet format into the model, ToTarget writes the model back onto one, and HasSamePropertyValues
 * grades how far a live object differs from the model. Every constructor runs Init first, so the
 * defaults stay wherever a later read supplies no value. Visible gates all three paths: when it is
 * not msoTrue, only Visible itself is read, written or compared. The Font sub-model receives the
 * same error log, type and custom callback as the bullet itself.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Pridania.Miriro.Common.Model.Mso
{
    /// <summary>
    /// Zuordnung für Microsoft.Office.Core.BulletFormat2
    /// </summary>
    public class BulletFormat2 : Base.SyncProperties<Microsoft.Office.Core.BulletFormat2>,
                                 Pridania.Miriro.Common.Base.IExtendedEquatable<BulletFormat2, Microsoft.Office.Core.BulletFormat2>,
                                 IEquatable<BulletFormat2>
    {
        #region Konstruktoren

        public BulletFormat2()
        {
            Init();
        }

        public BulletFormat2(Base.ModelProperties parent, string instancePropertyName)
            : base(parent, instancePropertyName)
        {
            Init();
        }

        public BulletFormat2(Base.ModelProperties parent, string instancePropertyName,
                             Microsoft.Office.Core.BulletFormat2 source, List<Exception> errorLog, string type,
                             Base.FromSourceCustom customPassed = null)
            : base(parent, instancePropertyName)
        {
            Init();
            // Init runs before the read, so a hidden source overrides only Visible and every other
            // value keeps its Init default.
            DoFromSource(source, errorLog, type, customPassed);
        }

        /// <summary>
        /// Füllt Standard Properties mit Default Werten.
        ///  Startwert entspricht der Vorgabe im Ribbon PowerPoint 2013
        /// </summary>
        private void Init()
        {
            // Number and Font get no default here, which is why ToTarget and HasSamePropertyValues
            // check for a Font value before using it.
            SetFromSourceValue("Character", 8226);
            SetFromSourceValue("RelativeSize", 1.0f);
            SetFromSourceValue("Style", MsoNumberedBulletStyle.msoBulletArabicPeriod);
            SetFromSourceValue("Type", MsoBulletType.msoBulletUnnumbered);
            SetFromSourceValue("UseTextColor", MsoTriState.msoTrue);
            SetFromSourceValue("UseTextFont", MsoTriState.msoFalse);
            SetFromSourceValue("Visible", MsoTriState.msoFalse);
            SetFromSourceValue("StartValue", 1);
        }

        #endregion

        #region overrides

        public override void FromSource(Microsoft.Office.Core.BulletFormat2 source, List<Exception> errorLog,
                                        string type, Base.FromSourceCustom customPassed = null)
        {
            if (source == null)
            {
                // A null source throws before the custom callback is consulted.
                throw new ArgumentNullException("source");
            }
            // With string.Empty the callback decides for the whole object; when it returns false
            // nothing is read and the model keeps its current values.
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                SetFromSourceValue("Visible", source.Visible);

                // Only a visible bullet's details are read; for a hidden one the model keeps
                // whatever Character, Style and other values it already held.
                if (source.Visible == MsoTriState.msoTrue)
                {
                    SetFromSourceValue("Character", source.Character);
                    // The font is read into the Font2 sub-model stored under "Font", with the same
                    // log, type and callback passed on.
                    Value<Font2>("Font").DoFromSource(source.Font, errorLog, type, customPassed);
                    SetFromSourceValue("Number", source.Number);
                    SetFromSourceValue("RelativeSize", source.RelativeSize);
                    SetFromSourceValue("StartValue", source.StartValue);
                    SetFromSourceValue("Style", source.Style);
                    SetFromSourceValue("Type", source.Type);
                    SetFromSourceValue("UseTextColor", source.UseTextColor);
                    SetFromSourceValue("UseTextFont", source.UseTextFont);
                }
            }
        }

        public override void ToTarget(Microsoft.Office.Core.BulletFormat2 target, List<Exception> errorLog,
                                      string type, Base.ToTargetCustom customPassed = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                // Visible is written first and unconditionally; when the model holds anything
                // other than msoTrue, no other property of the target is touched.
                target.Visible = Value<MsoTriState>("Visible");
                if (Value<MsoTriState>("Visible") == MsoTriState.msoTrue)
                {
                    target.Type = Value<MsoBulletType>("Type");
                    target.UseTextFont = Value<MsoTriState>("UseTextFont");
                    target.UseTextColor = Value<MsoTriState>("UseTextColor");
                    // Only the fields of the stored bullet type are written: Character for
                    // unnumbered, Style and StartValue for numbered; any other type writes neither
                    // set.
                    switch (Value<MsoBulletType>("Type"))
                    {
                        case MsoBulletType.msoBulletUnnumbered:
                            target.Character = Value<int>("Character");
                            break;
                        case MsoBulletType.msoBulletNumbered:
                            target.Style = Value<MsoNumberedBulletStyle>("Style");
                            target.StartValue = Value<int>("StartValue");
                            break;
                    }
                    // Font is written only when the model has one, for example not for a model
                    // built by the parameterless constructor and never read from a source.
                    if (HasValue("Font"))
                    {
                        Value<Font2>("Font").DoToTarget(target.Font, errorLog, type, customPassed);
                    }
                    // After the font write the target's flag is read back: if the model holds
                    // msoTrue but the target now reports msoFalse, msoTrue is written again so the
                    // flag ends as stored; an msoFalse model value is never rewritten here.
                    if (Value<MsoTriState>("UseTextFont") == MsoTriState.msoTrue &&
                        target.UseTextFont == MsoTriState.msoFalse)
                    {
                        target.UseTextFont = Value<MsoTriState>("UseTextFont");
                    }
                    if (Value<MsoTriState>("UseTextColor") == MsoTriState.msoTrue &&
                        target.UseTextColor == MsoTriState.msoFalse)
                    {
                        target.UseTextColor = Value<MsoTriState>("UseTextColor");
                    }
                    // RelativeSize is written last, after type, font and both flags.
                    target.RelativeSize = Value<float>("RelativeSize");
                }
            }
        }

        #region IEquatable

        public bool Equals(BulletFormat2 other)
        {
            // Compares two models with each other; comparison against a live Office object goes
            // through HasSamePropertyValues.
            return IsEqualModelProperties(other);
        }

        public override Base.SameResult HasSamePropertyValues(Microsoft.Office.Core.BulletFormat2 other,
                                                              List<Exception> errorLog, string type,
                                                              Base.IsEqualCustomMethod isEqualMethod = null)
        {
            // Any Major mismatch returns at once; Minor ones (UseTextColor, or a Minor font
            // difference) only lower result and the checks go on. Example: two visible numbered
            // bullets with equal style, start value, font and size but different UseTextColor give
            // MinorNotEqual.
            var result = Base.SameResult.Equal;
            var sub = Base.SameResult.Equal;

            // Wenn die Sichtbarkeit sich unterscheidet, dann nicht gleich
            if (!IsEqualLog(other, "Visible", other.Visible, isEqualMethod))
            {
                return Base.SameResult.MajorNotEqual;
            }

            // This reads the model's own Visible, already known to equal other's; for hidden
            // bullets nothing else is compared and the result is Equal.
            if (HasEqualValue(MsoTriState.msoTrue, "Visible"))
            {
                if (!IsEqualLog(other, "Type", other.Type, isEqualMethod))
                {
                    return Base.SameResult.MajorNotEqual;
                }
                if (!IsEqualLog(other, "UseTextFont", other.UseTextFont, isEqualMethod))
                {
                    return Base.SameResult.MajorNotEqual;
                }
                if (!IsEqualLog(other, "UseTextColor", other.UseTextColor, isEqualMethod))
                {
                    result = Base.SameResult.MinorNotEqual;
                }

                // The switch uses the model's Type, which matches other's at this point, so only
                // the fields of that type are compared; other types compare neither set.
                switch (Value<MsoBulletType>("Type"))
                {
                    case MsoBulletType.msoBulletNumbered:
                        if (!IsEqualLog(other, "Style", other.Style, isEqualMethod) ||
                            !IsEqualLog(other, "StartValue", other.StartValue, isEqualMethod))
                        {
                            return Base.SameResult.MajorNotEqual;
                        }
                        break;
                    case MsoBulletType.msoBulletUnnumbered:
                        if (!IsEqualLog(other, "Character", other.Character, isEqualMethod))
                        {
                            return Base.SameResult.MajorNotEqual;
                        }
                        break;
                }

                // A visible bullet whose model has no Font counts as MajorNotEqual, while a
                // present font keeps its own grade: Major returns, Minor lowers result.
                if (HasValueLog("Font"))
                {
                    sub = Value<Font2>("Font").DoHasSamePropertyValues(other.Font, errorLog, type, isEqualMethod);
                    if (sub == Base.SameResult.MajorNotEqual)
                    {
                        return sub;
                    }
                    if (sub == Base.SameResult.MinorNotEqual)
                    {
                        result = sub;
                    }
                }
                else
                {
                    return Base.SameResult.MajorNotEqual;
                }
                // UseTextFont and UseTextColor are checked again after the font comparison, with
                // the same grades as before it.
                if (!IsEqualLog(other, "UseTextFont", other.UseTextFont, isEqualMethod))
                {
                    return Base.SameResult.MajorNotEqual;
                }
                if (!IsEqualLog(other, "UseTextColor", other.UseTextColor, isEqualMethod))
                {
                    result = Base.SameResult.MinorNotEqual;
                }
                // A size difference is Major, e.g. 1.0 in the model against 0.8 on the object.
                if (!IsEqualLog(other, "RelativeSize", other.RelativeSize, isEqualMethod))
                {
                    return Base.SameResult.MajorNotEqual;
                }
            }
            return result;
        }

        #endregion

        #endregion
    }
}
