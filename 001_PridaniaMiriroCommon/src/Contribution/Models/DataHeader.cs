using Pridania.Miriro.Common.Contribution.Xls;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Pridania.Miriro.Common.Contribution.Models
{
    /// <summary>
    /// Serialized through ISerializable. The keys written in GetObjectData must match the ones read
    /// in the protected constructor.
    /// </summary>
    [Serializable]
    public class DataHeader : ValueObject, ISerializable
    {
        /// <summary>
        /// Contains the raw cell value.
        /// </summary>
        private object _value2;

        /// <summary>
        /// Creates a new instance using the specified object as
        /// the initial cell value.
        /// </summary>
        /// <param name="range"></param>
        public DataHeader(Range range) : this(range.Value2, range.Column)
        {

        }

        /// <summary>
        /// Creates a new instance using the specified object as
        /// the initial cell value.
        /// </summary>
        /// <param name="value">New cell value</param>
        /// <param name="excelColumn">Excel index for this header</param>
        public DataHeader(object value2, int excelColumn)
        {
            // Position is not set here. DataResult2 assigns it after filtering headers.
            this.SetValue2(value2);
            this.ExcelColumn = excelColumn;
        }

        /// <summary>
        /// Constructor for (de-)serialization
        /// </summary>
        /// <param name="info">Holds data during (de-)serialization</param>
        /// <param name="context">Serialization context</param>
        protected DataHeader(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            this.SetValue2(info.GetValue(nameof(_value2), typeof(object)));
            this.ExcelColumn = info.GetInt32(nameof(ExcelColumn));
            // The cast needs Items to have been an array when serialized, since GetObjectData
            // writes the property as it stands. DataResult2 assigns arrays.
            this.Items = (DataItem[])info.GetValue(nameof(Items), typeof(DataItem[]));
            this.Position = info.GetInt32(nameof(Position));
        }

        /// <summary>
        /// Contains the raw cell value.
        /// </summary>
        /// <returns></returns>
        private object GetValue2()
        {
            return this._value2;
        }

        /// <summary>
        /// Sets <see cref="_value2"/>
        /// </summary>
        /// <param name="value">New value</param>
        private void SetValue2(object value)
        {
            this._value2 = value;
        }

        /// <summary>
        /// Same as <see cref="DataItem.DisplayValue"/>
        /// </summary>
        public string DisplayValue => this.GetValue2()?.ToString().RemoveNewLine() ?? string.Empty;

        /// <summary>
        /// Same as <see cref="DataItem.DisplayValue"/>.
        /// Added index information about the column.
        /// </summary>
        public string DisplayValueFull => this.DisplayValue
            + " (" 
            + NumberExcelColumnConverter.ConvertToANotation(this.ExcelColumn) 
            + ")";

        /// <summary>
        /// Returns the associated column number in Excel
        /// </summary>
        public int ExcelColumn { get; set; }

        /// <summary>
        /// Content items of this header.
        /// </summary>
        public IEnumerable<DataItem> Items { get; set; }

        /// <summary>
        /// Provides the position in the array of <see cref="DataResult2.Headers"/>
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Most common datatype, if multiple <see cref="DataItem"/> exist
        /// </summary>
        public Type ColumnDataType => this.Items
            .Where(a => a.DataType != null)
            .GroupBy(a => a.DataType)
            .ToDictionary(a => a.Key, a => a.Count())
            .OrderByDescending(a => a.Value)
            .FirstOrDefault().Key;

        /// <summary>
        /// Serializes the header information
        /// </summary>
        /// <param name="info">Mission information</param>
        /// <param name="context">Serialization context</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Keys are built with nameof, so renaming the field or a property changes the stored
            // key. Data written before the rename no longer reads back.
            info.AddValue(nameof(_value2), this.GetValue2());
            info.AddValue(nameof(ExcelColumn), this.ExcelColumn);
            info.AddValue(nameof(Items), this.Items);
            info.AddValue(nameof(Position), this.Position);
        }

        /// <summary>
        /// Enables ValueEqualityCheck. Defines what data are used to make
        /// an equality check supported by
        /// <see cref="ValueObject.Equals(object)"/> and
        /// <see cref="ValueObject.GetHashCode"/>
        /// </summary>
        /// <returns>Equality check score</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Only ExcelColumn takes part in equality and hashing. Two headers with different text
            // in the same column compare equal.
            yield return this.ExcelColumn;
        }
    }
}
