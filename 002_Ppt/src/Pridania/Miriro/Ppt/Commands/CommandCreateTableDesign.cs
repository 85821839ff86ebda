/*
 * Library command that creates a table design on the active slide from a library design item or,
 * when built without one, from the host's default table layout. It renders a table from a clone of
 * that layout, either at the selected shape's position, replacing that shape, or below the title
 * placeholder. It then turns on the summary and final separator, attaches a template data provider
 * and adds a column for each template header. Finally it shows the default-layout pane instead of
 * the selected-table pane, registers the table and enters template design mode.
 */
using System.Linq;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Data;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms.Library;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.PridaniaMath;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.UI;
using Pridania.Miriro.Ppt.Base.Panes;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Components.TableDesigner.Converter;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Panes;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;
using Microsoft.Office.Interop.PowerPoint;
using Column = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Column;
using Selection = Microsoft.Office.Interop.PowerPoint.Selection;

namespace Pridania.Miriro.Ppt.Commands
{
    public class CommandCreateTableDesign : CommandBase, ICommandEditTableDesign
    {
        private readonly LibraryItemTableDesign _item;

        /// <summary>
        /// The parameterless constructor leaves Design null, and ExecuteCore treats that as
        /// creating a new design from the default layout.
        /// </summary>
        public CommandCreateTableDesign() : this(null)
        {
        }

        public CommandCreateTableDesign(LibraryItemTableDesign design) : base(
            new Annotation("UI.Tooltip.CreateDesign"),
            PridaniaUiImageUtlConstants.CreateDesign)
        {
            _item = design;
        }

        public LibraryItemTableDesign Design => _item;

        protected override void ExecuteCore(object value)
        {
            PridaniaPptTableLayout layout = Design != null
                ? LibraryItemTableDesignConverter.ConvertToLegacy(Design)
                : PridaniaFactory.GetInstance<PridaniaPptServiceHost>().TableDefaultLayout;
            bool isNew = Design == null;
            int slideId = PridaniaFactory.TryGetInstance<PresentationService>()
                .TryGetActiveSlideId(PridaniaFactory.GetInstance<Application>(), true);
            Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            // Text selections count too; the null-conditional on the second test covers a null
            // selection, since && already guards the first test.
            bool hasSelectedShape = selection != null && selection.Type == PpSelectionType.ppSelectionShapes ||
                         selection?.Type == PpSelectionType.ppSelectionText;
            RectF bounds = GetBounds(slideId, selection, hasSelectedShape);
            TableSlideRenderer designBuilder = new TableSlideRenderer();
            // All following steps use this clone, so IsNew is written to the copy and not to
            // layout.
            PridaniaPptTableLayout clone = layout.Clone();
            clone.IsNew = isNew;
            var table = designBuilder.CreateTableWithLayout(slideId, bounds.Left, bounds.Top, bounds.Width,
                bounds.Height, clone,
                PridaniaFactory.GetInstance<PresentationService>().ActivePresentation, true);
            table.GetTable().Summary.Visible = true;
            table.GetTable().Final.ShowFinalSeperator = true;
            table.GetTable().TableType = TableType.Design;
            // GetBounds placed the table at this shape's left, top and height, so the first
            // selected shape is removed to leave the table in its place.
            if (hasSelectedShape)
            {
                selection.ShapeRange[1].Delete();
            }

            IPridaniaTaskPane pane =
                PridaniaFactory.GetInstance<TaskPaneService>().Pane<SelectedTablePane2>(
                    ensureExistence: true);
            IPridaniaTaskPane defaultLayoutPane =
                PridaniaFactory.GetInstance<TaskPaneService>().Pane<SelectedDefaultLayoutPane2>(
                    ensureExistence: true);
            defaultLayoutPane.Pane.Visible = true;
            pane.Pane.Visible = false;
            table.GetTable().Adorner.BoundingShape.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
            DataProvider dataProvider = new TemplateDataProvider();
            // The template data provider is attached at index 0 before any columns are built,
            // because the headers below come from this provider's Columns2.
            table.GetTable().SetDataProvider(dataProvider, 0);
            TemplateDataProviderColumnConverter templateDataProviderColumnConverter =
                new TemplateDataProviderColumnConverter();
            foreach (TemplateDataProviderColumnConverter.TemplateDataHeader templateDataHeader in
                templateDataProviderColumnConverter.ConvertColumns(dataProvider.Columns2()))
            {
                // FirstOrDefault yields null when no layout column has a matching
                // ModelColumnTypeName, and that null is passed to AddColumn as is.
                PridaniaPptTableLayoutColumn column = clone.Columns.FirstOrDefault(e =>
                    e.ModelColumnTypeName == templateDataHeader.ModelColumnTypeName);
                designBuilder.AddColumn(table.GetTable(), slideId, templateDataHeader.Origin,
                    templateDataHeader.ColumnType, column);
            }

            // After all columns exist, each column's bounding shape takes the width stored in its
            // layout, overriding the width it was created with.
            foreach (Column item in table.GetTable().Columns.AllItems())
            {
                item.Adorner.BoundingShape.Width = item.Layout.Width;
            }

            designBuilder.AddExistingTable(table.GetTable());
            PridaniaFactory.GetInstance<TableObserver>().DetectChanges(TableChangeRequest.ModelChanged, table.GetTable());
            PridaniaFactory.GetInstance<TableService>().ActivateTemplateDesignMode();
            (defaultLayoutPane as SelectedDefaultLayoutPane2).SetLayout(table.GetTable(), clone, Design);
            PridaniaFactory.GetInstance<Application>().NewUndoEntryLog("UI.Message.CreateDesign");
            PridaniaLibraryFormNew.HideDialog();
        }

        /// <summary>
        /// Computes the table's starting rectangle. With a selected shape it copies that shape's
        /// left, top and height; otherwise it places the table 0.5 cm below the title placeholder,
        /// or at a fixed 0.7 cm by 2 cm corner when the slide has no title. The width always starts
        /// at 1 cm. For example, a title at top 20 with height 40 gives Top = 60 plus
        /// 0.5f.CentimeterToPoints().
        /// </summary>
        private RectF GetBounds(int slideId, Selection selection, bool hasSelectedSthng)
        {
            Shape shape = PridaniaFactory.TryGetInstance<PresentationService>().ActivePresentation.FindSlide(slideId)
                .GetPlaceholder(PpPlaceholderType.ppPlaceholderTitle);
            RectF rectF = new RectF();
            if (hasSelectedSthng)
            {
                // Only the first shape of the selection is used, the same single shape that
                // ExecuteCore deletes.
                rectF.Left = selection.ShapeRange[1].Left();
                rectF.Top = selection.ShapeRange[1].Top();
                rectF.Width = 1f.CentimeterToPoints();
                rectF.Height = selection.ShapeRange[1].Height();
            }
            else
            {
                if (shape != null)
                {
                    rectF.Left = shape.Left;
                    rectF.Top = shape.Top + shape.Height + 0.5f.CentimeterToPoints();
                }
                else
                {
                    rectF.Left = 0.7f.CentimeterToPoints();
                    rectF.Top = 2f.CentimeterToPoints();
                }

                rectF.Width = 1f.CentimeterToPoints();
                // Without a selected shape the height is fixed at 12.6 cm, whatever the slide
                // size.
                rectF.Height = 12.6f.CentimeterToPoints();
            }

            return rectF;
        }
    }
}
