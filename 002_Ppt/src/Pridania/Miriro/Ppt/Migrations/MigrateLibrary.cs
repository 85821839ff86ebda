/*
 * Converts library items stored in an older on-disk format into current library items for five
 * library kinds: smart stickers, quick styles, slide decks, table designs and table layouts.
 * MigrateAll runs the work on a new background STA thread. When the work is done it reloads the
 * quick-style and smart-sticker providers and invalidates the named ribbon galleries.
 * MigrateAllSingleThread opens one PresentationWrapper and passes it to every folder walk, because
 * table items need a presentation to render their backing pptx. MigrateLegacy walks depth-first:
 * it registers subdirectories as child folders, converts the files IsLegacyFile accepts, then
 * recurses into each child folder.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Interop.PowerPoint;
using Ppt = Microsoft.Office.Interop.PowerPoint;
using System;
using System.IO;
using Pridania.Miriro.Common.Model.Ppt;
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt.Components.TableDesigner.Converter;
using System.IO;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Ppt.Migrations.Legacy.Library;
using Pridania.Miriro.Ppt.Model;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Ppt.Migrations
{
    public class MigrateLibrary
    {
        public MigrateLibrary()
        {
        }

        /// <summary>
        /// Runs synchronously on the calling thread, migrating the five kinds in the order listed;
        /// the shared presentation is disposed only after the last folder tree is done.
        /// </summary>
        public void MigrateAllSingleThread()
        {
            using (var presentation = PresentationWrapper.Create())
            {
                var libraryHost = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LibraryHost;
                this.MigrateLegacy(new LibraryProvider(string.Empty, PridaniaFolderConstants.SmartStickerPath, LibraryItemType.PridaniaPptSmartSticker, libraryHost.LocalInstance), presentation);
                this.MigrateLegacy(new LibraryProvider(string.Empty, PridaniaFolderConstants.QuickStylesPath, LibraryItemType.QuickStyle, libraryHost.LocalInstance), presentation);
                this.MigrateLegacy(new LibraryProvider(string.Empty, PridaniaFolderConstants.SlideLibraryPath, LibraryItemType.SlideDeck, libraryHost.LocalInstance), presentation);
                this.MigrateLegacy(new LibraryProvider(string.Empty, PridaniaFolderConstants.GridDesignsPath, LibraryItemType.TableDesign, libraryHost.LocalInstance), presentation);
                this.MigrateLegacy(new LibraryProvider(string.Empty, PridaniaFolderConstants.GridLayoutsPath, LibraryItemType.TableLayout, libraryHost.LocalInstance), presentation);
            }
        }

        /// <summary>
        /// Returns as soon as the thread starts; callers cannot tell from here when migration has
        /// finished.
        /// </summary>
        public void MigrateAll()
        {
            var thread = new System.Threading.Thread(() =>
            {
                // A background thread does not keep the process alive, so an unfinished migration
                // does not block shutdown.
                System.Threading.Thread.CurrentThread.IsBackground = true;

                Execute.Call(this.MigrateAllSingleThread);

                // Only these two providers are reloaded after migration, although the ribbon
                // invalidation below also covers the table grid gallery.
                new LibraryLoader().Reload(PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LibraryHost.LocalProvider(LibraryItemType.QuickStyle));
                new LibraryLoader().Reload(PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LibraryHost.LocalProvider(LibraryItemType.PridaniaPptSmartSticker));
                PridaniaFactory.GetInstance<IRibbonInvalidate>().DoInvalidateControl("QuickStylesBox", "QuickStylesList", "SmartStickerList", "AdvancedTableGridGallery");
            });

            // Office COM objects are created on this thread, so the apartment must be set to STA
            // before Start; .NET rejects changing it once the thread is running.
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Converts the accepted files in one folder and then recurses into its child folders, so
        /// recursion depth follows directory depth.
        /// </summary>
        private void MigrateLegacy(LibraryFolder folder, PresentationWrapper presentation)
        {
            foreach (var dir in Directory.GetDirectories(folder.FolderPath(null)))
            {
                // Each subdirectory becomes a child folder of the same item type and inherits the
                // read-only flag of the nearest LibraryProvider ancestor; the walk at the end of
                // this method reaches these nodes.
                folder.AddNode(new LibraryFolder(dir.GetDirectoryName(), folder.LibraryItemType, ((LibraryFolder)folder.ThisOrParentOfType<LibraryProvider>()).IsReadonly));
            }

            foreach (var file in Directory.GetFiles(folder.FolderPath(null)))
            {
                if (IsLegacyFile(file))
                {
                    LibraryItem item = null;
                    // The first three kinds only build an item here, and it is added and saved
                    // after the switch; the table kinds add and save inside their case and leave
                    // item null; any other kind is skipped.
                    switch (folder.LibraryItemType)
                    {
                        case LibraryItemType.PridaniaPptSmartSticker:
                            {
                                using (var deserializer = new LegacyDeserializer())
                                {
                                    var ssi = deserializer.Deserialize(file);
                                    item = new LibraryItemSmartSticker(ssi.Name, ssi.Thumbnail, isLegacy: true);
                                }
                            }
                            break;
                        case LibraryItemType.QuickStyle:
                            {
                                using (var deserializer = new LegacyDeserializer())
                                {
                                    var qsr = deserializer.Deserialize(file);
                                    item = new LibraryItemQuickStyle(qsr.Name, qsr.Thumbnail, isLegacy: true);
                                }
                            }
                            break;
                        case LibraryItemType.SlideDeck:
                            {
                                using (var deserializer = new LegacyDeserializer())
                                {
                                    var qsr = deserializer.Deserialize(file);
                                    item = new LibraryItemSlideDeck(qsr.Name, qsr.Thumbnail, isLegacy: true, slideCount: qsr.SlideCount);
                                }
                            }
                            break;
                        // Both table kinds become a LibraryItemTableDesign, and detailedType keeps
                        // the folder's kind so designs and layouts stay distinguishable.
                        case LibraryItemType.TableDesign:
                        case LibraryItemType.TableLayout:
                            {
                                using (var deserializer = new PridaniaPptTableLayoutDeserializer())
                                {
                                    var lyt = deserializer.Deserialize(file);

                                    var design = new LibraryItemTableDesign(lyt.Name, lyt.ThumbnailStr, isLegacy: true, detailedType: folder.LibraryItemType);
                                    design.UpdateFromLegacyLayout(lyt);

                                    folder.AddNode(design);

                                    // Renders the legacy layout into the design's backing pptx in
                                    // the shared presentation, then writes the design entry
                                    // itself.
                                    LibraryItemTableDesignConverter.CreatePptx(lyt, presentation, design.BackPptFile(), true);

                                    var loader = new LibraryLoader();
                                    loader.Save(design);
                                }
                            }
                            break;
                        default:
                            break;
                    }

                    // Null for table kinds and for unmatched kinds, so nothing is added twice.
                    if (item != null)
                    {
                        folder.AddNode(item);

                        var loader = new LibraryLoader();
                        loader.Save(item);
                    }
                }
            }

            foreach (var childFolder in folder.ChildrenOfType<LibraryFolder>())
            {
                this.MigrateLegacy(childFolder, presentation);
            }
        }

        /// <summary>
        /// Names ending in ".cache" are rejected before any deserializer opens them, for example
        /// "thumbs.cache" returns false; the check is case-sensitive, so ".CACHE" still reaches
        /// CanDeserialize.
        /// </summary>
        private bool IsLegacyFile(string file)
        {
            if (Path.GetFileName(file).EndsWith(".cache"))
            {
                return false;
            }

            using (var migrator = new LegacyDeserializer())
            {
                if (migrator.CanDeserialize(file))
                {
                    return true;
                }
            }
            return false;
        }


    }
}
