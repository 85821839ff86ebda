/*
 * Builds the add-in's settings object. Setting converters run first; then each value becomes a
 * NotifiableObject made by ObjectFactory.CreateSetting from a section, a key and a default. Some
 * values get change handlers that refresh ribbon controls, keep the aggregate tour flags and their
 * member flags in step, or delete paths removed from the library list. Library paths come from the
 * common folder and the configuration file. Colors come from a colors config file, preferring the
 * company library folder over the common folder. LibraryPaths must be filled before the colors are
 * loaded, because color loading looks up the Company path in that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Contribution;
using Pridania.Miriro.Common.Converters_Deprecated;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Colors;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Configuration
{
    /// <summary>
    /// The constructor is the only place where default values, derived values and event handlers
    /// are set up, so a new setting needs both a field and an initialisation step there.
    /// </summary>
    public class Settings
    {
        private readonly NotifiableObject<decimal> _SettingsVersion;
        private readonly NotifiableObject<string> _Mode;
        private readonly NotifiableObject<string> _UpdatedToVersion;
        private readonly NotifiableObject<string> _License;
        private readonly NotifiableObject<bool> _AutoUpdateEnabled;

        private readonly NotifiableObject<bool> _IsShowRefShapeFlag;
        private readonly NotifiableObject<string> _RefShapeInSelection;
        /// <summary>
        /// Holds exactly one converter. The constructor calls Last() on this sequence to read the
        /// latest version, so it must never be empty.
        /// </summary>
        private readonly IEnumerable<ISettingConverter> _converters = new ISettingConverter[] {new SettingConverterToV1(),};
        private readonly NotifiableObject<bool> _IsSmartSlideSelectionAddTimeStamp;
        private readonly NotifiableObject<bool> _IsShowContextMenu;
        private readonly NotifiableObject<bool> _IsShowColorsPane;
        /// <summary>
        /// Only this field among the setting fields is not readonly. The CollectionChanged handler
        /// is attached to the collection that exists at the end of the constructor, so a collection
        /// assigned later through the setter does not get that handler.
        /// </summary>
        private ObservableCollectionEx<LibraryInstancePath> _LibraryPaths;
        /// <summary>
        /// A plain array rather than a NotifiableObject, so replacing or editing the colors raises
        /// no change notification.
        /// </summary>
        private ColorDto[] _Colors;
        private readonly NotifiableObject<bool> _ColorsPane_IsProductTourEnabled;
        private readonly NotifiableObject<bool> _DynamicGrid1_IsProductTourEnabled;
        private readonly NotifiableObject<bool> _DynamicGrid2_IsProductTourEnabled;
        private readonly NotifiableObject<bool> _DynamicGrid3_IsProductTourEnabled;
        private readonly NotifiableObject<bool> _RibbonTour_IsProductTourEnabled;
        private readonly NotifiableObject<bool> _TemplateManager_IsProductTourEnabled;
        private readonly NotifiableObject<bool> _RibbonTourXls_IsProductTourEnabled;
        private readonly NotifiableObject<bool> _ColorsPane_IsShowThemeColor;
        private readonly NotifiableObject<bool> _CanChangeIsShowThemeColor;
        private readonly NotifiableObject<bool> _ColorsPane_IsShowShadeColor;
        private readonly NotifiableObject<bool> _CanChangeIsShowShadeColor;
        private readonly NotifiableObject<bool> _PptTour;
        private readonly NotifiableObject<bool> _XlsTour;
        private readonly NotifiableObject<string> _StylepackageTimestamp;
        private readonly NotifiableObject<int> _LibrarySliderZoom;

        public Settings()
        {
            // convert settings if necessary
            foreach (var s in Settings_Converters())
            {
                // Converters run before any CreateSetting call. The values read below therefore
                // reflect the converted state, and MustRun decides whether each converter does any
                // work.
                if (s.MustRun()) s.Run();
            }
            
            // This section holds the version, mode, license, update, timestamp, zoom and
            // product-tour values. Each default, such as zero for the version or 3 for the slider
            // zoom, applies when CreateSetting has no stored value to supply.
            _SettingsVersion = ObjectFactory.CreateSetting<decimal>("FileVersion", "Version", decimal.Zero);
            _UpdatedToVersion = ObjectFactory.CreateSetting<string>("FileVersion", "FileVersion", String.Empty);
            _Mode = ObjectFactory.CreateSetting<string>("FileVersion", "Mode", "beta");
            _License = ObjectFactory.CreateSetting<string>("FileVersion", "License", String.Empty);
            _AutoUpdateEnabled = ObjectFactory.CreateSetting("FileVersion", "AutoUpdateEnabled", true);
            _StylepackageTimestamp = ObjectFactory.CreateSetting<string>("FileVersion", "StylepackageTimestamp", String.Empty);
            _LibrarySliderZoom =ObjectFactory.CreateSetting<int>("FileVersion", "LibrarySliderZoom",  3);

            _IsShowRefShapeFlag = ObjectFactory.CreateSetting("Ribbon", "IsShowRefShapeFlag", false);
            _RefShapeInSelection = ObjectFactory.CreateSetting<string>("Ribbon", "RefShapeInSelection", ShapeNames.TextBackground);
            _IsSmartSlideSelectionAddTimeStamp = ObjectFactory.CreateSetting("Ribbon", "IsSmartSlideSelectionAddTimeStamp", true);
            _IsShowContextMenu = ObjectFactory.CreateSetting("Ribbon", "IsShowContextMenu", true);
            // The handler ignores both of its arguments and invalidates only the context-menu
            // control, so the ribbon re-queries that control's state after any change.
            _IsShowContextMenu.PropertyChanged +=
                (a, b) => { PridaniaFactory.GetInstance<IRibbonInvalidate>().DoInvalidateControl(new[] { IdConstants.AddInContextMenu }); };
            _IsShowColorsPane = ObjectFactory.CreateSetting("Ribbon", "IsShowColorsPane", true);
            _IsShowColorsPane.PropertyChanged +=
                (a, b) => { PridaniaFactory.GetInstance<IRibbonInvalidate>().DoInvalidateControl(new[] { IdConstants.AddInColorsPane }); };
            
            _ColorsPane_IsProductTourEnabled = ObjectFactory.CreateSetting("FileVersion", "ColorsPane_IsProductTourEnabled", true);
            _DynamicGrid1_IsProductTourEnabled = ObjectFactory.CreateSetting("FileVersion", "DynamicGrid1_IsProductTourEnabled", true);
            _DynamicGrid2_IsProductTourEnabled = ObjectFactory.CreateSetting("FileVersion", "DynamicGrid2_IsProductTourEnabled", true);
            _DynamicGrid3_IsProductTourEnabled = ObjectFactory.CreateSetting("FileVersion", "DynamicGrid3_IsProductTourEnabled", true);
            _RibbonTour_IsProductTourEnabled = ObjectFactory.CreateSetting("FileVersion", "RibbonTour_IsProductTourEnabled", true);
            _TemplateManager_IsProductTourEnabled = ObjectFactory.CreateSetting("FileVersion", "TemplateManager_IsProductTourEnabled", true);
            _RibbonTourXls_IsProductTourEnabled = ObjectFactory.CreateSetting("FileVersion", "RibbonTourXls_IsProductTourEnabled", true);
            _ColorsPane_IsShowThemeColor = ObjectFactory.CreateSetting("Ribbon", "ColorsPane_IsShowThemeColor", true);
            // These two flags are built directly instead of through CreateSetting. They start as
            // true, and GetDefaultColors sets them to false when a company colors config locks the
            // matching display option.
            _CanChangeIsShowThemeColor = new NotifiableObject<bool>(true);
            _ColorsPane_IsShowShadeColor= ObjectFactory.CreateSetting("Ribbon", "ColorsPane_IsShowShadeColor", true);
            _CanChangeIsShowShadeColor = new NotifiableObject<bool>(true);

            // Runs after the converters and stamps the version to the latest converter's
            // LatestVersion, whatever value was read just above.
            SettingsVersion.Value = Settings_Converters().Last().LatestVersion;
            // Must come before the Colors assignment, because GetDefaultColors searches
            // LibraryPaths for a Company entry.
            this.LibraryPaths = GetDefaultLibraryPaths();
            this.Colors = GetDefaultColors();

            // The initial value is the AND of the five PowerPoint tour flags. For example, if only
            // DynamicGrid2 is false, PptTour starts as false. The handler is attached after this
            // line, so building the object does not push that value back down to the five flags.
            _PptTour = new NotifiableObject<bool>(DynamicGrid1_IsProductTourEnabled.Value && DynamicGrid2_IsProductTourEnabled.Value && DynamicGrid3_IsProductTourEnabled.Value && RibbonTour_IsProductTourEnabled.Value && ColorsPane_IsProductTourEnabled.Value);
            this.PptTour.PropertyChanged +=
                delegate(object sender, PropertyChangedEventArgs args)
                {
                    // Setting PptTour writes its value into all five member flags. If the user
                    // switches it on after it started false, every tour, DynamicGrid2 included, is
                    // re-enabled.
                    this.DynamicGrid1_IsProductTourEnabled.Value = this.PptTour.Value;
                    this.DynamicGrid2_IsProductTourEnabled.Value = this.PptTour.Value;
                    this.DynamicGrid3_IsProductTourEnabled.Value = this.PptTour.Value;
                    this.RibbonTour_IsProductTourEnabled.Value = this.PptTour.Value;
                    this.ColorsPane_IsProductTourEnabled.Value = this.PptTour.Value;
                };
            // Works like PptTour but covers only the two spreadsheet tour flags. Its handler
            // copies the new value into both of them.
            _XlsTour = new NotifiableObject<bool>(TemplateManager_IsProductTourEnabled.Value && RibbonTourXls_IsProductTourEnabled.Value);
            this.XlsTour.PropertyChanged +=
                delegate(object sender, PropertyChangedEventArgs args)
                {
                    this.TemplateManager_IsProductTourEnabled.Value = this.XlsTour.Value;
                    this.RibbonTourXls_IsProductTourEnabled.Value = this.XlsTour.Value;
                };

            // The handler closes over observedPaths, the collection present now. knownPaths is a
            // snapshot used to work out which items disappeared.
            var observedPaths = this.LibraryPaths;
            var knownPaths = observedPaths.ToList();
            this.LibraryPaths.CollectionChanged += delegate(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
            {
                if ((args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove) ||
                    (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset))
                {
                    // A Reset event carries no OldItems, so removed items are computed as the
                    // snapshot minus the current contents. For example, with known [A,B,C] and a
                    // collection of [A] after the reset, DeletePath is called on B and C. A Remove
                    // event uses OldItems directly.
                    var removedItems = args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset
                        ? knownPaths.Except(observedPaths).ToList()
                        : args.OldItems.Cast<LibraryInstancePath>().ToList();
                    foreach (var item in removedItems)
                    {
                        item.DeletePath();
                    }
                }
                // The snapshot is refreshed after every event, including Add, so the next Reset is
                // compared against the latest contents.
                knownPaths = observedPaths.ToList();
            };
        }

        private IEnumerable<ISettingConverter> Settings_Converters()
        {
            return this._converters;
        }
        
        public NotifiableObject<decimal> SettingsVersion
        {
            get { return _SettingsVersion; }
        }

        public NotifiableObject<string> Mode
        {
            get { return _Mode; }
        }

        public NotifiableObject<string> UpdatedToVersion
        {
            get { return _UpdatedToVersion; }
        }

        public NotifiableObject<string> License
        {
            get { return this._License; }
        }

        public NotifiableObject<bool> AutoUpdateEnabled
        {
            get { return this._AutoUpdateEnabled; }
        }

        public NotifiableObject<bool> IsShowRefShapeFlag
        {
            get { return _IsShowRefShapeFlag; }
        }

        public NotifiableObject<string> RefShapeInSelection
        {
            get { return _RefShapeInSelection; }
        }

        public NotifiableObject<bool> IsSmartSlideSelectionAddTimeStamp
        {
            get { return _IsSmartSlideSelectionAddTimeStamp; }
        }

        public NotifiableObject<bool> IsShowContextMenu
        {
            get { return _IsShowContextMenu; }
        }

        public NotifiableObject<bool> IsShowColorsPane
        {
            get { return _IsShowColorsPane; }
        }

        public ObservableCollectionEx<LibraryInstancePath> LibraryPaths
        {
            get { return _LibraryPaths; }
            // Replacing the collection here skips the removal handling, and it does not delete
            // paths on the old collection.
            set { _LibraryPaths = value; }
        }

        public ColorDto[] Colors
        {
            get { return _Colors; }
            set
            {
                _Colors = value;
            }
        }

        public NotifiableObject<bool> ColorsPane_IsProductTourEnabled
        {
            get { return this._ColorsPane_IsProductTourEnabled; }
        }

        public NotifiableObject<bool> DynamicGrid1_IsProductTourEnabled
        {
            get { return this._DynamicGrid1_IsProductTourEnabled; }
        }

        public NotifiableObject<bool> DynamicGrid2_IsProductTourEnabled
        {
            get { return this._DynamicGrid2_IsProductTourEnabled; }
        }

        public NotifiableObject<bool> DynamicGrid3_IsProductTourEnabled
        {
            get { return this._DynamicGrid3_IsProductTourEnabled; }
        }

        public NotifiableObject<bool> RibbonTour_IsProductTourEnabled
        {
            get { return this._RibbonTour_IsProductTourEnabled; }
        }

        public NotifiableObject<bool> TemplateManager_IsProductTourEnabled
        {
            get { return this._TemplateManager_IsProductTourEnabled; }
        }

        public NotifiableObject<bool> RibbonTourXls_IsProductTourEnabled
        {
            get { return this._RibbonTourXls_IsProductTourEnabled; }
        }

        public NotifiableObject<bool> ColorsPane_IsShowThemeColor
        {
            get { return this._ColorsPane_IsShowThemeColor; }
        }

        public NotifiableObject<bool> CanChangeIsShowThemeColor
        {
            get { return this._CanChangeIsShowThemeColor; }
        }

        public NotifiableObject<bool> ColorsPane_IsShowShadeColor
        {
            get { return this._ColorsPane_IsShowShadeColor; }
        }

        public NotifiableObject<bool> CanChangeIsShowShadeColor
        {
            get { return this._CanChangeIsShowShadeColor; }
        }

        public NotifiableObject<bool> PptTour
        {
            get { return this._PptTour; }
        }

        public NotifiableObject<bool> XlsTour
        {
            get { return this._XlsTour; }
        }

        public NotifiableObject<string> StylepackageTimestamp
        {
            get { return this._StylepackageTimestamp; }
        }


        public NotifiableObject<int> LibrarySliderZoom
        {
            get { return this._LibrarySliderZoom; }
        }

        /// <summary>
        /// The result always contains the Local common folder entry first. Team entries from the
        /// configuration file follow, and at most one Company entry comes last.
        /// </summary>
        private ObservableCollectionEx<LibraryInstancePath> GetDefaultLibraryPaths()
        {
            var localDefault = new LibraryInstancePath(
                PridaniaFolderConstants.CommonFolderName, 
                Model.Library.LibraryInstanceType.Local, PridaniaFolderConstants.CommonFolderPath);

            var items = new ObservableCollectionEx<LibraryInstancePath> { localDefault };

            var configFiles = PridaniaFactory.GetInstance<ConfigurationFile>();

            // Only the first element with the library section name is used. Any later sections of
            // the same name are ignored.
            var customLibraryElem = configFiles.Configuration
                    .Descendants(LibraryInstancePath.ConfigurationFileSection).FirstOrDefault();

            if(customLibraryElem != null)
            {
                // Descendants walks every nested level, not just direct children. Every element
                // whose local name starts with the custom folder prefix becomes a Team path, and
                // its text content is used as the path.
                foreach (var element in customLibraryElem.Descendants()
                    .Where(a => a.Name.LocalName.StartsWith(PridaniaFolderConstants.CustomFolderName)))
                {
                    items.Add(new LibraryInstancePath(element.Name.LocalName, Model.Library.LibraryInstanceType.Team, element.Value));
                }
            }

            // Reads the same section a second time to look for the company destination element.
            var companyElement = configFiles.Configuration
                .Descendants(LibraryInstancePath.ConfigurationFileSection).FirstOrDefault();
            if (companyElement != null)
            {
                // The name is matched with EqualsIgnoreCaseSafe, and only the first match becomes
                // a Company path.
                var localElement = companyElement.Descendants()
                    .FirstOrDefault(a => a.Name.LocalName.EqualsIgnoreCaseSafe(PridaniaLocalConstants.CompanyDestination));
                if (localElement != null)
                {
                    items.Add(new LibraryInstancePath(localElement.Name.LocalName, Model.Library.LibraryInstanceType.Company, localElement.Value));
                }
            }

            return items;
        }

        /// <summary>
        /// Returns an array that is never null. It is empty when no readable colors file is found.
        /// It also resets and may lock the theme and shade display options.
        /// </summary>
        private ColorDto[] GetDefaultColors()
        {
            var fileSerializer = new FileSerializer();
            var companyPath = this.LibraryPaths.FirstOrDefault(a => a.LibraryInstanceType == Model.Library.LibraryInstanceType.Company);

            // Both options are unlocked on every call, so they stay lock-free unless a company
            // config is actually loaded below.
            this.CanChangeIsShowShadeColor.Value = true;
            this.CanChangeIsShowThemeColor.Value = true;

            // The company colors file takes precedence whenever it exists.
            if (companyPath != null && File.Exists(Path.Combine(companyPath.LocalPath, PridaniaFolderConstants.ColorsConfigFile)))
            {
                var companyConfig = Execute.Call(() =>
                    fileSerializer.Deserialize<ColorConfig>(Path.Combine(companyPath.LocalPath, PridaniaFolderConstants.ColorsConfigFile)),
                    null, Execute.CatchMode.CatchDoNothing);

                if (companyConfig != null)
                {
                    // A loaded company config overrides the user's shade and theme choices and
                    // disables changing them.
                    this.ColorsPane_IsShowShadeColor.Value = companyConfig.ShowShadeColors;
                    this.CanChangeIsShowShadeColor.Value = false;

                    this.ColorsPane_IsShowThemeColor.Value = companyConfig.ShowThemeColors;
                    this.CanChangeIsShowThemeColor.Value = false;
                }
                
                // When the company file exists but deserialization yields null, the result is
                // empty and the options stay unlocked. The common folder file is not consulted as
                // a fallback in that case.
                return companyConfig?.Colors ?? Enumerable.Empty<ColorDto>().ToArray();
            }

            // Reached only when there is no Company path or no colors file in it. The
            // common-folder file supplies colors but never locks the display options.
            if (File.Exists(Path.Combine(PridaniaFolderConstants.CommonFolderPath, PridaniaFolderConstants.ColorsConfigFile)))
            {
                return Execute.Call(() =>
                       fileSerializer.Deserialize<ColorConfig>(Path.Combine(
                           PridaniaFolderConstants.CommonFolderPath,
                           PridaniaFolderConstants.ColorsConfigFile)),
                       null, Execute.CatchMode.CatchDoNothing)?.Colors
                       ?? Enumerable.Empty<ColorDto>().ToArray();
            }

            // Neither file exists, so an empty array is returned.
            return Enumerable.Empty<ColorDto>().ToArray();
        }
    }
}
