/*
 * Presents one configured library path as an editable settings row. The node mirrors the path's
 * display name and network location, takes its read-only flag from the path, and exposes delete,
 * edit, pick-folder and rebuild-index commands. Enter and Escape key commands drive the inline
 * edit: Enter runs the edit command, and Escape restores the saved text and leaves edit mode.
 * Libraries of the System type get no-op commands, so they cannot be changed from this row.
 */
using System.Linq;
using System.Windows.Input;
using Pridania.Miriro.Common.Library.Commands;


namespace Pridania.Miriro.Common.Model.Settings
{
    using System.Collections.Generic;
    using System.IO;
    using Configuration;
    using Data;
    using Extensions;
    using Library.Commands;
    using Patterns;

    public class SettingsNodeLibraryPath : PridaniaTreeNode
    {
        private LibraryInstancePath _path;
        private NotifiableObject<string> _key, _displayName, _value;
        private NotifiableObject<bool> _isReadOnly, _isTextBoxReadonly;
        private CommandBase _commandDelete, _commandEdit, _commandPickFolder;
        private readonly CommandBase _commandRebuildIndex;

        public SettingsNodeLibraryPath(LibraryInstancePath path) : base(new Annotation(string.Empty))
        {
            Path = path;
            // Underscores in the key are shown as spaces, so "Team_Library" displays as "Team
            // Library".
            Key = new NotifiableObject<string>(Path.Key.Replace('_', ' '));
            DisplayName = new NotifiableObject<string>();
            // DisplayName and Value start empty. They are filled only when ConfigSavedPath raises
            // PropertyChangedInit, and the handler runs again on every later raise.
            Value = new NotifiableObject<string>();
            
            Path.ConfigSavedPath.PropertyChangedInit += (sender, e) =>
            {
                DisplayName.Value = Path.DisplayName();
                Value.Value = Path.NetworkPath;
            };

            Path.CheckIndexState();
            // Local libraries get a read-only text box; every other instance type can be typed
            // into.
            IsTextBoxReadonly = new NotifiableObject<bool>(Path.LibraryInstanceType == Model.Library.LibraryInstanceType.Local);
            // This shares the path's own flag object instead of copying its value.
            IsReadOnly = Path.IsReadonly;
            _commandRebuildIndex = new CommandRebuildIndex(Path);
            // This must run after Path is assigned, because Initialize branches on
            // Path.LibraryInstanceType.
            Initialize();
            // Enter executes the edit command through ICommand with a null parameter. For System
            // libraries that command is a no-op.
            CommandEnterKey = new RelayCommand(() => {((System.Windows.Input.ICommand)CommandEdit).Execute(null);});

            // Escape undoes typing by copying TextBackup back into Value, then puts the annotation
            // back into read-only mode.
            CommandEscapeKey = new RelayCommand(() =>
            {
                Value.Value = TextBackup.Value;
                Annotation.IsReadOnly.Value = true;
            });
        }

        public LibraryInstancePath Path { get => _path; set => _path = value; }
      
        public NotifiableObject<string> Key { get => _key; set => _key = value; }
     
        public NotifiableObject<string> DisplayName { get => _displayName; set => _displayName = value; }
     
        public NotifiableObject<string> Value { get => _value; set => _value = value; }
       
        public NotifiableObject<bool> IsReadOnly { get => _isReadOnly; set => _isReadOnly = value; }

        public NotifiableObject<bool> IsTextBoxReadonly { get => _isTextBoxReadonly; set => _isTextBoxReadonly = value; }       

        public CommandBase CommandDelete { get => _commandDelete; private set => _commandDelete = value; }
      
        public CommandBase CommandEdit { get => _commandEdit; private set => _commandEdit = value; }

        public CommandBase CommandPickFolder { get => _commandPickFolder; private set => _commandPickFolder = value; }
       
        public CommandBase CommandRebuildIndex => _commandRebuildIndex;

        /// <summary>
        /// Recursively lists files under LocalPath whose extension starts with ".ppt", skips any
        /// full path found in ignore, and maps each key from WithoutExtension to the full path. If
        /// two files give the same key, ToDictionary throws ArgumentException.
        /// </summary>
        private Dictionary<string, string> OfficeFilesInForMapLibraryPathToPptPath(string[] ignore)
        {
            return Directory.GetFiles(Path.LocalPath, "*.ppt*", SearchOption.AllDirectories)
                .Where(file => !ignore.Contains(file))
                .ToDictionary(file => file.WithoutExtension(), file => file);
        }

        /// <summary>
        /// Creates the three path-specific commands. Non-System libraries get real commands bound
        /// to this node; System libraries get empty relay commands, so delete, edit and pick do
        /// nothing.
        /// </summary>
        public void Initialize()
        {
            if (Path.LibraryInstanceType != Model.Library.LibraryInstanceType.System)
            {
                CommandDelete = new Commands.CommandRemoveLibraryPath(this);
                CommandEdit = new Commands.CommandEditLibraryPath(this);
                CommandPickFolder = new Model.Commands.CommandPickFolder(this);
            }
            else
            {
                CommandDelete = new RelayCommand(() => { });
                CommandEdit = new RelayCommand(() => { });
                CommandPickFolder = new RelayCommand(() => { });
            }
        }
    }
}
