/*
 * Library entry for a stored slide deck whose slides live in a backing PowerPoint file at
 * BackPptFile(). The class builds that file from the user's current slide selection and can later
 * paste it back into a presentation. Each update path saves a full copy of the active
 * presentation, reopens it, and cuts it down to the chosen slide indices. It then drops empty
 * sections and unused masters, saves, and persists the item through LibraryLoader. Both
 * constructors call Init, which needs the factory to resolve ICommandApplySlideDeck.
 */
using System.Linq;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Infrastructure;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Pridania.Miriro.Common.Model.Library
{
    public class LibraryItemSlideDeck : LibraryItem
    {
        private int _slideCount;

       /// <summary>
       /// Used when loading a stored item; SlideCount is set before Init runs.
       /// </summary>
       public LibraryItemSlideDeck(string name, string image, bool isLegacy, int slideCount)
            : base(name, LibraryItemType.SlideDeck, image, isLegacy)
        {
            SlideCount = slideCount;
            Init();
            ShowBorder = true;
        }

        /// <summary>
        /// Used for new items built from a live image; SlideCount stays at its default of 0 until a
        /// caller sets it, as UpdateFromShapeRangeBundle does.
        /// </summary>
        public LibraryItemSlideDeck(string name, System.Drawing.Image image) : base(name, LibraryItemType.SlideDeck, image)
        {
            Init();
            ShowBorder = true;
        }

        public int SlideCount
        {
            get { return _slideCount; }
            private set
            {
                _slideCount = value;
            }
        }

        /// <summary>
        /// Creates the apply command through the factory with this item as its constructor argument
        /// and uses that one instance for both double-click and the command list.
        /// </summary>
        private void Init()
        {
            var cmd = (CommandBase) PridaniaFactory.CreateByType<Commands.ICommandApplySlideDeck>(new object[] {this});
            CommandDoubleClick = cmd;
            Commands.Add(cmd);
        }

        /// <summary>
        /// Turns each selected slide into its own one-slide item inside a new folder named name
        /// under parent; the new folder takes the parent's item type and read-only flag. For
        /// selected slides 4 and 7, items "name - 1" and "name - 2" are created, backed by copies
        /// reduced to slide 4 and slide 7 respectively.
        /// </summary>
        public static void UpdateFromShapeRangeBundle(string name, LibraryFolder parent)
        {
            var app = PridaniaFactory.GetInstance<Application>();
            var activePresentation = app.ActivePresentation;
            var selectedIndices = app.SelectedSlideIndices();

            var nodeInserted = new LibraryFolder(name, parent.LibraryItemType, parent.IsReadonly);
            parent.AddNode(nodeInserted);

            // First is the slide index in the presentation; Second is the zero-based position
            // within the selection and is used only for numbering the item names.
            foreach (var indexTuple in
                     selectedIndices.Select((i, j) => new {First = i, Second = j}))
            {
                using (var slideImage =
                        activePresentation.Slides.Range(indexTuple.First)
                            .Cast<Slide>()
                            .First()
                            .ToImage())
                {
                    var itemInserted = new LibraryItemSlideDeck(
                        $"{name} - {indexTuple.Second + 1}", slideImage);
                    itemInserted.SlideCount = 1;
                    nodeInserted.AddNode(itemInserted);

                    // The whole active presentation is copied first so the backing file keeps its
                    // masters and layouts; the reduction below then removes everything else.
                    activePresentation.SaveCopyAs(itemInserted.BackPptFile(), PpSaveAsFileType.ppSaveAsDefault);

                    using (var presentationWrapper =
                        PresentationWrapper.Open(itemInserted.BackPptFile()))
                    {
                        presentationWrapper.Presentation.ReducePresentationToSlideIndices(
                            indexTuple.First.ToScalarArray());
                        presentationWrapper.Presentation.DeleteEmptySections();
                        presentationWrapper.Presentation.DeleteUnusedMaster();
                        presentationWrapper.Presentation.Save();
                    }

                    // Runs only after the inner using block has saved and disposed the reduced
                    // backing presentation.
                    new LibraryLoader().Save(itemInserted);
                }
            }
        }

        /// <summary>
        /// Replaces this item's content with the currently selected slides. Unlike the bundle path,
        /// the copy is opened directly through Presentations.Open with ReadOnly, Untitled and
        /// WithWindow all false, and is closed explicitly.
        /// </summary>
        public override void UpdateFromShapeRange(Selection selection)
        {
            var presentation = PridaniaFactory.GetInstance<Application>().ActivePresentation;
            var selectedIndices = PridaniaFactory.GetInstance<Application>().SelectedSlideIndices();
            presentation.SaveCopyAs(BackPptFile(), PpSaveAsFileType.ppSaveAsDefault);

            var backPptPresentation =
                PridaniaFactory.TryGetInstance<Application>().Presentations.Open(BackPptFile(),
                    MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
            backPptPresentation.ReducePresentationToSlideIndices(selectedIndices);
            backPptPresentation.DeleteEmptySections();
            backPptPresentation.DeleteUnusedMaster();
            backPptPresentation.Save();
            backPptPresentation.Close();

            // The stored count comes from the selection's slide range, not from the index list
            // used for the reduction.
            SlideCount = selection.SlideRange.Count;
            new LibraryLoader().Save(this);
        }

        public override LibraryItem Clone()
        {
            // Clone rebuilds from the thumbnail string, so the copy gets its own newly created
            // apply command.
            return new LibraryItemSlideDeck(Name, _thumbnailStr, IsLegacy, SlideCount);
        }

        /// <summary>
        /// Copies every slide of the backing file, indices 1 through Count, and pastes them with
        /// the PasteSourceFormatting ribbon command. The slide argument is only used to reach its
        /// presentation's Application.
        /// </summary>
        public void AddAfterSlide(Slide slide)
        {
            var backPptPresentation = PridaniaFactory.TryGetInstance<Application>().Presentations.Open(BackPptFile(),
                MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
            var presentation = (Presentation) slide.Parent;

            var indices = new System.Collections.Generic.List<int>();
            for (var i = 1; i <= backPptPresentation.Slides.Count; i++)
            {
                indices.Add(i);
            }

            backPptPresentation.Slides.Range(indices.ToArray()).Copy();
            presentation.Application.CommandBars.ExecuteMso("PasteSourceFormatting");
            // The backing presentation is closed only after the paste command has run.
            backPptPresentation.Close();
        }
               
    }
}
