/*
 * Maps each incoming data header to the column model type that its display value names, and wraps
 * the header with that type, the type's full name and its position. ConvertColumns strips a
 * trailing type marker from the display value, switches on what remains, and yields one
 * TemplateDataHeader per input header in input order.
 */
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Converter
{
    public class TemplateDataProviderColumnConverter
    {
        public TemplateDataProviderColumnConverter()
        {

        }

        /// <summary>
        /// Runs lazily: neither the regex nor the switch runs until the result is enumerated, so an
        /// unknown code throws only when the caller iterates to that header.
        /// </summary>
        public IEnumerable<TemplateDataHeader> ConvertColumns(DataHeader[] columns)
        {
            // Starts at 0 and rises by one per yielded header, so Index matches the header's
            // position in the array.
            int columnsIndex = 0;
            foreach (var column in columns)
            {
                string fullName = string.Empty;
                Type modelType = null;

                // Removes a tilde plus one character from the class, and only at the very end; for
                // example "S~C" becomes "S", while a value with no trailing marker, such as "TR",
                // passes unchanged.
                var cleanName = Regex.Replace(column.DisplayValue, @"\~[S|C|T|P|H|R|D]$", string.Empty);
            
                // The comparison is exact and case-sensitive, so only the listed upper-case codes
                // match, and "TR" is a separate code from "T".
                switch (cleanName)
                {
                    case "S":
                        modelType = typeof(ShapeColumn);
                        fullName = typeof(ShapeColumn).FullName; 
                        break;
                    case "T":
                        modelType = typeof(TextboxColumn);
                        fullName = typeof(TextboxColumn).FullName;
                        break;
                    case "C":
                        modelType = typeof(CheckBoxColumn);
                        fullName = typeof(CheckBoxColumn).FullName; 
                        break;
                    case "N":
                        modelType = typeof(NumberColumn);
                        fullName = typeof(NumberColumn).FullName; 
                        break;
                    case "P":
                        modelType = typeof(ProgressbarColumn);
                        fullName = typeof(ProgressbarColumn).FullName; 
                        break;
                    case "H":
                        modelType = typeof(HarveyBallColumn);
                        fullName = typeof(HarveyBallColumn).FullName; 
                        break;
                    case "TR":
                        modelType = typeof(TrendColumn);
                        fullName = typeof(TrendColumn).FullName; 
                        break;
                    case "R":
                        modelType = typeof(RagColumn);
                        fullName = typeof(RagColumn).FullName; 
                        break;
                    case "D":
                        modelType = typeof(DateColumn);
                        fullName = typeof(DateColumn).FullName; 
                        break;
                    // Any other remaining text ends the enumeration with IndexOutOfRangeException,
                    // and headers after it are not converted.
                    default:
                        throw new IndexOutOfRangeException();
                }
               

                yield return new TemplateDataHeader
                {
                    ColumnType = modelType,
                    ModelColumnTypeName = fullName,
                    Origin = column,
                    Index = columnsIndex++
                };
            }
        }

        /// <summary>
        /// Pairs the source header with its resolved type; as ConvertColumns fills it,
        /// ModelColumnTypeName is ColumnType.FullName.
        /// </summary>
        public class TemplateDataHeader
        {
            public string ModelColumnTypeName { get; set; }
            public Type ColumnType { get; set; }
            public DataHeader Origin { get; set; }
            public int Index { get; set; }
        }
    }
}
