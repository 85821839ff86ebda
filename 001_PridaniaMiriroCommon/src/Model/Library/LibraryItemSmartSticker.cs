/*
 * Library entry for a "smart sticker": a set of shapes stored on the first slide of a backing
 * PowerPoint file and re-inserted onto slides on demand. UpdateFromShapeRange captures the user's
 * selected shapes into that file and tags the top shape with the sticker element, the item ID and
 * a scale of 100. ApplyToSlide pastes the stored shapes back through ReadPptContent, groups them,
 * and scales and positions them relative to the current selection. It then tags the result. Both
 * paths end by calling NewUndoEntry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Pridania.Miriro.Common.Model.Library
{
    public class LibraryItemSmartSticker : LibraryItem
    {
        public LibraryItemSmartSticker(string name, string image, bool isLegacy)
            : base(name, LibraryItemType.PridaniaPptSmartSticker, image, isLegacy)
        {
            Init();
        }

        public LibraryItemSmartSticker(string name, System.Drawing.Image image)
            : base(name, LibraryItemType.PridaniaPptSmartSticker, image)
        {
            Init();
        }

        /// <summary>
        /// Registers the factory-created apply command, built with this item as argument, as both
        /// the double-click action and a menu command.
        /// </summary>
        private void Init()
        {
            var cmd = (CommandBase) PridaniaFactory.CreateByType<Commands.ICommandApplySmartSticker>(new object[] {this});
            CommandDoubleClick = cmd;
            Commands.Add(cmd);
        }

        /// <summary>
        /// Groups the selection when possible so that a single shape carries the tags; otherwise
        /// only the first shape is tagged. Grouping and tagging act on the user's own shapes on the
        /// source slide before they are copied.
        /// </summary>
        public override void UpdateFromShapeRange(Selection selection)
        {
            var shapes = selection.ShapeRange;
            var shapeGroup = shapes.IsGroupable() ? shapes.Group() : null;
            // The presentation is created with WithWindow set to false and receives one blank
            // slide to hold the paste.
            var presentation = PridaniaFactory.TryGetInstance<Application>()
                        .Presentations.Add(MsoTriState.msoFalse);
                presentation.Slides.Add(PpSlideLayout.ppLayoutBlank);                

                if (shapeGroup != null)
                {
                    shapeGroup.Tags.Add(PridaniaPptElementTags.Element,
                        PridaniaPptElementTags.SmartSticker);
                    shapeGroup.Tags.Add(PridaniaPptElementTags.ID, ID);
                    shapeGroup.Tags.Add(PridaniaPptElementTags.SmartStickerScale, "100.0");
                    shapeGroup.Select();
                    shapeGroup.Copy();
                }
                else
                {
                    shapes[1].Tags.Add(PridaniaPptElementTags.Element,
                        PridaniaPptElementTags.SmartSticker);
                    shapes[1].Tags.Add(PridaniaPptElementTags.ID, ID);
                    shapes[1].Tags.Add(PridaniaPptElementTags.SmartStickerScale, "100.0");
                    shapes.Copy();
                }

                presentation.Slides[1].Shapes.Paste();
                // Unused masters are dropped before SaveAs so the backing file holds only what the
                // pasted shapes need.
                presentation.DeleteUnusedMaster();
                
                presentation.SaveAs(BackPptFile(), PpSaveAsFileType.ppSaveAsDefault);
                presentation.Close();
                // The item metadata is saved after the backing file has been written and closed.
                new LibraryLoader().Save(this);
                PridaniaFactory.GetInstance<Application>().NewUndoEntry();

        }

        public override LibraryItem Clone()
        {
            return new LibraryItemSmartSticker(Name, _thumbnailStr, IsLegacy);
        }

        /// <summary>
        ///     Apply the smartsticker to the given slide
        /// </summary>
        /// <param name="slide">The slide the sticker will be pasted to </param>
        /// <param name="left">Use GetProposedPosition to get this</param>
        /// <param name="top">Use GetProposedPosition to get this</param>
        /// <param name="scale">Scale of the Sticker</param>
        /// <param name="tagShape">If you want the spid pasted, pass true here</param>
        /// <returns>The new Shape</returns>
        public Shape ApplyToSlide(Slide slide, float left = -1, float top = -1, float scale = 100,
            bool tagShape = true, bool predecessorIsInSameGroup = false)
        {
            // Placement follows the active window's selection. With shapes or text selected, the
            // sticker is centred on them. With exactly one slide selected, or nothing selected in
            // slide view, the sticker is only selected afterwards. A null slide is rejected before
            // any of this.
            if (slide == null)
            {
                throw new ArgumentNullException("slide");
            }

            Shape shapeOnSlide = null;
            ShapeRange selectedShapes = null;

            var positionBasedOnSelection = false;

            var shapesOriginal = new List<Shape>();

            var centerLeft = 0f;
            var centerTop = 0f;
            var origWidth = 0f;
            var origHeight = 0f;
            var replacedSelectedSticker = false;
            if (slide.Application.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionShapes ||
                slide.Application.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionText)
            {
                selectedShapes = slide.Application.ActiveWindow.Selection.ShapeRange;
                positionBasedOnSelection = true;

                if (selectedShapes.HasTable == MsoTriState.msoTrue)
                {
                    // 9999 and 0 are starting bounds that the first selected cell replaces. Only
                    // the selected cells count, not the whole table shape. For cells spanning 100
                    // to 150 and 150 to 200 horizontally, left becomes 100, right becomes 200, and
                    // the centre is 150.
                    var selectionLeft = 9999f;
                    var right = 0f;
                    var selectionTop = 9999f;
                    var bottom = 0f;
                    for (var i = 1; i <= selectedShapes.Table.Rows.Count; i++)
                    {
                        for (var j = 1; j <= selectedShapes.Table.Columns.Count; j++)
                        {
                            if (selectedShapes.Table.Cell(i, j).Selected)
                            {
                                selectionLeft = Math.Min(selectionLeft, selectedShapes.Table.Cell(i, j).Shape.Left);
                                right = Math.Max(right, selectedShapes.Table.Cell(i, j).Shape.Left +
                                                        selectedShapes.Table.Cell(i, j).Shape.Width);
                                selectionTop = Math.Min(selectionTop, selectedShapes.Table.Cell(i, j).Shape.Top);
                                bottom = Math.Max(bottom, selectedShapes.Table.Cell(i, j).Shape.Top +
                                                          selectedShapes.Table.Cell(i, j).Shape.Height);
                            }
                        }
                    }

                    centerLeft = selectionLeft + (right - selectionLeft)/2;
                    centerTop = selectionTop + (bottom - selectionTop)/2;
                }
                else
                {
                    centerLeft = selectedShapes.Left() + selectedShapes.Width()/2;
                    centerTop = selectedShapes.Top() + selectedShapes.Height()/2;
                }

                // When the first selected shape is already a smart sticker and
                // predecessorIsInSameGroup is set, its size is kept for the replacement. Every
                // sticker-tagged shape on the slide is then deleted. Clearing selectedShapes means
                // the new sticker is not recentred on the old one unless left or top are passed.
                if (selectedShapes[1].IsSmartSticker() && predecessorIsInSameGroup)
                {
                    replacedSelectedSticker = true;
                    origWidth = selectedShapes[1].Width;
                    origHeight = selectedShapes[1].Height;
                    slide.DeleteShapesByTag(PridaniaPptElementTags.Element, PridaniaPptElementTags.SmartSticker);
                    selectedShapes = null;
                }
            }
            else if (slide.Application.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionSlides &&
                     slide.Application.ActiveWindow.Selection.SlideRange.Count == 1)
            {
                positionBasedOnSelection = true;
            }
            else if (slide.Application.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionNone &&
                     slide.Application.ActiveWindow.ActivePane.ViewType == PpViewType.ppViewSlide)
            {
                positionBasedOnSelection = true;
            }

            // If the backing file is missing, nothing is pasted and shapenames stays empty.
            var shapenames = new List<string>();
            if (System.IO.File.Exists(BackPptFile()))
            {
                //Read Ppt into List of Shapes
                shapesOriginal = ReadPptContent(slide);
                //Rename Shapes and Copy it into List of Strings
                for (var i = 0; i < shapesOriginal.Count; i++)
                {
                    var shape = shapesOriginal[i];
                    // Names are rebuilt from up to five leading characters, the current time and
                    // the index, so that the pasted set can be addressed together by name through
                    // Shapes.Range.
                    shape.Name = $"{shape.Name.Substring(0, Math.Min(shape.Name.Length, 5))}_{DateTime.Now}_{i}";
                    shapenames.Add(shape.Name);
                }
            }

            //Check if pasted Shapes are Groupable
            if (slide.Shapes.Range(shapenames.ToArray()).IsGroupable())
            {
                //if so, make them a Group, set the Size
                Execute.Call(() =>
                {
                    shapeOnSlide =
                        slide.Shapes.Range(shapenames.ToArray()).Group();

                    if (replacedSelectedSticker && predecessorIsInSameGroup)
                    {
                        shapeOnSlide.Width = origWidth;
                        shapeOnSlide.Height = origHeight;
                    }
                    else
                    {
                        shapeOnSlide.Width = shapeOnSlide.Width * scale/100f;
                        shapeOnSlide.Height = shapeOnSlide.Height * scale/100f;
                    }
                }, Execute.CatchMode.CatchDoNothing);
            }
            else
            {
                // A non-groupable set of several shapes is left untagged, and only the first
                // pasted shape is returned and resized. replacedSelectedSticker is only ever true
                // together with predecessorIsInSameGroup, so this test behaves like the group
                // branch's.
                if (shapesOriginal.Count > 1)
                {
                    tagShape = false;
                }
                shapeOnSlide =
                    slide.GetShapeById(shapesOriginal[0].Id);

                if (replacedSelectedSticker)
                {
                    shapeOnSlide.Width = origWidth;
                    shapeOnSlide.Height = origHeight;
                }
                else
                {
                    shapeOnSlide.Width = shapeOnSlide.Width * scale/100f;
                    shapeOnSlide.Height = shapeOnSlide.Height * scale/100f;
                }
            }
            if (shapeOnSlide != null)
            {
                if (tagShape)
                {
                    shapeOnSlide.Tags.Add(PridaniaPptElementTags.Element, PridaniaPptElementTags.SmartSticker);
                    shapeOnSlide.Tags.Add(PridaniaPptElementTags.ID, ID);
                    // The scale is stored with two decimals in invariant culture, so 100 becomes
                    // "100.00".
                    shapeOnSlide.Tags.Add(PridaniaPptElementTags.SmartStickerScale,
                        scale.ToString("F02", CultureInfo.InvariantCulture));
                }

                // An explicit position wins when either coordinate differs from -1; both are then
                // assigned, so passing only left also sets Top to -1.
                if (left != -1 || top != -1)
                {
                    shapeOnSlide.Left = left;
                    shapeOnSlide.Top = top;
                }
                else
                {
                    if (selectedShapes != null)
                    {
                        // Centres the sticker on the selection: with a centre at 150 and a width
                        // of 40, Left becomes 130.
                        shapeOnSlide.Left = centerLeft - shapeOnSlide.Width/2;
                        shapeOnSlide.Top = centerTop - shapeOnSlide.Height/2;
                    }
                }

                //Select the Shape so the user can Move it
                //Need to do it here, cuz Methods above can effect the selection
                if (positionBasedOnSelection)
                {
                    Execute.Call(() =>
                    {
                        shapeOnSlide.Select();
                    }, Execute.CatchMode.CatchDoNothing);
                }
            }
            // A new undo entry is started whether or not a shape was produced.
            slide.Application.NewUndoEntry();
         
            return shapeOnSlide;
        }

        /// <summary>
        /// Copies every shape of the backing file's first slide and pastes them onto slide,
        /// returning the pasted shapes. The copy and paste go through CallWithRetry with errors
        /// logged. If every attempt fails, the initial empty list is returned, and the wrapper
        /// still closes the backing file.
        /// </summary>
        private List<Shape> ReadPptContent(Slide slide)
        {
            var shapesOriginal = new List<Shape>();
            using (var adjustPresWrapper = PresentationWrapper.Open(BackPptFile()))
            {
                Execute.CallWithRetry(() =>
                {
                    adjustPresWrapper.Presentation.Slides[1].Shapes.Range().Copy();
                    var shapes = slide.Shapes.Paste();
                    shapesOriginal = shapes.ToShapeList();
                }, 3, 50, Execute.CatchMode.CatchAndLogError);
            } // Here the original Presentation is closed.
            return shapesOriginal;
        }
    }
}
