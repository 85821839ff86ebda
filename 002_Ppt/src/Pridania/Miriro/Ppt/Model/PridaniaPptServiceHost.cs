/*
 * Holds the PowerPoint Application and the add-in's LibraryHost, together with two switch flags
 * and factory methods for log proxies. Constructing the host also ensures that the temp folder
 * exists. LoadDefaultLayout looks up the "Default.design" table design in the local library
 * instance. If the design is missing, it reloads the library; if the design is still missing, it
 * restores the design from embedded resources and reloads again. The design is then converted to
 * the legacy layout type. TableDefaultLayout runs this whole lookup on every read, and Dispose
 * disposes the library host.
 */
using System;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Library;
using Microsoft.Office.Interop.PowerPoint;
using Ppt = Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using sdPrinting = System.Drawing.Printing;
using System.IO;
using Pridania.Miriro.Common.Infrastructure;
using Pridania.Miriro.Common.Analytics;
using System.Runtime.CompilerServices;
using Pridania.Miriro.Ppt.Model;
using Pridania.Miriro.Common.Events;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;
using Pridania.Miriro.Ppt.Components.TableDesigner.Converter;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;
using Pridania.Miriro.Ppt.Properties;

namespace Pridania.Miriro.Ppt.Model
{
    public class PridaniaPptServiceHost : IDisposable
    {
        /// <summary>
        /// Backs DetectChangesEnabled, which returns and stores it unchanged, so that property
        /// reads true from construction on.
        /// </summary>
        private bool _detectChangesDisabled = true;
        private bool _selectionServiceEnabled = true;

        Microsoft.Office.Interop.PowerPoint.Application _application;

        readonly LibraryHost _libraryHost;

        public PridaniaPptServiceHost(Microsoft.Office.Interop.PowerPoint.Application application)
        {
            SetApplication(application);

            _libraryHost = new LibraryHost(LibraryLoaderOptions.ReverseDetectionForPowerPoint);

            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(PridaniaFolderConstants.TempFolderPath))
            {
                Directory.CreateDirectory(PridaniaFolderConstants.TempFolderPath);
            }
        }

        public void Dispose()
        {
            this.LibraryHost.SafeDispose();
        }

        /// <summary>
        /// Tries up to three times: against the tree already loaded, after reloading it from disk,
        /// and after RestoreDefaultDesign has written the resource files.
        /// </summary>
        public PridaniaPptTableLayout LoadDefaultLayout()
        {
            // First throws InvalidOperationException when no instance is of the Local type.
            var localInstance = this.LibraryHost.Instances.First(li => li.LibraryPath.LibraryInstanceType == LibraryInstanceType.Local);

            // Fetch default layout
            var design = localInstance.TableDesigns.AllChildrenOfType<LibraryItemTableDesign>().FirstOrDefault(n => n.Name == "Default.design");
            if (design == null)
            {
                (new LibraryLoader()).Reload(localInstance.TableDesigns);
                design = localInstance.TableDesigns.AllChildrenOfType<LibraryItemTableDesign>().FirstOrDefault(n => n.Name == "Default.design");
                if (design == null)
                {
                    RestoreDefaultDesign();
                    (new LibraryLoader()).Reload(localInstance.TableDesigns);
                    design = localInstance.TableDesigns.AllChildrenOfType<LibraryItemTableDesign>().FirstOrDefault(n => n.Name == "Default.design");
                }
            }

            // convert design to layout
            return LibraryItemTableDesignConverter.ConvertToLegacy(design);
        }

        /// <summary>
        /// Overwrites or creates the default design's files in GridDesignsPath, then regenerates
        /// its presentation from the design's own column names.
        /// </summary>
        public void RestoreDefaultDesign()
        {
            // Copy resource for Templates and Layout
            ResourceExtensions.ExportResourceFile(typeof(ThisAddIn).Assembly, "Pridania.Miriro.Ppt.Components.TableDesigner.Templates.IxraTra Classic.xml", Path.Combine(PridaniaFolderConstants.GridDesignsPath, "Default.design.mlib"), false);
            ResourceExtensions.ExportResourceFile(typeof(ThisAddIn).Assembly, "Pridania.Miriro.Ppt.Components.TableDesigner.Templates.IxraTra Classic (Default).pptx", Path.Combine(PridaniaFolderConstants.GridDesignsPath, "Default.design.pptx"), false);

            // the design's presentation, drawn from the template as saving a design draws it: one column of each kind the template names
            var localInstance = this.LibraryHost.Instances.First(li => li.LibraryPath.LibraryInstanceType == LibraryInstanceType.Local);
            (new LibraryLoader()).Reload(localInstance.TableDesigns);
            // First rather than FirstOrDefault, so a design that is still absent after the export
            // throws here.
            var design = localInstance.TableDesigns.AllChildrenOfType<LibraryItemTableDesign>().First(n => n.Name == "Default.design");
            var layout = design.NewLayout();
            // Each column gets a 2 cm width, converted to points, and a model type name built from
            // TextboxColumn's namespace plus the kind; a kind "TextboxColumn" therefore yields
            // that namespace followed by ".TextboxColumn".
            layout.Columns.AddRange(design.ColumnNames.Select(kind => new PridaniaPptTableLayoutColumn
            {
                Name = kind,
                ModelColumnTypeName = typeof(TextboxColumn).Namespace + "." + kind,
                Width = FloatExtensions.CentimeterToPoints(2),
            }));
            // The temporary presentation exists only for rendering and is disposed right after the
            // pptx is written.
            using (var presentation = PresentationWrapper.Create())
            {
                layout.CreatePptx(presentation, design.BackPptFile(), false);
            }
        }

        public bool DetectChangesEnabled
        {
            get
            {
                return this._detectChangesDisabled;
            }
            set
            {
                _detectChangesDisabled = value;
            }
        }

        public bool SelectionServiceEnabled
        {
            get
            {
                return this._selectionServiceEnabled;
            }
            set
            {
                _selectionServiceEnabled = value;
            }
        }

        public Microsoft.Office.Interop.PowerPoint.Application Application
        {
            get { return _application; }
        }

        private void SetApplication(Microsoft.Office.Interop.PowerPoint.Application application)
        {
            _application = application;
        }

        public LibraryHost LibraryHost
        {
            get { return _libraryHost; }
        }

        /// <summary>
        /// Each read repeats the lookup and the conversion, and may reload the library or restore
        /// files, so two reads give two separate layout objects.
        /// </summary>
        public PridaniaPptTableLayout TableDefaultLayout
        {
            get
            {
                return this.LoadDefaultLayout();
            }
        }


        /// <summary>
        /// CallerMemberName fills caller with the calling member's name; each call creates a new
        /// proxy over the factory's IPridaniaLog.
        /// </summary>
        public PridaniaLogProxy Logger(String modul = "", [CallerMemberName] String caller = "")
        {
            return new PridaniaLogProxy(PridaniaFactory.GetInstance<IPridaniaLog>(), modul, caller);
        }

        /// <summary>
        /// Uses the type's short Name as the module; caller has no CallerMemberName here and must
        /// be passed explicitly.
        /// </summary>
        public PridaniaLogProxy Logger(Type modul, String caller)
        {
            return Logger(modul.Name, caller);
        }

        public PridaniaLogProxy LoggerCreateLocal(String modul, [CallerMemberName] String caller = "")
        {
            return new PridaniaLogProxy(PridaniaFactory.GetInstance<IPridaniaLog>(), modul, caller, true);
        }

        /// <summary>
        /// A null comment becomes an empty string; otherwise its ToString text is passed before the
        /// caller name.
        /// </summary>
        public PridaniaLogProxy LoggerWithComment(String modul, object comment = null, [CallerMemberName] String caller = "")
        {
            return new PridaniaLogProxy(PridaniaFactory.GetInstance<IPridaniaLog>(), modul, comment != null ? comment.ToString() : String.Empty, caller);
        }
    }
}
