using Pridania.Miriro.Common.Contribution.Xls;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Pridania.Miriro.Common.Contribution.Models
{
    /// <summary>
    /// Serialized through ISerializable. MergeSource is written as a nested DataItem, so a merged
    /// cell carries its source in the serialized graph.
    /// </summary>
    [Serializable]
    public class DataItem : ValueObject, ISerializable
    {
        /// <summary>
        /// Marker of absolute references inside an address
        /// </summary>
        public static readonly string AddressIdentifier = "$";

        /// <summary>
        /// Contains the displayed value.
        /// </summary>
        private object _value;

        /// <summary>
        /// Contains the raw cell value.
        /// </summary>
        private object _value2;

        /// <summary>
        /// Users need to check, if their converted type matches!
        /// </summary>
        /// <param name="value2"></param>
        /// <param name="value"></param>
        /// <param name="row"></param>
        /// <param name="column"></param>
        public DataItem(object value2, object value, int row = 1, int column = 1)
        {
            // value is the displayed value and value2 the raw one. Omitted coordinates place the
            // item at row 1, column 1.
            this.SetValue(value);
            this.SetValue2(value2);
            this.Row = row;
            this.Column = column;
            this.Address = NumberExcelColumnConverter.ConvertToA1Notation(column, row);
        }

        public DataItem(Microsoft.Office.Interop.Excel.Range cell)
        {
            // A multi-cell range throws before any other cell property is read.
            if (cell.Cells.Count > 1)
            {
                throw new InvalidOperationException("Only single cell data is supported.");
            }

            // Absolute markers are stripped, so "$B$3" becomes "B3". This is the form
            // IsSameAddress compares against.
            this.Address = 
                ((string)cell.get_Address(Missing.Value, Missing.Value, XlReferenceStyle.xlA1, Missing.Value, Missing.Value))
                .Replace(AddressIdentifier, string.Empty);
            this.SetValue((object)cell.get_Value(Missing.Value));
            this.SetValue2((object)cell.Value2);
            // Only flags the cell. MergeSource is not set here, so a merged cell resolves no
            // parent value until a caller assigns it.
            this.IsMerged = (bool)cell.MergeCells;
            this.Row = cell.Row;
            this.Column = cell.Column;
        }

        /// <summary>
        /// Constructor for (de-)serialization
        /// </summary>
        /// <param name="info">Holds data during (de-)serialization</param>
        /// <param name="context">Serialization context</param>
        protected DataItem(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            this.Address = info.GetString(nameof(Address));
            this.Column = info.GetInt32(nameof(Column));
            this.Row = info.GetInt32(nameof(Row));

            this.SetValue(info.GetValue(nameof(_value), typeof(object)));
            this.SetValue2(info.GetValue(nameof(_value2), typeof(object)));

            this.IsMerged = info.GetBoolean(nameof(IsMerged));
            // MergeSource may come back null for cells that had no source.
            this.MergeSource = (DataItem)info.GetValue(nameof(MergeSource), typeof(DataItem));
        }

        public string Address { get; }
        
        public int Column { get; }

        public int Row { get; }

        private object GetValue()
        {
            return this._value;
        }

        private void SetValue(object value)
        {
            this._value = value;
        }

        private object GetValue2()
        {
            return this._value2;
        }

        private void SetValue2(object value)
        {
            this._value2 = value;
        }

        /// <summary>
        /// Gets the displayed value.
        /// 
        /// If <see cref="IsMerged"/>, the 
        /// <see cref="MergeSource"/>
        /// value is returned and the excel value belongs
        /// to the merging cell.
        /// 
        /// Values eather being null or an empty string ARE NOT supported.
        /// 
        /// <see cref="ExcelErrorCode"/>
        /// wrappes excel errors
        /// </summary>
        /// <returns></returns>
        public object ValueIncludeParent
        {
            get
            {
                object value = this.GetValue();

                // Falls back only when the own value is null and IsMerged is set. It goes one
                // level deep, because the source's own GetValue is used, not its
                // ValueIncludeParent.
                if (value == null && this.IsMerged)
                {
                    value = this.MergeSource?.GetValue();
                }

                return value;
            }
        }

        /// <summary>
        /// Same as <see cref="ValueIncludeParent"/>, but provides the raw value.
        /// Additionally the TOP-MERGE method returns the ACTUAL value.
        /// 
        /// Eather returns null (values does not exist) or the
        /// cell value
        /// </summary>
        /// <returns></returns>
        public object Value2IncludeParent
        {
            get
            {
                object value = this.GetValue2();

                // Same one-level fallback as ValueIncludeParent, on the raw values.
                if (value == null && this.IsMerged)
                {
                    value = this.MergeSource?.GetValue2();
                }

                return value;
            }
        }

        /// <summary>
        /// Returns true, if a excel range error exists.
        /// If there is a better method to detect them,
        /// this will most likely be removed.
        ///
        /// https://stackoverflow.com/questions/22979292/excel-interop-distinguish-between-cell-error-types
        /// </summary>
        public bool HasRangeError
        {
            get
            {
                var target = this.Value2IncludeParent;
                
                // Only a boxed int that is defined in ExcelErrorCode counts as an error. Other
                // types, including double, never do.
                if (target is int)
                {
                    int value = (int)target;

                    if (Enum.IsDefined(typeof(ExcelErrorCode), value))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Provides the underlying datatype used inside the cell.
        /// Returns (if not merged) the datatype (underlying used inside the cell).
        /// Returns for merged cells the datatype of the source cell.
        ///
        /// Or returns null, if nothing useful exists (empty cell!)
        /// </summary>
        public Type DataType => this.GetValue2()?.GetType() ?? this.MergeSource?.DataType;

        /// <summary>
        /// Provides the raw excel value as string
        /// </summary>
        public string DisplayValue
        {
            get
            {
                // DBNull, error codes and null all display as an empty string.
                if (!(this.Value2IncludeParent is DBNull) && !this.HasRangeError)
                {
                    return this.Value2IncludeParent?.ToString() ?? string.Empty;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Tries to convert the cell values into the provide type.
        /// Returns false, if this doesn't work and returns the defaultValue.
        /// </summary>
        /// <typeparam name="T">Type to convert</typeparam>
        /// <param name="result">Query success result</param>
        /// <param name="defaultValue">Value to provide if conversion fails</param>
        /// <returns>
        /// The cell value as specified type or defaultValue, if the cell contains data of different type.
        /// </returns>
        public T TryGetConvertedValue<T>(out bool result, T defaultValue = default)
        {
            object value = this.Value2IncludeParent;

            // This is an exact type test with no conversion. A double 5.0 requested as int returns
            // defaultValue with result false.
            if (value is T)
            {
                result = true;
                return (T)value;
            }

            result = false;
            return defaultValue;
        }

        /// <summary>
        /// See <see cref="TryGetConvertedValue{T}(out bool, T)"/>. Convenience method.
        /// </summary>
        /// <typeparam name="T">Type to convert</typeparam>
        /// <param name="defaultValue">Value to provide if conversion fails</param>
        /// <returns>
        /// The cell value as specified type or defaultValue, if the cell contains data of different type.
        /// </returns>
        public T TryGetConvertedValue<T>(T defaultValue = default)
        {
            // The success flag is discarded. Callers cannot tell a real value from defaultValue.
            return this.TryGetConvertedValue<T>(out var _, defaultValue);
        }

        /// <summary>
        /// Returns true if this is part of a ExcelRange.
        /// </summary>
        public bool IsMerged { get; set; }

        /// <summary>
        /// If this one is merged - this contains a reference
        /// to the original cell with the value.
        /// </summary>
        public DataItem MergeSource { get; set; }

        /// <summary>
        /// Checks if the access of this instance is the same as the provide reference.
        /// Removes the $ symbol before comparing.
        /// </summary>
        /// <param name="range">Other instance</param>
        /// <returns>True on equal</returns>
        public bool IsSameAddress(Range range)
        {
            // The address is read in A1 style. The string overload strips the $ markers before
            // comparing.
            return this.IsSameAddress((string)range.get_Address(Missing.Value, Missing.Value, XlReferenceStyle.xlA1, Missing.Value, Missing.Value));
        }

        /// <summary>
        /// Checks if the access of this instance is the same as the provide reference.
        /// Removes the $ symbol before comparing.
        /// </summary>
        /// <param name="address">Other instance address</param>
        /// <returns>True on equal</returns>
        public bool IsSameAddress(string address)
        {
            // The comparison ignores case. A null address throws here, because Replace is called
            // on it.
            return this.Address.EqualsIgnoreCaseSafe(address.Replace(AddressIdentifier, string.Empty));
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
            // Only Column and Row take part in equality. Items with different values at the same
            // position compare equal.
            yield return this.Column;
            yield return this.Row;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(nameof(Address), this.Address);
            info.AddValue(nameof(Column), this.Column);
            info.AddValue(nameof(Row), this.Row);
            // The raw fields are written, not the merge-resolved values.
            info.AddValue(nameof(_value), this.GetValue());
            info.AddValue(nameof(_value2), this.GetValue2());
            info.AddValue(nameof(IsMerged), this.IsMerged);
            info.AddValue(nameof(MergeSource), this.MergeSource);
        }

        /// <summary>
        /// Errors and DBNull print as an empty string.
        /// </summary>
        public override string ToString()
        {
            return this.DisplayValue;
        }
    }
}
