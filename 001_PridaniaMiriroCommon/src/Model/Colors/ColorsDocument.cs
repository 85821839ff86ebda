/*
 * Keeps the colours pane palette group in step with PowerPoint: property changes reset the current
 * palette, ShowColors refreshes it for the current slide, and selection changes recompute which
 * palette entries are checked. PaletteGroup must be assigned before any of these run.
 */
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model.Data;
using System;
using System.ComponentModel;
using System.Linq;
using Ppt = Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Colors
{
    public partial class ColorsDocument : ModelBase, IDisposable
    {
        private PaletteGroup paletteGroup;

        public PaletteGroup PaletteGroup
        {
            get { return this.paletteGroup; }
            set { this.paletteGroup = value; }
        }

        private void properties_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PaletteGroup.ResetCurrentPalette();
        }

        public void ShowColors()
        {
            PaletteGroup.UpdateCurrentSlide();
        }

        private void Application_SelectionChange(Microsoft.Office.Interop.PowerPoint.Selection colorChangedEventArgs)
        {
            // Clearing first means an empty or multi-shape selection leaves nothing checked; only
            // exactly one selected shape gets matched.
            PaletteGroup.ResetIsChecked(null);

            var selection = Pridania.Miriro.Common.PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().SelectedShapes().ToArray();
            if (selection.Length == 1)
            {
                PaletteGroup.UpdateIsChecked(selection.First());
            }
        }
    }
}
