/*
 * Immutable data about a table that was removed from a slide; all values are set once by the
 * constructor.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    public class TableRemovedEventArgument
    {
        public TableRemovedEventArgument(int slideId, Table table, object source)
        {
            SlideId = slideId;
            Table = table;
            Source = source;
        }

        public int SlideId { get; private set; }

        public Table Table { get; private set; }

        /// <summary>
        /// Can be null: Tables.RemoveDispose passes null here.
        /// </summary>
        public object Source { get; private set; }
    }
}
