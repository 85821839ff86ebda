/*
 * Exercises the slide library, quick styles, smart stickers, legacy migration and the library
 * settings against the local library of the test profile. Items are added to a provider, written
 * from the current PowerPoint selection with UpdateFromShapeRange, and read back from disk with
 * LibraryLoader.Reload. Commands are executed directly through ICommand where the real forms would
 * invoke them. Where work runs on another thread, the assertions poll for up to 5 seconds.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NUnit.Framework;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Infrastructure.Models;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Model.Settings;
using Pridania.Miriro.Common.Model.Settings.Commands;
using Pridania.Miriro.Ppt.Model;
using static Pridania.Miriro.Ppt.Test.PowerPointAddIn;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Pridania.Miriro.Ppt.Test
{
    /// <summary>
    /// The library jobs open WPF forms (PridaniaLibrarySaveFormNew, PridaniaLibraryFormNew) that Mono can't show:
    /// these tests run what the forms' commands run, on the local library of the test profile.
    /// </summary>
    public class SlideLibraryTest
    {
        /// <summary>
        /// The host is fetched from the factory on each access rather than cached in the class.
        /// </summary>
        private static LibraryHost Host => PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LibraryHost;

        private static LibraryProvider Decks => Host.LocalInstance.SlideLibraryItems;

        [Test]
        public void ASavedSlideDeckIsFoundAgainByALibraryReload()
        {
            SelectTwoNewSlides();
            var deck = new LibraryItemSlideDeck("Two slides", new Bitmap(8, 8));
            Decks.AddNode(deck);

            // Writes the selected slides into the deck's files. Reload then reads the library
            // folder again, and the deck is looked up by name afterwards.
            deck.UpdateFromShapeRange(PowerPoint.ActiveWindow.Selection);
            new LibraryLoader().Reload(Decks);

            LibraryItemSlideDeck found = Decks.ChildrenOfType<LibraryItemSlideDeck>().Single(d => d.Name == "Two slides");
            Assert.That(found.SlideCount, Is.EqualTo(2));
            // The library item is stored as name plus .mlib directly in the slide library folder.
            Assert.That(File.Exists(Path.Combine(PridaniaFolderConstants.SlideLibraryPath, "Two slides.mlib")), Is.True);
            // Opened read-only, not as untitled and without a window, only to count its slides.
            Presentation saved = PowerPoint.Presentations.Open(found.BackPptFile(), MsoTriState.msoTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
            Assert.That(saved.Slides.Count, Is.EqualTo(2));
            saved.Close();
        }

        [Test]
        public void ADeckSavedUnderANameTakenInItsFolderReplacesTheOther()
        {
            SelectTwoNewSlides();
            var first = new LibraryItemSlideDeck("Taken", new Bitmap(8, 8));
            Decks.AddNode(first);
            first.UpdateFromShapeRange(PowerPoint.ActiveWindow.Selection);
            NewSlide();
            var second = new LibraryItemSlideDeck("Taken", new Bitmap(8, 8));
            Decks.AddNode(second);

            // The second deck is written from the one new slide selected by NewSlide. After the
            // reload, a single Taken deck with 1 slide shows that it replaced the first.
            second.UpdateFromShapeRange(PowerPoint.ActiveWindow.Selection);
            new LibraryLoader().Reload(Decks);

            Assert.That(Decks.ChildrenOfType<LibraryItemSlideDeck>().Where(d => d.Name == "Taken").Select(d => d.SlideCount), Is.EqualTo(new[] { 1 }));
        }

        [Test]
        public void RenamingADeckMovesItsFilesUnlessTheNewNameIsTaken()
        {
            SelectTwoNewSlides();
            var deck = new LibraryItemSlideDeck("Before rename", new Bitmap(8, 8));
            var other = new LibraryItemSlideDeck("Taken name", new Bitmap(8, 8));
            Decks.AddNode(deck);
            Decks.AddNode(other);
            deck.UpdateFromShapeRange(PowerPoint.ActiveWindow.Selection);
            other.UpdateFromShapeRange(PowerPoint.ActiveWindow.Selection);

            // After the first rename, both files must exist under the new name.
            Rename(deck, "After rename");
            Assert.That(new[] { deck.BackLibraryFile(), deck.BackPptFile() }.All(File.Exists), Is.True);

            // Taken name already has a presentation file, so CommandRenameItem sets the title back
            // to After rename and moves nothing.
            Rename(deck, "Taken name");
            Assert.That(deck.Name, Is.EqualTo("After rename"), "the files can't move, the name comes back");
            Assert.That(new[] { deck.BackLibraryFile(), deck.BackPptFile() }.All(File.Exists), Is.True);
        }

        private static void Rename(LibraryItem item, string name)
        {
            // Execute makes the title editable and records the old name. Setting IsReadOnly back
            // to true afterwards fires the handler that moves the files, as ending the edit in the
            // tree would.
            item.Commands[typeof(Common.Model.Library.Commands.CommandRenameItem)].Execute(item);
            item.Annotation.Title.Value = name;
            item.Annotation.IsReadOnly.Value = true;
        }

        [Test]
        public void SavingAsAFolderWritesADeckForEachSelectedSlide()
        {
            SelectTwoNewSlides();

            // With two slides selected, the folder receives one deck per slide, named Bundle - 1
            // and Bundle - 2.
            LibraryItemSlideDeck.UpdateFromShapeRangeBundle("Bundle", Decks);
            new LibraryLoader().Reload(Decks);

            LibraryFolder bundle = Decks.ChildrenOfType<LibraryFolder>().Single(f => f.Name == "Bundle");
            Assert.That(bundle.ChildrenOfType<LibraryItemSlideDeck>().Select(d => d.Name + ":" + d.SlideCount), Is.EquivalentTo(new[] { "Bundle - 1:1", "Bundle - 2:1" }));
        }

        [Test]
        public void ALibraryDeckIsInsertedAfterTheSelectedSlide()
        {
            Slide source = NewSlide();
            // The tag marks the slide so that its copy can be recognised after insertion.
            source.Tags.Add("N", "from the library");
            var deck = new LibraryItemSlideDeck("One slide", new Bitmap(8, 8));
            Decks.AddNode(deck);
            deck.UpdateFromShapeRange(PowerPoint.ActiveWindow.Selection);
            Slide target = PowerPoint.ActivePresentation.Slides[1];
            target.Select();

            // The deck comes in right after slide 1, so its slide becomes slide 2.
            deck.AddAfterSlide(target);

            Assert.That(PowerPoint.ActivePresentation.Slides[2].Tags["N"], Is.EqualTo("from the library"));
        }

        [Test]
        public void AQuickStyleSetsFillAndLineOfTheSelectedShape()
        {
            Slide slide = NewSlide();
            Shape styled = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 50, 50);
            // Both the fill colour and the line weight are captured by the style, and both are
            // checked on the oval.
            styled.Fill.ForeColor.RGB = 0x0000FF;
            styled.Line.Weight = 4;
            styled.Select();
            var style = new LibraryItemQuickStyle("Red", new Bitmap(8, 8));
            Host.LocalInstance.QuickStyles.AddNode(style);
            style.UpdateFromShapeRange(PowerPoint.ActiveWindow.Selection);
            Shape shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 100, 10, 50, 50);
            shape.Select();

            // last the command hides the library form, a WPF window Mono can't load
            Assert.Catch(() => ((ICommand)style.CommandDoubleClick).Execute(null));

            // The style was applied before the exception, so the oval already has the stored fill
            // and the 4-point line.
            Assert.That(shape.Fill.ForeColor.RGB, Is.EqualTo(0x0000FF));
            Assert.That(shape.Line.Weight, Is.EqualTo(4));
        }

        [Test]
        public void ASmartStickerIsPastedTaggedOntoTheSlide()
        {
            Slide slide = NewSlide();
            slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 10, 10, 40, 40).Select();
            var sticker = new LibraryItemSmartSticker("Star", new Bitmap(8, 8));
            Host.LocalInstance.SmartStickers.AddNode(sticker);
            sticker.UpdateFromShapeRange(PowerPoint.ActiveWindow.Selection);
            Slide target = NewSlide();

            // The pasted shape is tagged as a smart sticker and carries the sticker's ID, so it
            // can be traced back to the library item.
            Shape pasted = sticker.ApplyToSlide(target);

            Assert.That(target.Shapes.Cast<Shape>(), Does.Contain(pasted));
            Assert.That(pasted.Tags[PridaniaPptElementTags.Element], Is.EqualTo(PridaniaPptElementTags.SmartSticker));
            Assert.That(pasted.Tags[PridaniaPptElementTags.ID], Is.EqualTo(sticker.ID));
        }

        [Test]
        public void MigrateAllDataTurnsLegacyFilesIntoLibraryItems()
        {
            // A legacy deck is a presentation plus a .lib file with the same base name, holding a
            // thumbnail and a slide count.
            Presentation board = PowerPoint.Presentations.Add(MsoTriState.msoFalse);
            board.Slides.Add(1, PpSlideLayout.ppLayoutBlank).Tags.Add("N", "legacy deck");
            board.SaveAs(Path.Combine(PridaniaFolderConstants.SlideLibraryPath, "Board.pptx"));
            board.Close();
            File.WriteAllText(Path.Combine(PridaniaFolderConstants.SlideLibraryPath, "Board.lib"), "<LegacyLibraryItem><Thumbnail>iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==</Thumbnail><SlideCount>1</SlideCount></LegacyLibraryItem>");

            AddInRibbon.OnAction(new Control("MigrateAllData"));

            // the migration runs in a thread of its own
            Assert.That(() => { new LibraryLoader().Reload(Decks); return Decks.ChildrenOfType<LibraryItemSlideDeck>().Select(d => d.Name); }, Does.Contain("Board").After(5000, 100));
            // Inserting the migrated deck brings back the tagged slide, so the presentation was
            // carried over and not only the metadata.
            Slide target = NewSlide();
            Decks.ChildrenOfType<LibraryItemSlideDeck>().Single(d => d.Name == "Board").AddAfterSlide(target);
            Assert.That(PowerPoint.ActivePresentation.Slides[target.SlideIndex + 1].Tags["N"], Is.EqualTo("legacy deck"));
        }

        [Test]
        public void ATeamLibraryAddedInTheSettingsIsLoadedAndKept()
        {
            Settings settings = PridaniaFactory.GetInstance<Settings>();
            // A fresh random folder under the temp path, so the team library starts out empty.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            ((ICommand)new CommandAddTeamLibraryPath()).Execute(null);
            // The command appends the new team path, so it is the last entry.
            LibraryInstancePath team = settings.LibraryPaths.Last();
            try
            {
                // Setting the path is what loads the team instance next to the local one and
                // creates its SlideDecks folder.
                team.SetPath(folder);

                Assert.That(team.Key, Is.EqualTo("Team_1"));
                Assert.That(Host.Instances.Select(i => i.LibraryPath.LibraryInstanceType), Is.EqualTo(new[] { LibraryInstanceType.Local, LibraryInstanceType.Team }));
                Assert.That(Host.LocalInstance.LibraryPath.LocalPath, Is.EqualTo(PridaniaFolderConstants.CommonFolderPath));
                Assert.That(Directory.Exists(Path.Combine(folder, "SlideDecks")), Is.True);
                // read again at the next start
                Assert.That(new Settings().LibraryPaths.Select(p => p.Key + "=" + p.LocalPath), Does.Contain("Team_1=" + folder));
            }
            finally
            {
                // The team path is removed even if an assertion fails, so later tests see only the
                // local library.
                settings.LibraryPaths.Remove(team);
            }
        }

        [Test]
        public void EachAddedTeamLibraryGetsAKeyOfItsOwn()
        {
            Settings settings = PridaniaFactory.GetInstance<Settings>();
            ICommand add = new CommandAddTeamLibraryPath();
            add.Execute(null);
            add.Execute(null);
            add.Execute(null);
            try
            {
                // the settings then list Team_2, Team_3 and the added Team_1
                settings.LibraryPaths.Remove(settings.LibraryPaths.Single(p => p.Key == "Team_1"));
                add.Execute(null);
                add.Execute(null);

                Assert.That(settings.LibraryPaths.Select(p => p.Key), Is.Unique);
            }
            finally
            {
                // The list is copied before the loop, because removing entries while enumerating
                // the live collection would fail.
                foreach (var team in settings.LibraryPaths.Where(p => p.LibraryInstanceType == LibraryInstanceType.Team).ToList())
                {
                    settings.LibraryPaths.Remove(team);
                }
            }
        }

        [Test]
        public void RebuildingTheIndexInTheSettingsIndexesTheLibrarysPresentations()
        {
            string index = Directory.CreateDirectory(Path.Combine(PridaniaFolderConstants.CommonFolderPath, PridaniaFolderConstants.PptIndexFolderName)).FullName;
            // An empty Deck.pptx with no index entry, plus an index entry Gone.idx with no
            // presentation, make the index disagree with the library.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(PridaniaFolderConstants.SlideLibraryPath).FullName, "Deck.pptx"), string.Empty);
            File.WriteAllText(Path.Combine(index, "Gone.idx"), string.Empty);
            // the settings form's library paths (the form and its document load WPF types) and the rebuild button's command
            SettingsNodeLibraryPath local = new SettingsNodeLibraryPaths(PridaniaFactory.GetInstance<Settings>().LibraryPaths).ChildrenOfType<SettingsNodeLibraryPath>().Single(n => n.Path.LocalPath == PridaniaFolderConstants.CommonFolderPath);
            // The node for the local library is picked by its path, and its state reflects the
            // mismatch before any rebuild.
            Assert.That(local.Path.State.Value, Is.EqualTo(LibraryInstancePath.IndexState.Corrupted));

            ((ICommand)local.CommandRebuildIndex).Execute(null);

            // The rebuild runs in the background, so the state is polled every 100 ms for up to 5
            // seconds.
            Assert.That(() => local.Path.State.Value, Is.EqualTo(LibraryInstancePath.IndexState.NewIndex).After(5000, 100));
            Assert.That(File.Exists(Path.Combine(index, "SlideDecks", "Deck.idx")), Is.True);
            Assert.That(File.Exists(Path.Combine(index, "Gone.idx")), Is.False);
            // NewIndex is only the state right after a rebuild; checking again reports Good.
            local.Path.CheckIndexState();
            Assert.That(local.Path.State.Value, Is.EqualTo(LibraryInstancePath.IndexState.Good));
        }

        [Test]
        public void DuplicatesOfADeckAreRemovedWhenTheLibraryLoads()
        {
            string folder = Directory.CreateDirectory(Path.Combine(PridaniaFolderConstants.SlideLibraryPath, "Twins")).FullName;
            string thumbnail = new Bitmap(8, 8).ToBase64String();
            // Both files carry the name Twin with different slide counts; after Deduplicate only
            // Twin.mlib may remain.
            new FileSerializer().Serialize(new SlideDeckDto { Name = "Twin", Thumbnail = thumbnail, SlideCount = 1 }, Path.Combine(folder, "Twin.mlib"));
            new FileSerializer().Serialize(new SlideDeckDto { Name = "Twin", Thumbnail = thumbnail, SlideCount = 2 }, Path.Combine(folder, "Twin - Copy.mlib"));
            var loader = new LibraryLoader();
            loader.Reload(Decks);

            loader.Deduplicate(Decks);

            Assert.That(Directory.GetFiles(folder).Select(Path.GetFileName), Is.EqualTo(new[] { "Twin.mlib" }));
        }

        private static void SelectTwoNewSlides()
        {
            int first = NewSlide().SlideIndex;
            // Both new slides are selected together by their indices, which is the selection the
            // deck tests save from.
            PowerPoint.ActivePresentation.Slides.Range(new[] { first, NewSlide().SlideIndex }).Select();
        }
    }
}
