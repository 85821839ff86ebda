/*
 * Mirrors a PowerPoint shape as a model whose named values can be filled from a live shape,
 * written back onto another shape and compared with one. FromSource copies the scalar properties
 * and the tags, then hands each sub-format (fill, line, effects, text frames, adjustments,
 * placeholder, table, click and hover actions) to its own model's DoFromSource, skipping those the
 * shape's kind is not asked for. ToTarget pushes the stored sub-formats back for a fixed set of
 * shape kinds and recurses into group members for any other kind. HasSamePropertyValues walks the
 * same sub-formats and folds their answers into Equal, MinorNotEqual or MajorNotEqual. Each step
 * runs only when the optional custom check for its property name passes.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Interop.PowerPoint;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Model.Mso;
using Pridania.Miriro.Common.Model.Tags;
using Microsoft.Office.Core;
using core = Microsoft.Office.Core;
using powerpoint = Microsoft.Office.Interop.PowerPoint;
using office = Microsoft.Office.Core;

namespace Pridania.Miriro.Common.Model.Ppt
{
    /// <summary>
    /// The read-only properties expose values stored by FromSource through SetFromSourceValue or
    /// the sub-models; Tags is the only one with a setter.
    /// </summary>
    public class Shape : SyncProperties<powerpoint.Shape>, IExtendedEquatable<Shape, powerpoint.Shape>
    {
        public Shape() : base() { }

        public Shape(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName)
        {
        }

        #region Properties

        public string Title
        {
            get { return Value<string>(); }
        }
        
        /// <summary>
        /// Left, Top, Width and Height are captured on every import but compared only for the
        /// smart-sticker item type, and ToTarget never writes them back to a shape.
        /// </summary>
        public float Left
        {
            get { return Value<float>(); }
        }

        public float Top
        {
            get { return Value<float>(); }
        }

        public float Width
        {
            get { return Value<float>(); }
        }

        public float Height
        {
            get { return Value<float>(); }
        }

        /// <summary>
        /// Rotation is the single scalar that ToTarget writes back, and it is written and compared
        /// only when the item type is PridaniaPptSmartSticker.
        /// </summary>
        public float Rotation
        {
            get { return Value<float>(); }
        }

        /// <summary>
        /// Connector and the two flip states are major properties: any mismatch in
        /// HasSamePropertyValues ends the comparison at once with MajorNotEqual.
        /// </summary>
        public MsoTriState Connector
        {
            get { return Value<MsoTriState>(); }
        }

        public MsoTriState VerticalFlip
        {
            get { return Value<MsoTriState>(); }
        }

        public MsoTriState HorizontalFlip
        {
            get { return Value<MsoTriState>(); }
        }

        public TextFrame2 TextFrame2
        {
            get { return Value<TextFrame2>(); }
        }

        /// <summary>
        /// Returns null instead of reading a value that was never captured, so callers can tell an
        /// absent fill from a stored one; Line, Type, PlaceholderFormat and Table follow the same
        /// pattern.
        /// </summary>
        public FillFormat Fill
        {
            get
            {
                FillFormat f = null;
                if (HasValue(nameof(Fill)))
                {
                    f = Value<FillFormat>();
                }
                return f;
            }
        }

        public LineFormat Line
        {
            get
            {
                LineFormat l = null;
                if (HasValue(nameof(Line)))
                {
                    l = Value<LineFormat>();
                }
                return l;
            }
        }

        /// <summary>
        /// Nullable so that a model with no captured type reads as null rather than as the first
        /// member of the enum.
        /// </summary>
        public MsoShapeType? Type
        {
            get
            {
                MsoShapeType? t = null;
                if (HasValue(nameof(Type)))
                {
                    t = Value<MsoShapeType>();
                }
                return t;
            }
        }

        /// <summary>
        /// Left out of serialization by the attribute; when no value was captured the getter falls
        /// back to msoShapeOval instead of returning null.
        /// </summary>
        [IgnoreSerialization]
        public MsoAutoShapeType AutoShapeType
        {
            get
            {
                if (HasValue(nameof(AutoShapeType)))
                {
                    return Value<MsoAutoShapeType>();
                }
                else
                {
                    return MsoAutoShapeType.msoShapeOval;
                }
            }
        }

        public PlaceholderFormat PlaceholderFormat
        {
            get
            {
                PlaceholderFormat t = null;
                if (HasValue(nameof(PlaceholderFormat)))
                {
                    t = Value<PlaceholderFormat>();
                }
                return t;
            }
        }

        public Table Table
        {
            get
            {
                Table table = null;
                if (HasValue(nameof(Table)))
                {
                    table = Value<Table>();
                }
                return table;
            }
        }

        /// <summary>
        /// FromSource merges source tags into this dictionary with the indexer and never clears it
        /// first, so keys from earlier imports remain.
        /// </summary>
        public Dictionary<string, string> Tags
        {
            get { return Value<Dictionary<string, string>>(); }
            set { SetValue(value); }
        }
        #endregion

        #region FromSource

        /// <summary>
        /// Throws ArgumentNullException for a null source. The custom check called with the empty
        /// name guards only the block of scalar values; every sub-format afterwards has its own
        /// check, so a custom filter can skip any part independently.
        /// </summary>
        public override void FromSource(powerpoint.Shape source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                SetFromSourceValue(nameof(Title), source.Title);
                SetFromSourceValue(nameof(Type), source.Type);
                SetFromSourceValue(nameof(AutoShapeType), source.AutoShapeType);
                SetFromSourceValue(nameof(Left), source.Left);
                SetFromSourceValue(nameof(Top), source.Top);
                SetFromSourceValue(nameof(Width), source.Width);
                SetFromSourceValue(nameof(Height), source.Height);

                SetFromSourceValue(nameof(Rotation), source.Rotation);
                SetFromSourceValue(nameof(Connector), source.Connector);
                SetFromSourceValue(nameof(VerticalFlip), source.VerticalFlip);
                SetFromSourceValue(nameof(HorizontalFlip), source.HorizontalFlip);
            }
            // Tags are copied outside the scalar gate, so they are read even when the check for
            // the empty name fails. Existing keys are overwritten and others stay: stored {A:1,
            // B:2} plus source {B:3} gives {A:1, B:3}.
            TagsWrapper tw = new TagsWrapper(source.Tags);
            foreach (KeyValuePair<string, string> entry in tw)
            {
                Tags[entry.Key] = entry.Value;
            }

            // Fill is read for every shape kind, including tables and groups.
            if (FromSourceCustomPassed(customPassed, nameof(Fill), source))
            { Value<FillFormat>(nameof(Fill)).DoFromSource(source.Fill, errorLog, type, customPassed); }

            // Line and Glow are skipped for shapes that hold a table; Shadow and Reflection below
            // are read for all shapes, while SoftEdge repeats the table test.
            if (source.HasTable != MsoTriState.msoTrue)
            {
                if(FromSourceCustomPassed(customPassed, nameof(Line), source))
                { Value<LineFormat>(nameof(Line)).DoFromSource(source.Line, errorLog, type, customPassed); }
            
                if (FromSourceCustomPassed(customPassed, "Glow", source))
                { Value<Model.Mso.GlowFormat>("Glow").DoFromSource(source.Glow, errorLog, type, customPassed); }
            }

            if (FromSourceCustomPassed(customPassed, "Shadow", source))
            { Value<ShadowFormat>("Shadow").DoFromSource(source.Shadow, errorLog, type, customPassed); }

            if (source.HasTable != MsoTriState.msoTrue)
            {
                if (FromSourceCustomPassed(customPassed, "SoftEdge", source))
                { Value<Model.Mso.SoftEdgeFormat>("SoftEdge").DoFromSource(source.SoftEdge, errorLog, type, customPassed); }
            }

            if (FromSourceCustomPassed(customPassed, "Reflection", source))
            { Value<Model.Mso.ReflectionFormat>("Reflection").DoFromSource(source.Reflection, errorLog, type, customPassed); }

            // Adjustments are read only for shapes that are not tables, groups, charts, OLE
            // objects or SmartArt and that have at least one adjustment. Because && stops at the
            // first false operand, source.Adjustments is touched only after the kind tests pass,
            // and the custom check runs last.
            if (source.HasTable != MsoTriState.msoTrue &&
                source.Type != MsoShapeType.msoGroup &&
                source.Type != MsoShapeType.msoChart &&
                source.Type != MsoShapeType.msoOLEControlObject &&
                source.Type != MsoShapeType.msoEmbeddedOLEObject &&
                source.Type != MsoShapeType.msoLinkedOLEObject &&
                source.Type != MsoShapeType.msoSmartArt &&
                source.Adjustments.Count > 0 &&
                FromSourceCustomPassed(customPassed, nameof(Adjustments), source))
            {
                Value<Adjustments>(nameof(Adjustments)).DoFromSource(source.Adjustments, errorLog, type, customPassed);
            }

            // PlaceholderFormat is read only from placeholder shapes.
            if (source.Type == MsoShapeType.msoPlaceholder &&
                FromSourceCustomPassed(customPassed, nameof(PlaceholderFormat), source))
            {
                Value<PlaceholderFormat>(nameof(PlaceholderFormat)).DoFromSource(source.PlaceholderFormat, errorLog, type, customPassed);
            }

            // Table content needs both the table shape type and HasTable set to msoTrue.
            if (source.Type == MsoShapeType.msoTable &&
                    source.HasTable == MsoTriState.msoTrue &&
                    FromSourceCustomPassed(customPassed, nameof(Table), source)
                )
            {
                Value<Table>(nameof(Table)).DoFromSource(source.Table, errorLog, type, customPassed);
            }

            // GraphRangeSizeButton der typ ist msoOLEControlObject hat immer TextFrameVisible und TextFrame2TextRange (Inhlat aber immer leer)
            if (source.HasTextFrame == MsoTriState.msoTrue)
            {
                // Both text frame models are filled only when the shape reports a text frame, each
                // behind its own custom check, and they are stored under separate names.
                if (FromSourceCustomPassed(customPassed, nameof(TextFrame), source))
                { Value<TextFrame>(nameof(TextFrame)).DoFromSource(source.TextFrame, errorLog, type, customPassed); }

                if (FromSourceCustomPassed(customPassed, nameof(TextFrame2), source))
                { Value<TextFrame2>(nameof(TextFrame2)).DoFromSource(source.TextFrame2, errorLog, type, customPassed); }
            }

            // Groups are excluded from action settings. Click and hover settings are read only
            // when their Action differs from ppActionNone, so a shape without actions stores no
            // Mouseclick or Mouseover value in this import.
            if (source.Type != MsoShapeType.msoGroup)
            {
                if (source.ActionSettings[powerpoint.PpMouseActivation.ppMouseClick].Action != powerpoint.PpActionType.ppActionNone &&
                    FromSourceCustomPassed(customPassed, "Mouseclick", source))
                {
                    Value<ActionSetting>("Mouseclick").DoFromSource(source.ActionSettings[powerpoint.PpMouseActivation.ppMouseClick], errorLog, type, customPassed);
                }

                if (source.ActionSettings[powerpoint.PpMouseActivation.ppMouseOver].Action != powerpoint.PpActionType.ppActionNone &&
                    FromSourceCustomPassed(customPassed, "Mouseover", source))
                {
                    Value<ActionSetting>("Mouseover").DoFromSource(source.ActionSettings[powerpoint.PpMouseActivation.ppMouseOver], errorLog, type, customPassed);
                }
            }
        }
        #endregion

        #region ToTarget

        /// <summary>
        /// Applies the stored properties to the target shape.
        /// The tags are not changed here.
        /// </summary>
        public override void ToTarget(powerpoint.Shape target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Only autoshapes, text boxes, placeholders, lines and tables receive values directly.
            // Each part is written only when it was captured (HasValue) and its custom check
            // passes, so parts absent from the model leave the target as it is.
            if (target.Type == MsoShapeType.msoAutoShape ||
                target.Type == MsoShapeType.msoTextBox ||
                target.Type == MsoShapeType.msoPlaceholder ||
                target.Type == MsoShapeType.msoLine ||
                target.Type == MsoShapeType.msoTable)
            {
                // ALLE: Gruppe und Table = msoGroupItems
                if (HasValue(nameof(Fill)) && ToTargetCustomPassed(customPassed, nameof(Fill), target))
                { Value<FillFormat>(nameof(Fill)).DoToTarget(target.Fill, errorLog, type, customPassed); }

                if (HasValue(nameof(Line)) && ToTargetCustomPassed(customPassed, nameof(Line), target))
                { Value<LineFormat>(nameof(Line)).DoToTarget(target.Line, errorLog, type, customPassed); }

                // ALLE NICHT: Gruppe und Table = msoGroupItems
                if (HasValue("Glow") && ToTargetCustomPassed(customPassed, "Glow", target))
                { Value<Model.Mso.GlowFormat>("Glow").DoToTarget(target.Glow, errorLog, type, customPassed); }

                if (HasValue("SoftEdge") && ToTargetCustomPassed(customPassed, "SoftEdge", target))
                { Value<Model.Mso.SoftEdgeFormat>("SoftEdge").DoToTarget(target.SoftEdge, errorLog, type, customPassed); }

                if (HasValue("Reflection") && ToTargetCustomPassed(customPassed, "Reflection", target))
                { Value<Model.Mso.ReflectionFormat>("Reflection").DoToTarget(target.Reflection, errorLog, type, customPassed); }

                // ALLE: Gruppe und Table = msoGroupItems
                if (HasValue("Shadow") && ToTargetCustomPassed(customPassed, "Shadow", target))
                { Value<ShadowFormat>("Shadow").DoToTarget(target.Shadow, errorLog, type, customPassed); }

                // Text frames, adjustments and actions are written whenever a stored value exists;
                // the target's HasTextFrame and HasTable are not consulted on this side.
                if (HasValue(nameof(TextFrame)) && ToTargetCustomPassed(customPassed, nameof(TextFrame), target))
                { Value<TextFrame>(nameof(TextFrame)).DoToTarget(target.TextFrame, errorLog, type, customPassed); }

                if (HasValue(nameof(TextFrame2)) && ToTargetCustomPassed(customPassed, nameof(TextFrame2), target))
                { Value<TextFrame2>(nameof(TextFrame2)).DoToTarget(target.TextFrame2, errorLog, type, customPassed); }

                if (HasValue(nameof(Adjustments)) && ToTargetCustomPassed(customPassed, nameof(Adjustments), target))
                { Value<Adjustments>(nameof(Adjustments)).DoToTarget(target.Adjustments, errorLog, type, customPassed); }

                if (HasValue("Mouseclick") && ToTargetCustomPassed(customPassed, "Mouseclick", target))
                { Value<ActionSetting>("Mouseclick").DoToTarget(target.ActionSettings[powerpoint.PpMouseActivation.ppMouseClick], errorLog, type, customPassed); }


                if (HasValue("Mouseover") && ToTargetCustomPassed(customPassed, "Mouseover", target))
                { Value<ActionSetting>("Mouseover").DoToTarget(target.ActionSettings[powerpoint.PpMouseActivation.ppMouseOver], errorLog, type, customPassed); }

                // Keine Targeted Properties
                if (target.Type == MsoShapeType.msoPlaceholder &&
                    HasValue(nameof(PlaceholderFormat)) && ToTargetCustomPassed(customPassed, nameof(PlaceholderFormat), target))
                { Value<PlaceholderFormat>(nameof(PlaceholderFormat)).DoToTarget(target.PlaceholderFormat, errorLog, type, customPassed); }
                // Table content is written only to a target that is itself a table, just as the
                // placeholder format above needs a placeholder target.
                if (target.Type == MsoShapeType.msoTable &&
                    HasValue(nameof(Table)) && ToTargetCustomPassed(customPassed, nameof(Table), target))
                { Value<Table>(nameof(Table)).DoToTarget(target.Table, errorLog, type, customPassed); }

                //  PridaniaPptSmartSticker!
                if (type == LibraryItemType.PridaniaPptSmartSticker.ToString())
                {
                    // Only Rotation is written back, and only for the smart-sticker item type;
                    // position, size and flips are never set on the target.
                    if (ToTargetCustomPassed(customPassed, nameof(Rotation), target))
                    {
                        target.Rotation = Value<float>(nameof(Rotation));
                    }
                }
            }
            else if (ToTargetCustomPassed(customPassed, "GroupItems" , target))
            {
                // For any other kind, such as a group, the same stored model is applied to every
                // member through DoToTarget, so all members get identical formatting; members of a
                // supported kind take the branch above, other members recurse again.
                foreach (powerpoint.Shape item in target.GroupItems)
                {
                    DoToTarget(item, errorLog, type, customPassed);
                }
            }
        }
        #endregion

        #region IExtendedEquatable members

        /// <summary>
        /// Compares two models through IsEqualModelProperties, without touching a live shape.
        /// </summary>
        public bool Equals(Shape other)
        {
            return IsEqualModelProperties(other);
        }

        /// <summary>
        /// Starts from Equal; a part reporting MajorNotEqual returns at once, a MinorNotEqual
        /// lowers the running result and comparison goes on, and a later Equal never raises it
        /// back. Example: Fill Minor, Line Equal, Glow Major returns MajorNotEqual at Glow; Fill
        /// Minor with all else Equal returns MinorNotEqual.
        /// </summary>
        public override SameResult HasSamePropertyValues(powerpoint.Shape other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            SameResult sr = SameResult.Equal;
            SameResult sr2 = SameResult.Equal;

            // Major Properties
            if (IsEqualLog(other, nameof(Type), other.Type, isEqualMethod, "Equals") == false)
            { return SameResult.MajorNotEqual; }
            if (IsEqualLog(other, nameof(Connector), other.Connector, isEqualMethod, "Equals") == false)
            { return SameResult.MajorNotEqual; }
            if (IsEqualLog(other, nameof(VerticalFlip), other.VerticalFlip, isEqualMethod, "Equals") == false)
            { return SameResult.MajorNotEqual; }
            if (IsEqualLog(other, nameof(HorizontalFlip), other.HorizontalFlip, isEqualMethod, "Equals") == false)
            { return SameResult.MajorNotEqual; }

            // Fill, Line, Glow, Shadow, SoftEdge and Reflection are required: if the model lacks
            // any of them the result is MajorNotEqual without looking at the target's value.
            if (HasValueLog(nameof(Fill), "Equals"))
            {
                sr2 = Value<FillFormat>(nameof(Fill)).DoHasSamePropertyValues(other.Fill, errorLog, type, isEqualMethod);
                if (sr2 == SameResult.MajorNotEqual)
                { return sr2; }
                else if (sr2 == SameResult.MinorNotEqual)
                { sr = sr2; }
            }
            else
            { return SameResult.MajorNotEqual; }

            if (HasValueLog(nameof(Line), "Equals"))
            {
                sr2 = Value<LineFormat>(nameof(Line)).DoHasSamePropertyValues(other.Line, errorLog, type, isEqualMethod);
                if (sr2 == SameResult.MajorNotEqual)
                { return sr2; }
                else if (sr2 == SameResult.MinorNotEqual)
                { sr = sr2; }
            }
            else
            { return SameResult.MajorNotEqual; }

            if (HasValueLog("Glow", "Equals"))
            {
                sr2 = Value<Model.Mso.GlowFormat>("Glow").DoHasSamePropertyValues(other.Glow, errorLog, type, isEqualMethod);
                if (sr2 == SameResult.MajorNotEqual)
                { return sr2; }
                else if (sr2 == SameResult.MinorNotEqual)
                { sr = sr2; }
            }
            else
            { return SameResult.MajorNotEqual; }

            if (HasValueLog("Shadow", "Equals"))
            {
                sr2 = Value<ShadowFormat>("Shadow").DoHasSamePropertyValues(other.Shadow, errorLog, type, isEqualMethod);
                if (sr2 == SameResult.MajorNotEqual)
                { return sr2; }
                else if (sr2 == SameResult.MinorNotEqual)
                { sr = sr2; }
            }
            else
            { return SameResult.MajorNotEqual; }

            if (HasValueLog("SoftEdge", "Equals"))
            {
                sr2 = Value<Model.Mso.SoftEdgeFormat>("SoftEdge").DoHasSamePropertyValues(other.SoftEdge, errorLog, type, isEqualMethod);
                if (sr2 == SameResult.MajorNotEqual)
                { return sr2; }
                else if (sr2 == SameResult.MinorNotEqual)
                { sr = sr2; }
            }
            else
            { return SameResult.MajorNotEqual; }

            if (HasValueLog("Reflection", "Equals"))
            {
                sr2 = Value<Model.Mso.ReflectionFormat>("Reflection").DoHasSamePropertyValues(other.Reflection, errorLog, type, isEqualMethod);
                if (sr2 == SameResult.MajorNotEqual)
                { return sr2; }
                else if (sr2 == SameResult.MinorNotEqual)
                { sr = sr2; }
            }
            else
            { return SameResult.MajorNotEqual; }

            // Adjustments are optional here: a model without them skips this step instead of
            // failing, in line with FromSource storing them only for some shape kinds.
            if (HasValueLog(nameof(Adjustments), "Equals"))
            {
                sr2 = Value<Adjustments>(nameof(Adjustments)).DoHasSamePropertyValues(other.Adjustments, errorLog, type, isEqualMethod);
                if (sr2 == SameResult.MajorNotEqual)
                { return sr2; }
                else if (sr2 == SameResult.MinorNotEqual)
                { sr = sr2; }
            }

            // The text frames are compared only when both HasNotEqualValue checks against the
            // stored Type pass, for msoGroup and for msoLine; inside that branch both text frame
            // models are required.
            if (HasNotEqualValue(MsoShapeType.msoGroup, nameof(Type), "Equals") &&
                HasNotEqualValue(MsoShapeType.msoLine, nameof(Type), "Equals"))
            {                
                if (HasValueLog(nameof(TextFrame), "Equals"))
                {
                    sr2 = Value<TextFrame>(nameof(TextFrame)).DoHasSamePropertyValues(other.TextFrame, errorLog, type, isEqualMethod);
                    if (sr2 == SameResult.MajorNotEqual)
                    { return sr2; }
                    else if (sr2 == SameResult.MinorNotEqual)
                    { sr = sr2; }
                }
                else
                { return SameResult.MajorNotEqual; }

                if (HasValueLog(nameof(TextFrame2), "Equals"))
                {
                    sr2 = Value<TextFrame2>(nameof(TextFrame2)).DoHasSamePropertyValues(other.TextFrame2, errorLog, type, isEqualMethod);
                    if (sr2 == SameResult.MajorNotEqual)
                    { return sr2; }
                    else if (sr2 == SameResult.MinorNotEqual)
                    { sr = sr2; }
                }
                else
                { return SameResult.MajorNotEqual; }
            }

            // For a stored placeholder type the PlaceholderFormat is compared directly, without a
            // HasValueLog check first.
            if (HasEqualValue<MsoShapeType>(MsoShapeType.msoPlaceholder, nameof(Type), "Equals"))
            {
                sr2 = Value<PlaceholderFormat>(nameof(PlaceholderFormat)).DoHasSamePropertyValues(other.PlaceholderFormat, errorLog, type, isEqualMethod);
                if (sr2 == SameResult.MajorNotEqual)
                { return sr2; }
                else if (sr2 == SameResult.MinorNotEqual)
                { sr = sr2; }
            }

            // PridaniaPptSmartSticker !
            if (type == LibraryItemType.PridaniaPptSmartSticker.ToString())
            {
                // For smart stickers the geometry counts as major: any difference in rotation,
                // position or size returns MajorNotEqual.
                if (IsEqualLog(other, nameof(Rotation), other.Rotation, isEqualMethod, "Equals") == false)
                { return SameResult.MajorNotEqual; }
                if (IsEqualLog(other, nameof(Left), other.Left, isEqualMethod, "Equals") == false)
                { return SameResult.MajorNotEqual; }
                if (IsEqualLog(other, nameof(Top), other.Top, isEqualMethod, "Equals") == false)
                { return SameResult.MajorNotEqual; }
                if (IsEqualLog(other, nameof(Width), other.Width, isEqualMethod, "Equals") == false)
                { return SameResult.MajorNotEqual; }
                if (IsEqualLog(other, nameof(Height), other.Height, isEqualMethod, "Equals") == false)
                { return SameResult.MajorNotEqual; }
            }

            // Reached only when no part was major, so the result is either Equal or MinorNotEqual.
            return sr;
        }
        #endregion
    }
}
