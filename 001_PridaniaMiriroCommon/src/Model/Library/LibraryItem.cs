/*
 * Base for one saved library entry whose files sit in its parent folder. Each item gets rename,
 * open-location, clone and delete commands, and holds its thumbnail both as an Image and as a
 * string form. The thumbnail is rebuilt from the string when needed, and the ID and file paths are
 * derived from the folder path and item name. Subclasses fill in cloning and updating from a
 * PowerPoint selection.
 */
using System;
using System.Drawing;
using System.IO;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Library.Commands;
using Microsoft.Office.Interop.PowerPoint;
using hp = Pridania.Miriro.Common.Model.HelperProperties;

namespace Pridania.Miriro.Common.Model.Library {
    public abstract class LibraryItem : LibraryNode, IClonable<LibraryItem>, ICloneable {
        private bool _isLegacy;
        private bool _showBorder;
        /// <summary>
        /// String form of the thumbnail; it survives cloning and is the source the Image is rebuilt
        /// from.
        /// </summary>
        protected string _thumbnailStr;
        private Image _thumbnail;

        public abstract void UpdateFromShapeRange(Selection selection);
        public abstract LibraryItem Clone();

        /// <summary>
        /// Thumbnail setter also stores the string form, so both forms start in step.
        /// </summary>
        protected LibraryItem(string name, LibraryItemType type, Image image) : this(name, type) {
            this.Thumbnail = image;
        }

        /// <summary>
        /// Only the string form is kept here; the Image is built on first access to Thumbnail.
        /// </summary>
        protected LibraryItem(string name, LibraryItemType type, string image, bool isLegacy) : this(name, type) {
            this.IsLegacy = isLegacy;
            this._thumbnailStr = image;
        }

        private LibraryItem(string name, LibraryItemType type) : base(name, type) {
            this.Commands = new CommandCollection(new CommandBase[] { new CommandRenameItem(this), new CommandOpenFileLocation(this), new CommandCloneItem(this), new CommandDeleteItem(this) });
            this.ShowBorder = false;
        }

        public bool IsLegacy {
            get {
                return this._isLegacy;
            }
            set {
                this._isLegacy = value;
            }
        }

        public bool ShowBorder {
            get {
                return this._showBorder;
            }
            protected set {
                this._showBorder = value;
            }
        }

        public string ID {
            get {
                // Derived from folder and name, so renaming or moving an item yields a different
                // ID.
                return this.RelativePath().Base64Encode();
            }
        }

        public Image Thumbnail {
            get {
                // The image is rebuilt from the string when missing or when its pixel format reads
                // as Undefined.
                if (this._thumbnail == null || this._thumbnail.PixelFormat == System.Drawing.Imaging.PixelFormat.Undefined) {
                    this._thumbnail = this._thumbnailStr.ToImage();
                }
                return this._thumbnail ?? this._thumbnailStr.ToImage();
            }
            set {
                this._thumbnail = value;
                this._thumbnailStr = value.ToBase64String();
            }
        }

        public string BackLibraryFile() {
            return this.BackLibraryFile(null);
        }

        public string BackLibraryFile(string name) {
            if (string.IsNullOrEmpty(name)) {
                name = this.Name;
            }
            // Legacy items use the bare name as the file name; others get the library extension
            // appended. A null or empty name falls back to the item's Name.
            return Path.Combine(this.Folder.FolderPath(), this.IsLegacy == true ? name : name.AddExtension(hp.cas(-948966738)));
        }

        public string RelativePath() {
            // Always appends the library extension, even for legacy items, so the ID does not
            // depend on IsLegacy.
            return Path.Combine(this.Folder.RelativeFolderPath(), this.Name.AddExtension(hp.cas(-948966738)));
        }

        public string BackPptFile() {
            return this.BackPptFile(null);
        }

        public string BackPptFile(string name) {
            if (string.IsNullOrEmpty(name)) {
                name = this.Name;
            }
            // The PowerPoint file sits next to the library file in the same folder, named after
            // the item unless another name is given.
            return Path.Combine(this.Folder.FolderPath(), name.AddExtension(hp.cas(-948967387)));
        }

        public DateTime FileCreationTime() {
            // Reads the library file, so it depends on IsLegacy choosing the right file name.
            return new FileInfo(this.BackLibraryFile()).CreationTime;
        }

        public override void Dispose() {
            // Only the Image is disposed; the string form stays, so Thumbnail can rebuild the
            // image later.
            this._thumbnail?.Dispose();
        }

        object ICloneable.Clone() {
            return this.Clone();
        }
    }
}
