/*
 * Renders a RAG status as a small square shape whose fill, font and outline colors come from
 * per-status settings in RagColumnConfiguration. ParseRagStatus maps a cell's bound display value
 * to one of five statuses. BuildSummaryText paints a shape with that status's colors and returns
 * its marker character. ContentShape1FromSource works the other way, copying an edited shape's
 * colors into the settings for the cell's current status. HasValidContent1ShapePropertyValues
 * compares a shape's colors with those settings. CreatePickupShapes and DestroyPickupShapes set
 * and clear a temporary rectangle that HasPickup and PickupContentShape1 depend on.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal {
    [System.ComponentModel.DisplayName("RAG")]
    [GroupingAllowed(false)]
    [ColumnImage("Components.TableDesigner.Model.ColumnsInternal.Images.ragstatus.png")]
    public partial class RagColumn : Column {
        public RagColumn(Table parent, float left, float top, int slideId, int dataSourceIndex, string caption, PridaniaPptTableLayoutColumn layout) : base(parent, left, top, slideId, dataSourceIndex, caption, layout) {
            // A null Configuration makes the lifted comparison null == false, which is false. So
            // only an existing configuration that has not been deserialized is replaced with a
            // fresh one, and the 20 x 20 default size applies only then.
            if (Configuration?.HasDeserialized == false) {
                Configuration = new RagColumnConfiguration(this);
                ContentHeight = 20;
                ContentWidth = 20;
            }
        }
        public RagColumn(Table parent, int slideId, int dataSourceIndex, string caption, Shape boundingShape, PridaniaPptTableLayoutColumn layout) : base(parent, slideId, dataSourceIndex, caption, boundingShape, layout) {
            // Same rule as the other constructor: a null or already deserialized configuration is
            // left as it is.
            if (Configuration?.HasDeserialized == false) {
                Configuration = new RagColumnConfiguration(this);
                ContentHeight = 20;
                ContentWidth = 20;
            }
        }
        // fixed square
        public override void ResizeContent(Shape shape) {
            if (ContentWidth != shape.Width) {
                ContentWidth = shape.Width;
                ContentHeight = shape.Width;
            }
            else if (ContentHeight != shape.Height) {
                ContentWidth = shape.Height;
                ContentHeight = shape.Height;
            }
            return;
        }

        /// <summary>
        /// The getter always reports true whatever the setter passed to the base.
        /// </summary>
        public override bool ShowCharacterAllowed { get => true; protected set => base.ShowCharacterAllowed = value; }
        public override float DefaultWidth => FloatExtensions.CentimeterToPoints(1.5f);

        protected override void CreateConfiguration(XElement element) {
            // Any existing configuration is discarded before the element is read into a new
            // RagColumnConfiguration.
            Configuration = new RagColumnConfiguration(this);
            Configuration.Deserialize(element);
        }

        public override bool HasPickup {
            // This is true only between CreatePickupShapes and DestroyPickupShapes, which sets the
            // shape back to null.
            get { return PickupContent1Shape != null; }
        }

        protected Shape PickupContent1Shape { get; private set; }

        protected internal override void CreatePickupShapes() {
            var slide = Table.Presentation.FindSlide(Table.SlideId);
            // The rectangle spans the adorner's width, is 20 points tall, and sits directly above
            // the adorner. It is then handed to ContentShape1ToTarget.
            PickupContent1Shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle,
                Adorner.Left,
                Adorner.Top - 20,
                Adorner.Width,
                20);
            ContentShape1ToTarget(PickupContent1Shape);
        }

        protected internal override void DestroyPickupShapes() {
            PickupContent1Shape.SafeDelete();
            // Clearing the reference is what turns HasPickup back to false.
            PickupContent1Shape = null;
        }

        public override void PickupContentShape1() {
            // CreatePickupShapes must run first; otherwise PickupContent1Shape is null here.
            PickupContent1Shape.PickUp();
        }

        /// <summary>
        /// The cast throws if Configuration holds any other configuration type.
        /// </summary>
        public RagColumnConfiguration ColumnConfiguration { get => (RagColumnConfiguration)Configuration; }

        public override SameResult HasValidContent1ShapePropertyValues(CellAdorner adorner) {

            using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger()) {

                if (adorner.ContentShapeGroup == null) {
                    throw new ArgumentException();
                }

                // The cast throws unless the adorner is a RagColumnCellAdorner.
                var ragCell = (RagColumnCellAdorner)adorner;

                // The comparer checks m1 against the configured color for the cell's status; m2 is
                // not used. It recognises three color paths, and any other property returns
                // default(SamePropertyValues).
                IsEqualCustomMethod m = (ModelProperties mp, string mpName, object m1, object m2) => {
                    SamePropertyValues result = default(SamePropertyValues);

                    // The status is parsed again on every comparer call. A missing bound value or
                    // display value gives null, which parses as Unknown.
                    var ragState = ParseRagStatus(ragCell.Parent.DataBoundValue()?.DisplayValue);
                    // rag backcolor
                    if (mp is Common.Model.Ppt.ColorFormat && mp.InstancePropertyName == "ForeColor" && mp.Parent is Common.Model.Ppt.FillFormat && mpName == "RGB") {
                        switch (ragState) {
                            case RagStatus.Red:
                                result = m1.SafeToInt32() == ColumnConfiguration.RedBackColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            case RagStatus.Amber:
                                result = m1.SafeToInt32() == ColumnConfiguration.AmberBackColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            case RagStatus.Green:
                                result = m1.SafeToInt32() == ColumnConfiguration.GreenBackColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            case RagStatus.Complete:
                                result = m1.SafeToInt32() == ColumnConfiguration.CompleteBackColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            case RagStatus.Unknown:
                                result = m1.SafeToInt32() == ColumnConfiguration.UnknownBackColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            default:
                                // ParseRagStatus returns only the five statuses handled above, so
                                // this branch is not reached through it.
                                throw new IndexOutOfRangeException();

                        }
                    }
                    // rag font color (office)
                    else if (mp is Common.Model.Mso.ColorFormat && mp.InstancePropertyName == "ForeColor" && mp.Parent is Common.Model.Mso.FillFormat && mpName == "RGB") {
                        switch (ragState) {
                            case RagStatus.Red:
                                result = m1.SafeToInt32() == ColumnConfiguration.RedFontColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            case RagStatus.Amber:
                                result = m1.SafeToInt32() == ColumnConfiguration.AmberFontColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            case RagStatus.Green:
                                result = m1.SafeToInt32() == ColumnConfiguration.GreenFontColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            case RagStatus.Complete:
                                result = m1.SafeToInt32() == ColumnConfiguration.CompleteFontColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            case RagStatus.Unknown:
                                result = m1.SafeToInt32() == ColumnConfiguration.UnknownFontColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            default:
                                throw new IndexOutOfRangeException();

                        }
                    }
                    // rag outline
                    else if (mp is Common.Model.Ppt.ColorFormat && mp.InstancePropertyName == "ForeColor" && mp.Parent is Common.Model.Ppt.LineFormat && mpName == "RGB") {
                        switch (ragState) {
                            case RagStatus.Red:
                                result = m1.SafeToInt32() == ColumnConfiguration.RedOutlineColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            case RagStatus.Amber:
                                result = m1.SafeToInt32() == ColumnConfiguration.AmberOutlineColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            case RagStatus.Green:
                                result = m1.SafeToInt32() == ColumnConfiguration.GreenOutlineColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            case RagStatus.Complete:
                                result = m1.SafeToInt32() == ColumnConfiguration.CompleteOutlineColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            case RagStatus.Unknown:
                                result = m1.SafeToInt32() == ColumnConfiguration.UnknownOutlineColor ? SamePropertyValues.Equal : SamePropertyValues.NotEqual;
                                break;
                            default:
                                throw new IndexOutOfRangeException();

                        }
                    }

                    return result;
                };

                // The comparer is passed with the content shape group and the "Content" key to the
                // layout's first content style, which produces the result.
                return Layout.ContentStyle1.DoHasSamePropertyValues(ragCell.ContentShapeGroup, "Content", m);
            }
        }

        public override void ContentShape1FromSource(CellAdorner adorner) {
            using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger()) {
                // Only the slot for the cell's current status is overwritten. Editing a cell whose
                // value is "r" updates the three Red colors and leaves Amber, Green, Complete and
                // Unknown unchanged.
                switch (ParseRagStatus(((RagColumnCellAdorner)adorner).Parent.DataBoundValue()?.DisplayValue)) {
                    case RagStatus.Red:
                        ColumnConfiguration.RedBackColor = adorner.ContentShapeGroup.Fill.ForeColor.RGB;
                        ColumnConfiguration.RedFontColor = adorner.ContentShapeGroup.TextFrame2.TextRange.Font.Fill.ForeColor.RGB;
                        ColumnConfiguration.RedOutlineColor = adorner.ContentShapeGroup.Line.ForeColor.RGB;
                        break;
                    case RagStatus.Amber:
                        ColumnConfiguration.AmberBackColor = adorner.ContentShapeGroup.Fill.ForeColor.RGB;
                        ColumnConfiguration.AmberFontColor = adorner.ContentShapeGroup.TextFrame2.TextRange.Font.Fill.ForeColor.RGB;
                        ColumnConfiguration.AmberOutlineColor = adorner.ContentShapeGroup.Line.ForeColor.RGB;
                        break;
                    case RagStatus.Green:
                        ColumnConfiguration.GreenBackColor = adorner.ContentShapeGroup.Fill.ForeColor.RGB;
                        ColumnConfiguration.GreenFontColor = adorner.ContentShapeGroup.TextFrame2.TextRange.Font.Fill.ForeColor.RGB;
                        ColumnConfiguration.GreenOutlineColor = adorner.ContentShapeGroup.Line.ForeColor.RGB;
                        break;
                    case RagStatus.Complete:
                        ColumnConfiguration.CompleteBackColor = adorner.ContentShapeGroup.Fill.ForeColor.RGB;
                        ColumnConfiguration.CompleteFontColor = adorner.ContentShapeGroup.TextFrame2.TextRange.Font.Fill.ForeColor.RGB;
                        ColumnConfiguration.CompleteOutlineColor = adorner.ContentShapeGroup.Line.ForeColor.RGB;
                        break;
                    case RagStatus.Unknown:
                        ColumnConfiguration.UnknownBackColor = adorner.ContentShapeGroup.Fill.ForeColor.RGB;
                        ColumnConfiguration.UnknownFontColor = adorner.ContentShapeGroup.TextFrame2.TextRange.Font.Fill.ForeColor.RGB;
                        ColumnConfiguration.UnknownOutlineColor = adorner.ContentShapeGroup.Line.ForeColor.RGB;
                        break;
                    default:
                        throw new IndexOutOfRangeException();
                }

                // The base step runs only after the colors have been stored.
                base.ContentShape1FromSource(adorner);
            }
        }

        public override bool IsContentColumn { get => true; }

        private bool showCharacter = true;
        public bool ShowCharacter {
            get => showCharacter; set {
                // The setter only stores the flag; it raises no change notification.
                if (value != showCharacter) {
                    showCharacter = value;
                }
            }
        }
        public override bool SummaryAvailable => false;

        #region helpers

        /// <summary>
        /// This fills pptContent1 with the status colors as a side effect and returns the marker
        /// text: "!" for Red, "A" for Amber, "G" for Green, "C" for Complete and "?" for Unknown.
        /// dataBoundValue is dereferenced directly, so it must not be null.
        /// </summary>
        internal override string BuildSummaryText(Shape pptContent1, DataItem dataBoundValue) {
            string characterValue = null;
            switch (ParseRagStatus(dataBoundValue.DisplayValue)) {
                case RagStatus.Red:
                    pptContent1.Fill.ForeColor.RGB = ColumnConfiguration.RedBackColor;
                    pptContent1.TextFrame2.TextRange.Font.Fill.ForeColor.RGB = ColumnConfiguration.RedFontColor;
                    pptContent1.Line.ForeColor.RGB = ColumnConfiguration.RedOutlineColor;
                    characterValue = "!";
                    break;
                case RagStatus.Amber:
                    pptContent1.Fill.ForeColor.RGB = ColumnConfiguration.AmberBackColor;
                    pptContent1.TextFrame2.TextRange.Font.Fill.ForeColor.RGB = ColumnConfiguration.AmberFontColor;
                    pptContent1.Line.ForeColor.RGB = ColumnConfiguration.AmberOutlineColor;
                    characterValue = "A";
                    break;
                case RagStatus.Green:
                    pptContent1.Fill.ForeColor.RGB = ColumnConfiguration.GreenBackColor;
                    pptContent1.TextFrame2.TextRange.Font.Fill.ForeColor.RGB = ColumnConfiguration.GreenFontColor;
                    pptContent1.Line.ForeColor.RGB = ColumnConfiguration.GreenOutlineColor;
                    characterValue = "G";
                    break;
                case RagStatus.Complete:
                    pptContent1.Fill.ForeColor.RGB = ColumnConfiguration.CompleteBackColor;
                    pptContent1.TextFrame2.TextRange.Font.Fill.ForeColor.RGB = ColumnConfiguration.CompleteFontColor;
                    pptContent1.Line.ForeColor.RGB = ColumnConfiguration.CompleteOutlineColor;
                    characterValue = "C";
                    break;
                case RagStatus.Unknown:
                    pptContent1.Fill.ForeColor.RGB = ColumnConfiguration.UnknownBackColor;
                    pptContent1.TextFrame2.TextRange.Font.Fill.ForeColor.RGB = ColumnConfiguration.UnknownFontColor;
                    pptContent1.Line.ForeColor.RGB = ColumnConfiguration.UnknownOutlineColor;
                    characterValue = "?";
                    break;
                default:
                    throw new IndexOutOfRangeException();
            }
            return characterValue;
        }

        internal static RagStatus ParseRagStatus(string rag) {
            RagStatus result = RagStatus.Unknown;
            // Null, empty or blank input becomes "unknown". Other input is lower-cased and
            // trimmed, so "  Amber " becomes "amber" and maps to Amber, and "Y" becomes "y" and
            // maps to Amber too.
            var s = !String.IsNullOrEmpty(rag) && !String.IsNullOrWhiteSpace(rag)  ? rag.ToLower().Trim() : "unknown";

            switch (s) {
                case "red":
                case "r":
                    result = RagStatus.Red;
                    break;
                case "amber":
                case "a":
                case "yellow":
                case "y":
                    result = RagStatus.Amber;
                    break;
                case "green":
                case "g":
                    result = RagStatus.Green;
                    break;
                case "complete":
                case "c":
                // Both "c" and "k" are accepted as short forms of Complete.
                case "k":
                    result = RagStatus.Complete;
                    break;
                case "unknown":
                case "u":
                case "unkown":
                // The explicit unknown labels share the default branch, so any unrecognised text,
                // such as "blue", also gives Unknown.
                default:
                    result = RagStatus.Unknown;
                    break;
            }

            return result;
        }
        #endregion
    }
}
