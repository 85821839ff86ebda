/*
 * Supplies the callout for a selected table-designer column, plus a map of shape actions keyed by
 * element tag. The callout factory takes the shape the table observer last recorded under the
 * grid-column tag. It then searches the active slide's tables for the column whose adorner bounds
 * that shape and wraps it in a ColumnCallout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

using Pridania.Miriro.Ppt.Components.TableDesigner.Callouts;

using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Base.UI;

[Callout("Column Type", 0, -20, HorizontalAlignment.Center, VerticalAlignment.TopOuter, CalloutSizeMode.AutoSizeKeepMinimum, CalloutTitleMode.ShowTitleBar)]
internal sealed class ColumnCalloutFactory : CalloutDefinition
{
    /// <summary>
    /// Returning false keeps this callout from appearing when nothing is selected.
    /// </summary>
    internal override bool ShowsOnEmptySelection()
    {
        return false;
    }

    internal override ICalloutControl CreateCallout()
    {
        PridaniaFactory.GetInstance<SelectionService>().Selection();

        var objTable = PridaniaFactory.GetInstance<TableService>();
        Column column;

        // FirstOrDefault over the key-value pairs yields a default pair when there is no
        // grid-column entry, so shape is then the key type's default.
        var shape = PridaniaFactory.GetInstance<TableObserver>().LastSelection.FirstOrDefault(p => p.Value == PridaniaPptElementTags.GridColumn).Key;
        // The first table holding a matching column wins; if no table matches, the factory returns
        // null.
        foreach (var table in objTable.ActiveSlideTables.AllItems())
        {
            column = table.Columns.FirstOrDefault(e => e.Adorner.IsBoundingShapeEqual(shape));
            if (column != null)
            {
                return new ColumnCallout(column);
            }
        }

        return null;
    }
}

internal sealed class ShapeActionRegistry
{
    internal static Dictionary<String, Action<Microsoft.Office.Interop.PowerPoint.Shape, Object, String>> Actions =
        new Dictionary<String, Action<Microsoft.Office.Interop.PowerPoint.Shape, Object, String>>();

    /// <summary>
    /// The static constructor fills the map once before first use; Dictionary.Add throws if the
    /// same tag is registered twice.
    /// </summary>
    static ShapeActionRegistry()
    {
        Actions.Add(PridaniaPptElementTags.Fill, ShapeActionRegistry.FillColor);
    }

    private static void FillColor(Microsoft.Office.Interop.PowerPoint.Shape obj, Object color, String type) { }
}
