/*
 * Loads one library location into up to five providers, one per item category. Loading runs inside
 * the handler attached to the path's ConfigSavedPath change event; the instance holds no other
 * entry point. Each category is loaded only when the loader options include All or that category's
 * flag, from its own subfolder of the local path. A missing directory or an exception disposes
 * whatever providers exist and marks the instance as not loaded, which IsValid and so
 * LibraryHost.Instances then reflect.
 */
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using hp = Pridania.Miriro.Common.Model.HelperProperties;

namespace Pridania.Miriro.Common.Model.Library {
    public class LibraryInstance {
        private readonly LibraryInstancePath _libraryPath;
        private readonly LibraryLoaderOptions _loadOptions;
        private bool _isLoaded;
        private LibraryProvider _quickStyles;
        private LibraryProvider _smartStickers;
        private LibraryProvider _tableLayouts;
        private LibraryProvider _tableDesigns;
        private LibraryProvider _slideLibraryItems;

        public LibraryInstance(LibraryInstancePath libraryPath, LibraryLoaderOptions loadOptions) {
            this._libraryPath = libraryPath;
            this._loadOptions = loadOptions;
            // A new LibraryLoader is created for every event, and the whole load runs through
            // Execute.Call, so one failure does not escape the handler.
            this.LibraryPath.ConfigSavedPath.PropertyChangedInit += (sender, args) => {
                LibraryLoader loader = new LibraryLoader();
                Execute.Call(() => {
                    // Every category is loaded only when the local directory exists; the
                    // missing-directory path falls through to the dispose block below.
                    if (new DirectoryInfo(this.LibraryPath.LocalPath).Exists) {
                        var displayName = this.LibraryPath.DisplayName();
                        // Example: with options SmartStickers alone, only this block and the All
                        // test differ, so only smart stickers load and the other four providers
                        // stay as they were.
                        if ((_loadOptions & LibraryLoaderOptions.All) == LibraryLoaderOptions.All || (_loadOptions & LibraryLoaderOptions.SmartStickers) == LibraryLoaderOptions.SmartStickers) {
                            this.SetSmartStickers(loader.Load(displayName, Path.Combine(this.LibraryPath.LocalPath, hp.cas(-948967081)), LibraryItemType.PridaniaPptSmartSticker, this));
                        }
                        if ((_loadOptions & LibraryLoaderOptions.All) == LibraryLoaderOptions.All || (_loadOptions & LibraryLoaderOptions.QuickStyles) == LibraryLoaderOptions.QuickStyles) {
                            this.SetQuickStyles(loader.Load(displayName, Path.Combine(this.LibraryPath.LocalPath, hp.cas(-948967134)), LibraryItemType.QuickStyle, this));
                        }
                        if ((_loadOptions & LibraryLoaderOptions.All) == LibraryLoaderOptions.All || (_loadOptions & LibraryLoaderOptions.SlideLibrary) == LibraryLoaderOptions.SlideLibrary) {
                            this.SetSlideLibraryItems(loader.Load(displayName, Path.Combine(this.LibraryPath.LocalPath, hp.cas(-948967120)), LibraryItemType.SlideDeck, this));
                        }
                        if ((_loadOptions & LibraryLoaderOptions.All) == LibraryLoaderOptions.All || (_loadOptions & LibraryLoaderOptions.TableDesigns) == LibraryLoaderOptions.TableDesigns) {
                            this.SetTableDesigns(loader.Load(displayName, Path.Combine(this.LibraryPath.LocalPath, hp.cas(-948967047)), LibraryItemType.TableDesign, this));
                        }
                        if ((_loadOptions & LibraryLoaderOptions.All) == LibraryLoaderOptions.All || (_loadOptions & LibraryLoaderOptions.TableLayouts) == LibraryLoaderOptions.TableLayouts) {
                            this.SetTableLayouts(loader.Load(displayName, Path.Combine(this.LibraryPath.LocalPath, hp.cas(-948967061)), LibraryItemType.TableLayout, this));
                        }
                        // Marked loaded only after every requested category has been loaded
                        // without throwing.
                        this.SetIsLoaded(true);
                        return;
                    }
                    // The directory is gone, so existing providers are disposed and the instance
                    // reports not loaded.
                    this.SmartStickers?.Dispose();
                    this.QuickStyles?.Dispose();
                    this.SlideLibraryItems?.Dispose();
                    this.TableDesigns?.Dispose();
                    this.TableLayouts?.Dispose();
                    this.SetIsLoaded(false);
                }, (ex) => {
                    // On any exception during loading, the same cleanup runs, so a partial load
                    // never counts as loaded.
                    this.SmartStickers?.Dispose();
                    this.QuickStyles?.Dispose();
                    this.SlideLibraryItems?.Dispose();
                    this.TableDesigns?.Dispose();
                    this.TableLayouts?.Dispose();
                    this.SetIsLoaded(false);
                    return true;
                }, Execute.CatchMode.CatchAndLogError);
            };
        }

        public LibraryInstancePath LibraryPath {
            get {
                return this._libraryPath;
            }
        }

        public LibraryLoaderOptions LoadOptions {
            get {
                return this._loadOptions;
            }
        }

        private bool GetIsLoaded() {
            return this._isLoaded;
        }

        private void SetIsLoaded(bool value) {
            this._isLoaded = value;
        }

        public bool IsValid {
            get {
                // Both conditions must hold: loading must have finished and the path index state
                // must not be NotFound.
                return this.GetIsLoaded() && !(this.LibraryPath.State.Value == LibraryInstancePath.IndexState.NotFound);
            }
        }

        public LibraryProvider QuickStyles {
            get {
                return this._quickStyles;
            }
        }

        private void SetQuickStyles(LibraryProvider value) {
            this._quickStyles = value;
        }

        public LibraryProvider SmartStickers {
            get {
                return this._smartStickers;
            }
        }

        private void SetSmartStickers(LibraryProvider value) {
            this._smartStickers = value;
        }

        public LibraryProvider TableLayouts {
            get {
                return this._tableLayouts;
            }
        }

        private void SetTableLayouts(LibraryProvider value) {
            this._tableLayouts = value;
        }

        public LibraryProvider TableDesigns {
            get {
                return this._tableDesigns;
            }
        }

        private void SetTableDesigns(LibraryProvider value) {
            this._tableDesigns = value;
        }

        public LibraryProvider SlideLibraryItems {
            get {
                return this._slideLibraryItems;
            }
        }

        private void SetSlideLibraryItems(LibraryProvider value) {
            this._slideLibraryItems = value;
        }

        public IEnumerable<LibraryProvider> AllProviders {
            get {
                // A fresh array is built on each call, and categories not loaded appear as null
                // entries.
                return new LibraryProvider[] { this.QuickStyles, this.SmartStickers, this.TableLayouts, this.TableDesigns, this.SlideLibraryItems };
            }
        }
    }
}
