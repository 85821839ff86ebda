/*
 * Builds the adorner for a cell by testing the runtime class of the cell's column: each listed
 * column class gets its own cell adorner, except TrendColumn, which gets a plain ShapeAdorner, and
 * any other class throws IndexOutOfRangeException.
 */
using System;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    public static class CellAdornerBuilder
    {
        public static CellAdorner CreateCellAdorner(this Cell cell)
        {
            CellAdorner adorner = null;
            // Tests run in order and the first match wins, so a column that passes more than one
            // test takes the earlier adorner.
            if (cell.Column is ShapeColumn)
            {
                adorner = new ShapeColumnCellAdorner(cell);
            }
            else if (cell.Column is TextboxColumn)
            {
                adorner = new TextboxColumnCellAdorner(cell);
            }
            else if (cell.Column is NumberColumn)
            {
                adorner = new NumberColumnCellAdorner(cell);
            }
            else if (cell.Column is DateColumn)
            {
                adorner = new DateColumnCellAdorner(cell);
            }
            else if (cell.Column is HarveyBallColumn)
            {
                adorner = new HarveyBallColumnCellAdorner(cell);
            }
            else if (cell.Column is ProgressbarColumn)
            {
                adorner = new ProgressbarColumnCellAdorner(cell);
            }
            else if (cell.Column is CheckBoxColumn)
            {
                adorner = new CheckBoxColumnCellAdorner(cell);
            }
            else if (cell.Column is RagColumn)
            {
                adorner = new RagColumnCellAdorner(cell);
            }
            else if (cell.Column is TrendColumn)
            {
                adorner = new ShapeAdorner(cell);
            }
            else
            {
                throw new IndexOutOfRangeException();
            }
            return adorner;
        }
    }
}
