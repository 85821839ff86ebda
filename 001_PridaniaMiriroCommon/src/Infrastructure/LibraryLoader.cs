/*
 * Builds a tree of library folders and items by walking a folder on disk and turning each library
 * file into an item through a per-type DTO. It remembers which file each item came from. Save
 * writes items back through the same DTOs to each item's BackLibraryFile. Deduplicate keeps one
 * item per ID and deletes the other copies' files. Reload clears a provider and walks its folder
 * again.
 */
using System;
using System.IO;
using System.Linq;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Infrastructure.Models;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Utils;


namespace Pridania.Miriro.Common.Infrastructure
{
    public class LibraryLoader
    {
        /// <summary>
        /// Maps each item read by _LoadChildren to the path it was actually read from, which can
        /// differ from the item's BackLibraryFile. Entries are overwritten on reload, never
        /// removed.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<LibraryItem, string> _loadedFiles = new System.Collections.Generic.Dictionary<LibraryItem, string>();

        public LibraryLoader()
        {
        }

        /// <summary>
        /// Returns null when EnsureFolder reports failure. A file that cannot be deserialized
        /// throws out of this method and aborts the walk.
        /// </summary>
        public LibraryProvider Load(string name, string filePath, LibraryItemType type, LibraryInstance parent)
        {
            var provider = new LibraryProvider(name, filePath, type, parent);
            if (provider.EnsureFolder())
            {
                _LoadChildren(provider, type);

                // Deduplication deletes files, so it runs only under a parent whose library path
                // is writable. A null parent skips it too.
                if (parent != null && !parent.LibraryPath.IsReadonly.Value)
                {
                    Deduplicate(provider);
                }

                return provider;
            }

            return null;
        }

        /// <summary>
        /// The node is cleared before loading so items are not added twice. Load errors are only
        /// logged as warnings, so one bad file stops the walk and leaves the tree partly filled.
        /// </summary>
        public void Reload(LibraryProvider provider)
        {
            provider.ClearNode();
            provider.IsSelected.Value = false;
            Execute.Call(() => _LoadChildren(provider, provider.LibraryItemType), Execute.CatchMode.CatchAndLogWarn);
        }

        /// <summary>
        /// Groups every item under the folder by ID and acts only on IDs seen more than once. The
        /// earliest file by creation time is kept.
        /// </summary>
        public void Deduplicate(LibraryFolder folder)
        {
            foreach (var grouping in folder.AllChildrenOfType<LibraryItem>().ToArray().GroupBy(elem => elem.ID).Where(elem => elem.Count() > 1))
            {
                // Example: three items with ID X created at t1 < t2 < t3. The files of the t2 and
                // t3 items are deleted, and the t1 item is rewritten to its BackLibraryFile.
                var all = grouping.OrderBy(elem => elem.FileCreationTime()).ToArray();
                for (int i = 1; i < all.Length; i++)
                {
                    var removal = all[i];
                    // LoadedFile is used rather than BackLibraryFile, so the copy actually read
                    // from disk is removed.
                    LoadedFile(removal).TryDeleteFile();
                    Save(all[0]);
                }
                // duplicates share one BackLibraryFile (the ID is made of folder and name), the file the kept one came from goes too
                if (!LoadedFile(all[0]).Equals(all[0].BackLibraryFile(), StringComparison.OrdinalIgnoreCase))
                {
                    LoadedFile(all[0]).TryDeleteFile();
                }
            }
        }

        /// <summary>
        /// Falls back to BackLibraryFile for items this loader did not read, such as items created
        /// in memory.
        /// </summary>
        private string LoadedFile(LibraryItem item)
        {
            string file;
            return _loadedFiles.TryGetValue(item, out file) ? file : item.BackLibraryFile();
        }

        /// <summary>
        /// Every item in the subtree is read with the one libraryItemType given, and subfolders
        /// inherit the parent's IsReadonly value.
        /// </summary>
        private void _LoadChildren(LibraryFolder parent, LibraryItemType libraryItemType)
        {
            foreach (var subFolder in Directory.GetDirectories(parent.FolderPath()))
            {
                parent.AddNode(new LibraryFolder(subFolder.GetDirectoryName(), libraryItemType, parent.IsReadonly));
            }

            // Only files ending in the library extension are read; the case-sensitive EndsWith
            // check skips any other file.
            foreach (var filePath in Directory.GetFiles(parent.FolderPath()))
            {
                if (filePath.EndsWith(PridaniaFolderConstants.LibraryFileExtension))
                {
                    var item = _LoadLibraryFile(libraryItemType, filePath);
                    _loadedFiles[item] = filePath;
                    parent.AddNode(item);
                }
            }

            // Recursion runs after this folder's files are added, so subfolders are filled
            // depth-first once their parent holds all its nodes.
            foreach (var subFolder in parent.ChildrenOfType<LibraryFolder>())
            {
                _LoadChildren(subFolder, libraryItemType);
            }
        }

        /// <summary>
        /// Subfolders are saved recursively first, then the node itself if it is an item, or else
        /// its direct item children.
        /// </summary>
        public void Save(LibraryNode node)
        {
            foreach (var subFolder in node.ChildrenOfType<LibraryFolder>())
            {
                Save(subFolder);
            }

            // Each child is a LibraryItem, so this call resolves to the private per-item overload,
            // not back to this method.
            foreach (var child in node.ThisOrChildrenOfType<LibraryItem>())
            {
                Save(child);
            }
        }

        /// <summary>
        /// Turns the item into its type's DTO, with the thumbnail as a base64 string, and
        /// overwrites BackLibraryFile. Types without a case throw NotImplementedException.
        /// </summary>
        private void Save(LibraryItem libraryItem)
        {
            switch (libraryItem.LibraryItemType)
            {
                case LibraryItemType.PridaniaPptSmartSticker:
                    var dto = new SmartStickerDto
                    {
                        Name = libraryItem.Name,
                        Thumbnail = libraryItem.Thumbnail.ToBase64String()
                    };

                    // For a legacy item, the file at BackLibraryFile is deleted before writing.
                    // IsLegacy is cleared only when that delete succeeds, so a failed delete
                    // leaves the item marked legacy.
                    if (libraryItem.IsLegacy && libraryItem.BackLibraryFile().TryDeleteFile())
                    {
                        libraryItem.IsLegacy = false;
                    }

                    new FileSerializer().Serialize(dto, libraryItem.BackLibraryFile());
                    break;
                case LibraryItemType.QuickStyle:
                    var qsDto = new QuickStyleDto()
                    {
                        Name = libraryItem.Name,
                        Thumbnail = libraryItem.Thumbnail.ToBase64String()
                    };

                    if (libraryItem.IsLegacy && libraryItem.BackLibraryFile().TryDeleteFile())
                    {
                        libraryItem.IsLegacy = false;
                    }

                    new FileSerializer().Serialize(qsDto, libraryItem.BackLibraryFile());
                    break;
                case LibraryItemType.SlideDeck:
                    // The cast assumes every SlideDeck item is a LibraryItemSlideDeck. Any other
                    // class throws InvalidCastException here.
                    var sdLi = (LibraryItemSlideDeck) libraryItem;
                    var sdDto = new SlideDeckDto
                    {
                        Name = libraryItem.Name,
                        Thumbnail = libraryItem.Thumbnail.ToBase64String(),
                        SlideCount = sdLi.SlideCount
                    };

                    if (libraryItem.IsLegacy && libraryItem.BackLibraryFile().TryDeleteFile())
                    {
                        libraryItem.IsLegacy = false;
                    }

                    new FileSerializer().Serialize(sdDto, libraryItem.BackLibraryFile());
                    break;
                // Both table types share one DTO and item class. The type itself is not written,
                // and on load it comes from the folder's type.
                case LibraryItemType.TableDesign:
                case LibraryItemType.TableLayout:
                    var tLi = (LibraryItemTableDesign) libraryItem;
                    // ColumnNames is copied to an array because the DTO's property is a string
                    // array.
                    var tDto = new TableDesignDto
                    {
                        Name = tLi.Name,
                        Thumbnail = tLi.Thumbnail.ToBase64String(),
                        ColumnsMargin = tLi.ColumnsMargin,
                        IsFinalSeperatorVisible = tLi.IsFinalSeperatorVisible,
                        IsSummaryVisible = tLi.IsSummaryVisible,
                        RowsMargin = tLi.RowsMargin,
                        SlideLayout = tLi.SlideLayout,
                        Left = tLi.Left,
                        Top = tLi.Top,
                        Height = tLi.Height,
                        ColumnNames = tLi.ColumnNames.ToArray()
                    };

                    if (libraryItem.IsLegacy && libraryItem.BackLibraryFile().TryDeleteFile())
                    {
                        libraryItem.IsLegacy = false;
                    }

                    new FileSerializer().Serialize(tDto, libraryItem.BackLibraryFile());
                    break;
                default:
                    throw new NotImplementedException($"Deserialization of {libraryItem.LibraryItemType} is not implemented yet.");
            }
        }

        /// <summary>
        /// The elementType passed in, not the file content, decides which DTO the file is read as.
        /// A file of another DTO type fails in FileSerializer.Deserialize.
        /// </summary>
        private LibraryItem _LoadLibraryFile(LibraryItemType elementType, string filePath)
        {
            LibraryItem item;
            switch (elementType)
            {
                case LibraryItemType.PridaniaPptSmartSticker:
                    var ssDto = new FileSerializer().Deserialize<SmartStickerDto>(filePath);
                    // The thumbnail stays a base64 string here, passed straight to the item
                    // constructor.
                    return new LibraryItemSmartSticker(ssDto.Name, ssDto.Thumbnail, false);

                case LibraryItemType.QuickStyle:
                    var qsDto = new FileSerializer().Deserialize<QuickStyleDto>(filePath);
                    return new LibraryItemQuickStyle(qsDto.Name, qsDto.Thumbnail,false);

                case LibraryItemType.SlideDeck:
                    var sdDto = new FileSerializer().Deserialize<SlideDeckDto>(filePath);
                    return new LibraryItemSlideDeck(sdDto.Name, sdDto.Thumbnail, false, sdDto.SlideCount);

                case LibraryItemType.TableDesign:
                case LibraryItemType.TableLayout:
                    var tDto = new FileSerializer().Deserialize<TableDesignDto>(filePath);
                    // The elementType is passed on so a TableLayout item stays distinct from a
                    // TableDesign item after loading.
                    item = new LibraryItemTableDesign(tDto.Name, tDto.Thumbnail, false, elementType)
                    {
                        RowsMargin = tDto.RowsMargin,
                        ColumnsMargin = tDto.ColumnsMargin,
                        IsFinalSeperatorVisible = tDto.IsFinalSeperatorVisible,
                        IsSummaryVisible = tDto.IsSummaryVisible,
                        SlideLayout = tDto.SlideLayout,
                        Left = tDto.Left,
                        Top = tDto.Top,
                        Height = tDto.Height,
                        ColumnNames = tDto.ColumnNames
                    };

                    break;
                default:
                    throw new NotImplementedException($"Deserialization of {elementType} is not implemented yet.");
            }

            return item;
        }
    }
}
