/*
 * Creates table-designer Column objects for a Table, each inside a logging scope opened on the
 * service host. Three methods instantiate a caller-supplied Column type by reflection, each
 * passing a different fixed constructor argument list. CreateColumnForData instead picks a
 * concrete column class itself: first by matching the column data name against
 * ShapeColumnKeywords, then by testing the data header of the range's last column in a fixed
 * order, with ShapeColumn as the fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Model;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

internal static class TableColumnFactory
{
    /// <summary>
    /// Matched case-insensitively as substrings of columnDataName in CreateColumnForData; e.g.
    /// "Project Calendar" contains "calendar" and yields a ShapeColumn whatever its data header
    /// says. The list is a shared mutable field, so edits affect all later calls.
    /// </summary>
    internal static List<string> ShapeColumnKeywords =
        new List<string>() { "calendar", "Kalender", "calendrier", "compañero", "calendario" };

    /// <summary>
    /// Create new column relied on the given information in the boundle range and parameter. 
    /// </summary>
    public static Column CreateColumnFromShape(Table table, int rangeStartCol, int rangeEndCol, string columnDataName, Type classType, Shape shape)
    {
        Column column = null;
        // classType must not be null, since its Name is read for the log comment before
        // construction.
        using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment("ColumnFactory:GetColumn", classType.Name))
        {
            // classType needs a public constructor accepting (Table, int, int, string, Shape, plus
            // a sixth reference-type parameter that receives null) and must derive from Column;
            // otherwise Activator or the cast throws.
            column = (Column)Activator.CreateInstance(classType,
                new object[] { table, rangeStartCol, rangeEndCol, columnDataName, shape, null });

        }
        return column;
    }

    public static Column CreateLayoutColumn(Table table, Single leftTab, Single width, Single height, int rangeStartCol, int rangeEndCol,
        string columnDataName, Type classType, PridaniaPptTableLayoutColumn tableLayoutColumn)
    {
        // Checked up front so a null type fails with ArgumentNullException before any logging or
        // lookup.
        if (classType == null)
        {
            throw new ArgumentNullException("classType");
        }

        Column column = null;
        using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment("ColumnFactory:GetColumn", columnDataName))
        {
            // rangeEndCol must be a valid index into table.DataProvider.Columns2(), because this
            // lookup runs before the column is built.
            DataHeader dataHeader = table.DataProvider.Columns2()[rangeEndCol];
            // The constructor must take (Table, float, float, int, int, string,
            // PridaniaPptTableLayoutColumn); height is not passed to it.
            column = (Column)Activator.CreateInstance(classType,
                new object[] { table, leftTab, width, rangeStartCol, rangeEndCol, columnDataName, tableLayoutColumn });
            // A height of 0 leaves the adorner as the constructor set it; any other value is
            // handed to column.Adorner.SetWidth.
            if (0 != height)
            {
                column.Adorner.SetWidth(height);
            }
        }
        return column;
    }

    public static Column CreateColumnOfType(Table table, float leftTab, float firstColumnWidth, int rangeStartCol, int rangeEndCol,
        string columnDataName, Type classType)
    {
        Column column = null;
        using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment("ColumnFactory:GetColumn", columnDataName))
        {
            DataHeader dataHeader = table.DataProvider.Columns2()[rangeEndCol];
            // Same reflective creation with a six-argument constructor and no layout column.
            column = (Column)Activator.CreateInstance(classType,
                new object[] { table, leftTab, firstColumnWidth, rangeStartCol, rangeEndCol, columnDataName });
        }
        return column;
    }
    /// <summary>
    /// Create new Column object based on the column at the given parameter position.
    /// </summary>
    public static Column CreateColumnForData(Table table, float leftTab, float width, int rangeStartCol,
        int rangeEndCol, string columnDataName, PridaniaPptTableLayoutColumn tableLayoutColumn)
    {
        Column column = null;
        using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment("ColumnFactory:GetColumn", columnDataName,
            "PRIDANIA should create the column using it's appropriate column type"))
        {
            // The header of the last column in the range, not the first, decides the column class
            // below.
            DataHeader dataHeader = table.DataProvider.Columns2()[rangeEndCol];

            // Both sides are lowercased before the substring test; a null columnDataName throws
            // here.
            bool isCalendar = ShapeColumnKeywords.Any(
                delegate (string x) { return columnDataName.ToLower().Contains(x.ToLower()); });

            if (isCalendar)
            {
                column = new Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal.ShapeColumn(table, leftTab, width,
                    rangeStartCol, rangeEndCol, columnDataName, tableLayoutColumn);
            }
            else
            {
                // Tests run in this order: progress, date or date-time, number, text, bool or
                // checkbox, RAG, trend; a header matching several gets the first class that
                // applies.
                if (dataHeader.IsProgressDataColumn())
                {
                    column = new Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal.HarveyBallColumn(table, leftTab, width,
                        rangeStartCol, rangeEndCol, columnDataName, tableLayoutColumn);
                }
                else
                {
                    if (dataHeader.IsDateTimeTypeDataColumn() || dataHeader.IsDateDataColumn())
                    {
                        column = new Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal.DateColumn(table, leftTab, width,
                            rangeStartCol, rangeEndCol, columnDataName, tableLayoutColumn);
                    }
                    else
                    {
                        if (dataHeader.IsNumberTypeDataColumn())
                        {
                            column = new Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal.NumberColumn(table, leftTab, width,
                                rangeStartCol, rangeEndCol, columnDataName, tableLayoutColumn);
                        }
                        else
                        {
                            if (dataHeader.IsTextDataColumn())
                            {
                                column = new Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal.TextboxColumn(table, leftTab, width,
                                    rangeStartCol, rangeEndCol, columnDataName, tableLayoutColumn);
                            }
                            else
                            {
                                if (dataHeader.IsBoolTypeDataColumn() || dataHeader.IsCheckBoxDataColumn())
                                {
                                    column = new Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal.CheckBoxColumn(table, leftTab, width,
                                        rangeStartCol, rangeEndCol, columnDataName, tableLayoutColumn);
                                }
                                else
                                {
                                    if (dataHeader.IsRAGDataColumn())
                                    {
                                        column = new Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal.RagColumn(table, leftTab, width,
                                        rangeStartCol, rangeEndCol, columnDataName, tableLayoutColumn);
                                    }
                                    else
                                    {
                                        if (dataHeader.IsTrendDataColumn())
                                        {
                                            column = new Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal.TrendColumn(table, leftTab, width,
                                        rangeStartCol, rangeEndCol, columnDataName, tableLayoutColumn);
                                        }
                                        else
                                        {
                                            // Headers matching none of the tests fall back to the
                                            // same ShapeColumn used for keyword matches.
                                            column = new Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal.ShapeColumn(table, leftTab, width,
                                                rangeStartCol, rangeEndCol, columnDataName, tableLayoutColumn);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }
        // Every branch assigns a column, so this returns a constructed object unless a constructor
        // throws.
        return column;
    }
}
