using System;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    public class TablePaintedEventArgs : EventArgs
    {
        public TablePaintedEventArgs(TablePaintMode paintMode)
        {
            PaintMode = paintMode;
        }

        public TablePaintMode PaintMode { get; private set; }
    }
}
