using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;

namespace Pridania.Miriro.Common.Model.Mso
{
    /// <summary>
    /// Contains the paragraph formatting properties for a shape or range of text.
    /// </summary>
    public class ParagraphFormat2 : SyncProperties<Microsoft.Office.Core.ParagraphFormat2>, IExtendedEquatable<ParagraphFormat2, Microsoft.Office.Core.ParagraphFormat2>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ParagraphFormat2()
        {
        }

        /// <summary>
        /// Constructor setting the parent and the instance property name
        /// </summary>
        /// <param name="parent">Parent model wrapper class</param>
        /// <param name="instancePropertyName">Optional the name of the propety to the model instance in the model properties dictionary</param>
        public ParagraphFormat2(ModelProperties parent, string instancePropertyName)
            : base(parent, instancePropertyName)
        {
        }

        /// <summary>
        /// Constructor setting the parent and the instance property name
        /// </summary>
        /// <param name="parent">Parent model wrapper class</param>
        /// <param name="instancePropertyName">Optional the name of the propety to the model instance in the model properties dictionary</param>
        /// <param name="source">Paragraph format source</param>
        /// <param name="errorLog">List to store thrown exceptions</param>
        /// <param name="type">Controlls the behavior</param>
        /// <param name="customPassed">Custom method to determine if a property should be changed</param>
        public ParagraphFormat2(ModelProperties parent, string instancePropertyName, Microsoft.Office.Core.ParagraphFormat2 source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
            : base(parent, instancePropertyName)
        {
            // The new wrapper is filled from source during construction, so it is ready to use
            // once the constructor returns.
            DoFromSource(source, errorLog, type, customPassed);
        }

        /// <summary>
        /// Returns read-only BulletFormat object that contains paragraph bullet formatting properties for the specified shape or range of text.
        /// </summary>
        public BulletFormat2 Bullet
        {
            get
            {
                // The bullet is held as a nested model in the property dictionary under "Bullet".
                return Value<BulletFormat2>("Bullet");
            }

            private set
            {
                // The setter is private, so the bullet is replaced only by FromSource.
                this.SetFromSourceValue("Bullet", value);
            }
        }

        /// <summary>
        /// Method to read actual property values out of the source class and write the data to the model wrapper class instance.
        /// </summary>
        /// <param name="source">source with the values</param>
        /// <param name="errorLog">List to store thrown exceptions</param>
        /// <param name="type">Controlls the behavior</param>
        /// <param name="customPassed">Custom method to determine if a property should be changed</param>
        public override void FromSource(Microsoft.Office.Core.ParagraphFormat2 source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            // check parameter
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Apart from this whole-object check, the values below have no per-property custom
            // checks.
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                this.SetFromSourceValue("Alignment", source.Alignment);
                this.SetFromSourceValue("BaselineAlignment", source.BaselineAlignment);
                // Each read builds a new BulletFormat2 with this object as parent. It replaces the
                // previous one instead of updating it.
                Bullet = new BulletFormat2(this, "Bullet", source.Bullet, errorLog, type, customPassed);
                this.SetFromSourceValue("FirstLineIndent", source.FirstLineIndent);
                this.SetFromSourceValue("IndentLevel", source.IndentLevel);
                this.SetFromSourceValue("LeftIndent", source.LeftIndent);
                this.SetFromSourceValue("LineRuleAfter", source.LineRuleAfter);
                this.SetFromSourceValue("LineRuleBefore", source.LineRuleBefore);
                this.SetFromSourceValue("SpaceAfter", source.SpaceAfter);
                this.SetFromSourceValue("SpaceBefore", source.SpaceBefore);
                this.SetFromSourceValue("SpaceWithin", source.SpaceWithin);
                this.SetFromSourceValue("TextDirection", source.TextDirection);
            }
        }

        /// <summary>
        /// Method to set the actual values on the target class.
        /// </summary>
        /// <param name="target">The target object for the values</param>
        /// <param name="errorLog">List to store thrown exceptions</param>
        /// <param name="type">Controlls the behavior</param>
        /// <param name="customPassed">Custom method to determine if a property should be changed</param>
        public override void ToTarget(Microsoft.Office.Core.ParagraphFormat2 target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            // check parameter
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                // Alignment, the indents, the line rules and the spacing are written without a
                // HasValue check, so they must have been read first. Only BaselineAlignment,
                // IndentLevel and TextDirection are optional.
                target.Alignment = Value<MsoParagraphAlignment>("Alignment");
                if (HasValue("BaselineAlignment"))
                {
                    target.BaselineAlignment = Value<MsoBaselineAlignment>("BaselineAlignment");
                }

                if (Bullet != null)
                {
                    Bullet.ToTarget(target.Bullet, errorLog, type, customPassed);
                }
                else
                {
                    // With no stored bullet, the target's bullet is hidden rather than left
                    // unchanged.
                    target.Bullet.Visible = MsoTriState.msoFalse;
                }

                target.FirstLineIndent = Value<float>("FirstLineIndent");
                if (HasValue("IndentLevel"))
                {
                    target.IndentLevel = Value<int>("IndentLevel");
                }

                target.LeftIndent = Value<float>("LeftIndent");
                target.LineRuleBefore = Value<MsoTriState>("LineRuleBefore");
                target.LineRuleAfter = Value<MsoTriState>("LineRuleAfter");
                target.SpaceBefore = Value<float>("SpaceBefore");
                target.SpaceAfter = Value<float>("SpaceAfter");
                target.SpaceWithin = Value<float>("SpaceWithin");
                if (HasValue("TextDirection"))
                {
                    target.TextDirection = Value<MsoTextDirection>("TextDirection");
                }
            }
        }

        /// <summary>
        /// Compare this instance with other class
        /// </summary> 
        /// <param name="other">Other class to compare</param>
        /// <returns>True if equal</returns>
        public bool Equals(ParagraphFormat2 other)
        {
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
        public override SameResult HasSamePropertyValues(Microsoft.Office.Core.ParagraphFormat2 other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            // Alignment and BaselineAlignment count as minor and the comparison continues. Every
            // indent, line-rule, spacing and direction mismatch returns MajorNotEqual at once.
            SameResult sameResult = SameResult.Equal;
            SameResult preResult = SameResult.Equal;

            // compare all properties and return if a mandatory one is not equal
            if (!this.IsEqualLog(other, "Alignment", other.Alignment, isEqualMethod, "ParagraphFormat"))
            {
                sameResult = SameResult.MinorNotEqual;
            }

            if (!this.IsEqualLog(other, "BaselineAlignment", other.BaselineAlignment, isEqualMethod, "ParagraphFormat"))
            {
                sameResult = SameResult.MinorNotEqual;
            }

            // From here on, the first mismatch ends the comparison, so later properties and the
            // bullet are not compared.
            if (!this.IsEqualLog(other, "FirstLineIndent", other.FirstLineIndent, isEqualMethod, "ParagraphFormat"))
            {
                return SameResult.MajorNotEqual;
            }

            if (!this.IsEqualLog(other, "IndentLevel", other.IndentLevel, isEqualMethod, "ParagraphFormat"))
            {
                return SameResult.MajorNotEqual;
            }

            if (!this.IsEqualLog(other, "LeftIndent", other.LeftIndent, isEqualMethod, "ParagraphFormat"))
            {
                return SameResult.MajorNotEqual;
            }

            if (!this.IsEqualLog(other, "LineRuleBefore", other.LineRuleBefore, isEqualMethod, "ParagraphFormat"))
            {
                return SameResult.MajorNotEqual;
            }

            if (!this.IsEqualLog(other, "LineRuleAfter", other.LineRuleAfter, isEqualMethod, "ParagraphFormat"))
            {
                return SameResult.MajorNotEqual;
            }

            if (!this.IsEqualLog(other, "SpaceBefore", other.SpaceBefore, isEqualMethod, "ParagraphFormat"))
            {
                return SameResult.MajorNotEqual;
            }

            if (!this.IsEqualLog(other, "SpaceAfter", other.SpaceAfter, isEqualMethod, "ParagraphFormat"))
            {
                return SameResult.MajorNotEqual;
            }

            if (!this.IsEqualLog(other, "SpaceWithin", other.SpaceWithin, isEqualMethod, "ParagraphFormat"))
            {
                return SameResult.MajorNotEqual;
            }

            if (!this.IsEqualLog(other, "TextDirection", other.TextDirection, isEqualMethod, "ParagraphFormat"))
            {
                return SameResult.MajorNotEqual;
            }
                        
            // The bullet is compared last, only after all major values matched. With no stored
            // bullet, it counts as Equal.
            preResult = this.Bullet != null ? this.Bullet.DoHasSamePropertyValues(other.Bullet, errorLog, type, isEqualMethod) : SameResult.Equal;

            // return if mandatory values are not equal
            if (preResult == SameResult.MajorNotEqual)
            {
                return preResult;
            }

            // if at least one value is not equal keep this in mind
            if (preResult == SameResult.MinorNotEqual)
            {
                sameResult = preResult;
            }

            // This is MinorNotEqual when an alignment or the bullet differed in a minor way.
            // Otherwise it is Equal.
            return sameResult;
        }
    }
}
