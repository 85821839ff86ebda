/*
 * Maps nine column kinds to their display names and icons, both read from attributes on each
 * column type once, when the class is first used. It also decides which of those kinds a data
 * header may be shown as. CompatibleTypes picks one fixed list by the header's data kind and
 * copies the matching entries out of Types into a new dictionary. ColumnImage looks up an icon by
 * the type's full name.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;

    using Common.Contribution.Models;
    using Common.Extensions;

    public static class ColumnsRegister
    {
        static ColumnsRegister()
        {
            // Each listed type needs a DisplayNameAttribute. GetCustomAttribute returns null
            // without one, and reading DisplayName would then throw inside the static constructor,
            // leaving the whole class unusable. Adding the same type twice would also throw here.
            Types = new Dictionary<Type, string>();
            Types.Add(typeof(ShapeColumn), typeof(ShapeColumn).GetCustomAttribute<DisplayNameAttribute>().DisplayName);
            Types.Add(typeof(TextboxColumn), typeof(TextboxColumn).GetCustomAttribute<DisplayNameAttribute>().DisplayName);
            Types.Add(typeof(NumberColumn), typeof(NumberColumn).GetCustomAttribute<DisplayNameAttribute>().DisplayName);
            Types.Add(typeof(DateColumn), typeof(DateColumn).GetCustomAttribute<DisplayNameAttribute>().DisplayName);
            Types.Add(typeof(HarveyBallColumn), typeof(HarveyBallColumn).GetCustomAttribute<DisplayNameAttribute>().DisplayName);
            Types.Add(typeof(ProgressbarColumn), typeof(ProgressbarColumn).GetCustomAttribute<DisplayNameAttribute>().DisplayName);
            Types.Add(typeof(CheckBoxColumn), typeof(CheckBoxColumn).GetCustomAttribute<DisplayNameAttribute>().DisplayName);
            Types.Add(typeof(RagColumn), typeof(RagColumn).GetCustomAttribute<DisplayNameAttribute>().DisplayName);
            Types.Add(typeof(TrendColumn), typeof(TrendColumn).GetCustomAttribute<DisplayNameAttribute>().DisplayName);

            // Icons are loaded only here, and ColumnImage hands out these same Image instances on
            // every call.
            ColumnImages = new Dictionary<Type, Image>();
            ColumnImages.Add(typeof(ShapeColumn), typeof(ShapeColumn).Attribute<ColumnImageAttribute>(false).LoadImage());
            ColumnImages.Add(typeof(TextboxColumn), typeof(TextboxColumn).Attribute<ColumnImageAttribute>(false).LoadImage());
            ColumnImages.Add(typeof(NumberColumn), typeof(NumberColumn).Attribute<ColumnImageAttribute>(false).LoadImage());
            ColumnImages.Add(typeof(DateColumn), typeof(DateColumn).Attribute<ColumnImageAttribute>(false).LoadImage());
            ColumnImages.Add(typeof(HarveyBallColumn), typeof(HarveyBallColumn).Attribute<ColumnImageAttribute>(false).LoadImage());
            ColumnImages.Add(typeof(ProgressbarColumn), typeof(ProgressbarColumn).Attribute<ColumnImageAttribute>(false).LoadImage());
            ColumnImages.Add(typeof(CheckBoxColumn), typeof(CheckBoxColumn).Attribute<ColumnImageAttribute>(false).LoadImage());
            ColumnImages.Add(typeof(RagColumn), typeof(RagColumn).Attribute<ColumnImageAttribute>(false).LoadImage());
            ColumnImages.Add(typeof(TrendColumn), typeof(TrendColumn).Attribute<ColumnImageAttribute>(false).LoadImage());
        }

        public static Image ColumnImage(Type columnType)
        {
            // Matching by FullName rather than by Type identity also accepts a separately loaded
            // type with the same full name. A type not among the nine makes First throw
            // InvalidOperationException.
            return ColumnsRegister.ColumnImages.First(e => e.Key.FullName == columnType.FullName).Value;
        }

        public static IDictionary<Type, string> Types { get; private set; }

        private static Dictionary<Type, Image> ColumnImages { get; set; }

        /// <summary>
        /// The checks run in order, and the first one that matches decides. A header that passes
        /// both the byte-array and the number check therefore gets the byte-array list. Shape and
        /// Textbox are offered in every case. The result is a new dictionary, so callers may change
        /// it without touching Types.
        /// </summary>
        public static IDictionary<Type, string> CompatibleTypes(DataHeader column)
        {
            Dictionary<Type, string> possibleTypes = new Dictionary<Type, string>();

            if (column.IsByteArrayColumn())
            {
                possibleTypes.Add(Types.First(e => e.Key == typeof(ShapeColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(TextboxColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(NumberColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(DateColumn)));
            }
            else if (column.IsDateTimeTypeDataColumn() || column.IsDateDataColumn())
            {
                possibleTypes.Add(Types.First(e => e.Key == typeof(ShapeColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(TextboxColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(NumberColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(DateColumn)));
            }
            else if (column.IsNumberTypeDataColumn() || column.IsProgressDataColumn())
            {
                // Number and progress headers are the only ones offered HarveyBall and
                // Progressbar, and they get no Date.
                possibleTypes.Add(Types.First(e => e.Key == typeof(ShapeColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(TextboxColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(NumberColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(HarveyBallColumn)));

                possibleTypes.Add(Types.First(e => e.Key == typeof(ProgressbarColumn)));
            }
            else if (column.IsBoolTypeDataColumn() || column.IsCheckBoxDataColumn())
            {
                // Boolean and checkbox headers are the only ones offered CheckBox, and they get
                // neither Number nor Date.
                possibleTypes.Add(Types.First(e => e.Key == typeof(ShapeColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(TextboxColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(CheckBoxColumn)));
            }
            else
            {
                // A header that matches none of the checks gets the widest list, and only this
                // branch offers Rag and Trend.
                possibleTypes.Add(Types.First(e => e.Key == typeof(ShapeColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(TextboxColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(NumberColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(DateColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(RagColumn)));
                possibleTypes.Add(Types.First(e => e.Key == typeof(TrendColumn)));
            }

            return possibleTypes;
        }

        /// <summary>
        /// Lets each branch copy a whole entry taken from Types. Dictionary's own Add for a pair is
        /// only reachable through ICollection, so the calls above bind to this extension. A
        /// repeated key throws ArgumentException.
        /// </summary>
        private static void Add(this IDictionary<Type, string> dictionary, KeyValuePair<Type, string> pair)
        {
            dictionary.Add(pair.Key, pair.Value);
        }
    }
}
