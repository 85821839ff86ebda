using System;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
	using System.ComponentModel;

	/// <summary>
	/// Cell of tables (usually has an adorner)
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Cell : IDisposable
	{
		/// <summary>
		/// Get DataItem bound to this cell (if it has no header/footer)
		/// </summary>
		/// <returns></returns>
		public DataItem DataBoundValue()
		{
			// Indexes the provider's rows by the row's DataSourceIndex, then by the column's
			// DataSourceIndex.
			return this.Table.DataProvider.Rows()[this.Row.DataSourceIndex][this.Column.DataSourceIndex];
		}

		/// <summary>
		/// Table of cell
		/// </summary>
		public Table Table => this.Row.Parent;

		/// <summary>
		/// Text of cell (OfficeXP+)
		/// </summary>
		public string Text
		{
			get
			{
				// Null when the cell has no adorner or bounding shape.
				return this.Adorner?.BoundingShape?.Text;
			}
		}

		/// <summary>
		/// Row of cell
		/// </summary>
		public Row Row { get; private set; }

		/// <summary>
		/// Column of cell
		/// </summary>
		public Column Column { get; private set; }

		/// <summary>
		/// Index of cell in its row
		/// </summary>
		public int Index => this.Row.Cells.IndexOf(this);

		/// <summary>
		/// Adorner of cell (if it's in table)
		/// </summary>
		public CellAdorner Adorner { get; private set; }

		internal void CreateAdorner()
		{
			// Disposes the previous adorner before replacing it, so repeated calls release the old
			// one.
			this.Adorner?.Dispose();
			this.Adorner = CellAdornerBuilder.CreateCellAdorner(this);
		}

		public Cell(Row parent, Column column)
		{
			// Only parent is checked. Table, Index, Next and Previous all dereference Row.
			if (parent == null)
			{
				throw new ArgumentNullException(nameof(parent));
			}
			this.Row = parent;
			this.Column = column;
		}

		/// <summary>
		/// Get Right (next) cell
		/// </summary>
		public Cell Next
		{
			get
			{
				Cell next = null;

				// Index is a linear search over the row's cells. The last cell has no Next.
				if (this.Index < this.Row.Cells.Count - 1)
				{
					next = this.Row.Cells[this.Index + 1];
				}

				return next;
			}
		}

		/// <summary>
		/// Get Left (previous) cell
		/// </summary>
		public Cell Previous
		{
			get
			{
				Cell next = null;
				if (this.Index > 0)
				{
					next = this.Row.Cells[this.Index - 1];
				}

				return next;
			}
		}

		/// <summary>
		/// Check if a cell is in the same row/column as another cell
		/// </summary>
		/// <param name="cell">cell to compare with</param>
		/// <returns>True if same column and row</returns>
		public bool HasSameCoordinates(Cell cell)
		{
			// Compares indices, not identity, so cells of different tables can match. A null cell
			// yields false.
			return this.Row.Index == cell?.Row.Index && this.Column.Index == cell?.Column.Index;
		}


		#region IDisposable Support

		/// <summary>
		/// Clear Adorners
		/// </summary>
		public void Dispose()
		{
			// Wraps disposal in a logger scope named after this class.
			using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger($"{nameof(Pridania)}.{nameof(Ppt)}.{nameof(Components)}{nameof(Cell)}", nameof(Dispose)))
			{
				this.Adorner.SafeDispose();
			}
		}

		#endregion IDisposable Support

		public override string ToString()
		{
			// Reading text through the adorner can throw. "#ERROR#" keeps ToString from failing in
			// logs or the debugger.
			try //there are risky errors with shape.Text
			{
				return this.Text;
			}
			catch (Exception)
			{
				return "#ERROR#";
			}
		}

	}
}
