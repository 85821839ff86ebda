/*
 * Keeps one LibraryInstance for each configured library path and exposes only the loaded ones. Any
 * change to the LibraryPaths setting triggers a diff: instances whose path is gone are dropped,
 * and new paths get an instance built with the shared loader options. The smart sticker and table
 * layout lists merge items from every valid instance, and the local instance and its providers are
 * found by instance type.
 */
using Pridania.Miriro.Common.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pridania.Miriro.Common.Model.Library {

    public class LibraryHost : IDisposable {
        private readonly LibraryLoaderOptions _options;
        private readonly List<LibraryInstance> _instances;

        public LibraryHost(LibraryLoaderOptions options) {
            this._options = options;
            this._instances = new List<LibraryInstance>();
            // Any change to the configured path list rebuilds the instance list through
            // SynchronizeInstances.
            PridaniaFactory.GetInstance<Configuration.Settings>().LibraryPaths.CollectionChangedInit += this.OnLibraryPathsChanged;
        }

        public LibraryLoaderOptions Options {
            get {
                return this._options;
            }
        }

        private List<LibraryInstance> GetInstanceList() {
            return this._instances;
        }

        public IEnumerable<LibraryInstance> Instances {
            get {
                // Filters to instances that are loaded and whose path state is not NotFound, so
                // callers never see a library that failed to load.
                return this.GetInstanceList().Where(instance => instance.IsValid);
            }
        }

        private void OnLibraryPathsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            this.SynchronizeInstances();
        }

        private void SynchronizeInstances() {
            var paths = PridaniaFactory.GetInstance<Configuration.Settings>().LibraryPaths.ToArray();
            // Both sets are computed before the list changes, so removing entries cannot affect
            // which paths count as new; an existing path keeps its instance, which is not rebuilt.
            var removed = this.GetInstanceList().Where(instance => !paths.Contains(instance.LibraryPath)).ToArray();
            var added = paths.Where(path => !this.GetInstanceList().Any(instance => instance.LibraryPath.Equals(path))).ToArray();
            foreach (var item in removed) {
                this.GetInstanceList().Remove(item);
            }
            // New instances use the host's options, so every instance loads the same categories.
            this.GetInstanceList().AddRange(added.Select(path => new LibraryInstance(path, this.Options)));
        }

        public IEnumerable<LibraryItemSmartSticker> SmartStickers {
            get {
                // Instances whose smart sticker provider was never set are skipped before the
                // items are flattened.
                return this.Instances.Where((instance) => { return instance.SmartStickers != null; }).SelectMany((instance) => { return instance.SmartStickers.AllChildrenOfType<LibraryItemSmartSticker>(); });
            }
        }

        public IEnumerable<LibraryItemTableDesign> TableLayouts {
            get {
                return this.Instances.Where((instance) => { return instance.TableLayouts != null; }).SelectMany((instance) => { return instance.TableLayouts.AllChildrenOfType<LibraryItemTableDesign>(); });
            }
        }

        public LibraryInstance LocalInstance {
            get {
                // First throws InvalidOperationException if no valid instance has the Local type,
                // for example when the local library failed to load.
                return this.Instances.First(instance => instance.LibraryPath.LibraryInstanceType == LibraryInstanceType.Local);
            }
        }

        public LibraryProvider LocalProvider(LibraryItemType type) {
            // AllProviders can hold null for categories that were not loaded, so null providers
            // are skipped before matching the item type; First throws if none match.
            return this.Instances.First(instance => instance.LibraryPath.LibraryInstanceType == LibraryInstanceType.Local).AllProviders.First(provider => provider != null && provider.LibraryItemType == type);
        }

        public void Dispose() {
            PridaniaFactory.GetInstance<Configuration.Settings>().LibraryPaths.CollectionChanged -= this.OnLibraryPathsChanged;
        }
    }
}
