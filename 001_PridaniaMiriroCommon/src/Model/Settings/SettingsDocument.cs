using System;

namespace Pridania.Miriro.Common.Model.Settings
{
    using System.Linq;
    using Configuration;
    using Data;
    using Extensions;
    using Infrastructure.Commands;
    using License;
    using Library.Commands;
    using Model.Settings.Commands;
    using Patterns;
    using Properties;
    using Utils;
    using Base;
    using Infrastructure;
    using License.ServiceModels.Requests;

    /// <summary>
    /// Root of the settings tree; its direct children are the sections added at the end of the
    /// constructor.
    /// </summary>
    public class SettingsDocument : PridaniaTreeNode, ISettingsDocument
    {
        public SettingsDocument()
            : base(new Annotation("Settings"))
        {
            // No comparer is set for this node, so the sections are not reordered by one and keep
            // the order they are added in.
            SortingComparer = null;

            // One Settings instance is fetched and shared by all bound nodes below, so every
            // toggle edits the same configuration object.
            var settings = PridaniaFactory.GetInstance<Configuration.Settings>();
            SettingsSection sectionContentLibrary, sectionSupport;

            var sectionGeneralSubGeneral = new SettingsSection("General");
            
            // The second argument becomes the section's help URL, which SettingsSection wraps in
            // its help command.
            sectionContentLibrary = new SettingsSection("Content Library",
                "https://wiki.example/presentationlibrary/index.php");
            
            var sectionGeneralSub = new SettingsSection("Help");
            sectionSupport = new SettingsSection("System");

            // Each SettingsNodeOnOff stores the settings object it is given, not a copy; the two
            // colour toggles also pass a CanChange flag as their IsEnabled. The example text for
            // the timestamp toggle is built once, so its timestamp shows the moment the document
            // was created.
            sectionGeneralSubGeneral.AddNodeRange(new PridaniaTreeNode[]
            {
                new SettingsNodeSubsection("PowerPoint"),

                new SettingsNodeOnOff("Product Tour",
                    string.Empty,
                    settings.PptTour),

                new SettingsNodeOnOff("Excel Product Tour",
                    string.Empty,
                    settings.XlsTour),

                new SettingsNodeButton(new CommandStartProductTour()),

                new SettingsNodeSubsection("File"),

                new SettingsNodeOnOff("Show Flex in context menu", 
                    "When enabled, the Flex menu entry is visible in PowerPoint's context menu. Otherwise, only the Flex tab is showing the Flex functions.",
                    settings.IsShowContextMenu),

                new SettingsNodeOnOff("Show Theme and Standard colors pane", 
                    "When enabled, the Theme and Standard colors pane is shown below the PowerPoint main interface.",
                     settings.IsShowColorsPane),

                new SettingsNodeOnOff("Show Theme colors", 
                    "When enabled, the Theme colors are shown in the PRIDANIA color pane; when disabled, theme colors will be hidden from the color pane.",
                     settings.ColorsPane_IsShowThemeColor,
                     settings.CanChangeIsShowThemeColor),
                
                new SettingsNodeOnOff("Show Shade colors", 
                    "When enabled, the Shade colors are shown in the PRIDANIA color pane; when disabled, shade colors will be hidden from the color pane.",
                     settings.ColorsPane_IsShowShadeColor,
                     settings.CanChangeIsShowShadeColor),

                new SettingsNodeEnumeration(
                        settings.RefShapeInSelection,
                        "Show reference shape in Selection Pane",
                        "When 'Selection mode' is enabled or Increment is selected, should the First or Last slide be marked as reference ",
                        new[] {"First slide","Last slide"}),

                new SettingsNodeOnOff("Show reference shape", 
                    "When enabled, a 'Reference Slide' indicator is shown in the color picker and the selection pane.",
                     settings.IsShowRefShapeFlag),

                new SettingsNodeOnOffWithExampleText(
                    "Add user id and ISO8601Timestamp on slide selection",
                    "When enabled, save a list of the user's name and the selection timestap together with the selected slides.",
                    settings.IsSmartSlideSelectionAddTimeStamp,
                    "Selection example: "+ DateTimeExtensions.GetISO8601Timestamp()+";;;;",
                    "When enabled selection example will be here."),

                new SettingsNodeSubsection("Style Package"), 

                new SettingsNodeButton(
                    new CommandDownloadStylePackage(),
                    settings.StylepackageTimestamp)
            });

            // The add-path button comes first, then the node that lists every configured library
            // path.
            sectionContentLibrary.AddNode(new SettingsNodeButton(new CommandAddTeamLibraryPath()));
            // The live ObservableCollection is passed in; SettingsNodeLibraryPaths subscribes to
            // its CollectionChanged, so paths added or removed later update the tree.
            sectionContentLibrary.AddNode(new SettingsNodeLibraryPaths(PridaniaFactory.GetInstance<Configuration.Settings>().LibraryPaths));
         
            var settingsUpdateNode = new SettingsUpdateNode();
            // The about section and the update node share the same IsUpdateAvailable object, so a
            // change found by the update node also reaches the section.
            var sectionAboutGeneral = new SettingsSectionAbout("About", settingsUpdateNode.IsUpdateAvailable);

            sectionAboutGeneral.AddNodeRange(new PridaniaTreeNode[]
            {
                new SettingsNodeSubsection("Version"),

                new SettingsNodeLabel("Version", string.Empty, $"v{Properties.Settings.Default.ProductVersion}"),

                settingsUpdateNode,

                new SettingsNodeOnOff("Automatic update", "Check periodically for updates",  settings.AutoUpdateEnabled),

                new SettingsNodeLabel("Copyright", string.Empty, $"SOLLAVEL - PRIDANIA {DateTime.UtcNow.Year}"),

                new SettingsNodeButton(
                    new CommandSettingsOpenLink(
                        Properties.Settings.Default.DownloadUri,
                        new Annotation("PRIDANIA MiriRo Website", "PRIDANIA MiriRo Website", "")), "Product Website"),
                
                new SettingsNodeSubsection("License"),

                new SettingsNodeLicenseKey(),

                new SettingsNodeLabel("License Expiration", string.Empty, PridaniaFactory.GetInstance<LicenceIntegrity>().Expired.ToShortDateString()),

                new SettingsNodeButton(new CommandShowLicensePane("Request/Activate License"))
            });

            sectionGeneralSub.AddNodeRange(new PridaniaTreeNode[]
            {
                new SettingsNodeButton(new CommandSettingsOpenLink(
                    "https://wiki.example/miriro/index.php",
                    new Annotation(
                        "PRIDANIA MiriRo Website",
                        "PRIDANIA MiriRo Website",
                        "")), "User Guide Help"),
                
                new SettingsNodeButton(new CommandOpenUserGuide(), "Quick start guide"),

                new SettingsNodeButton(new CommandSendEmailLogFiles(), "Level I support request")
            });

            // The system section lists diagnostic text as compact label rows, one per summary
            // line.
            sectionSupport.AddNode(new SettingsNodeSubsection("System"));
            
            // Each summary line becomes a narrow label: the first colon-split piece, with trailing
            // spaces trimmed, is the name, and the last piece, with leading spaces trimmed, is the
            // value. For example, "CLR : 4.0" gives the name "CLR" and the value "4.0".
            var assembliesReferenced = Analytics.CurrentSystem.SummaryStringExceptLoadedAssemblies()
                .SplitByNewLineWithR().Select(line => new SettingsNodeLabelNarrow(line.SplitByColon().First().TrimEnd(), string.Empty, line.SplitByColon().Last().TrimStart()));

            sectionSupport.AddNodeRange(assembliesReferenced);

            sectionSupport.AddNode(new SettingsNodeSubsection("Referenced Assemblies"));

            // The same line-to-label mapping is applied to the second summary string; it appears
            // after the "Referenced Assemblies" heading.
            var assembliesLoaded = Analytics.CurrentSystem.SummaryStringLoadedAssemblies()
                .SplitByNewLineWithR().Select(line => new SettingsNodeLabelNarrow(line.SplitByColon().First().TrimEnd(), string.Empty, line.SplitByColon().Last().TrimStart()));

            sectionSupport.AddNodeRange(assembliesLoaded);

            sectionSupport.AddNode(new SettingsNodeSubsection("Statistics"));

            // The add-in's loading time is captured once through TimeSpan-style ToString and shown
            // as plain text.
            sectionSupport.AddNode(new SettingsNodeLabelNarrow("Loading time", string.Empty, PridaniaFactory.GetInstance<IPridaniaAddin>().LoadingTimeElapsed.ToString()));

            sectionSupport.AddNode(new SettingsNodeSubsection("Development"));
           
            // The allowed values are the names of the two ExecutionMode members, so the stored
            // string must match an enum name exactly.
            sectionSupport.AddNode(new SettingsNodeEnumeration(
                settings.Mode,
                "Development mode", 
                string.Empty,
                new[] {nameof(ExecutionMode.Default), nameof(ExecutionMode.Debug)}));

            // This order is the order the sections appear in the tree.
            AddNodeRange(new[] {sectionGeneralSubGeneral, sectionContentLibrary, sectionAboutGeneral, sectionGeneralSub, sectionSupport});
        }

        /// <summary>
        /// Starts as null and can only be set by this class or subclasses; the constructor never
        /// assigns it.
        /// </summary>
        public string HelpLink { get; protected set; } = null;
    }
}
