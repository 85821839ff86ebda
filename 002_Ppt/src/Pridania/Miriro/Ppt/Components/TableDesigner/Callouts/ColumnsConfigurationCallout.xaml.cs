/*
 * Code-behind of a callout window whose data context is a ColumnsConfiguration built from the
 * table's columns. The window keeps itself just above the table's bounding shape. It repositions
 * whenever its size changes and disposes the configuration when the window closes.
 */
using System.Drawing;
using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;
using Table = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Table;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Callouts
{
    /// <summary>
    /// Callout above a table with the configuration of each column: type, format, rules, resize lock, delete
    /// </summary>
    public partial class ColumnsConfigurationCallout
    {
        private readonly Table _table;
        private readonly ColumnsConfiguration _configuration;

        public ColumnsConfigurationCallout(int hWnd, string frameClass, Table table) : base(hWnd, frameClass)
        {
            InitializeComponent();
            _table = table;
            _configuration = new ColumnsConfiguration(table.Columns.AllItems(), table);
            DataContext = _configuration;
            this.DockInActiveWindow(false);
            // Top depends on ActualHeight, so the position is recomputed whenever the rendered
            // size changes.
            SizeChanged += (sender, args) => SetMenuPosition();
            Closed += (sender, args) => _configuration.Dispose();
            // Initial placement; before layout ActualHeight can still be 0, which the SizeChanged
            // handler then corrects.
            SetMenuPosition();
        }

        /// <summary>
        /// Places the callout right above the table
        /// </summary>
        public void SetMenuPosition()
        {
            Shape shape = _table.Adorner.BoundingShape;
            // The bounding shape's rectangle goes from slide points to screen pixels, then to
            // device-independent units for WPF.
            RectangleF bounds = PridaniaFactory.GetInstance<Application>().ActiveWindow
                .PointsToScreenPixels(shape.Left, shape.Top, shape.Width, shape.Height).ConvertPixelsToDIPixels();
            Left = bounds.Left;
            // The callout's bottom edge meets the table's top edge.
            Top = bounds.Top - ActualHeight;
        }
    }
}
