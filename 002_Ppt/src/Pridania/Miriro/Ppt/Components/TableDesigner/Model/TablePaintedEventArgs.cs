/*
 * Event data with no members beyond those inherited from EventArgs.
 */
using System;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    public class TablePaintedEventArgs : EventArgs
    {
    }
}
