namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// Watches the paints of the designer tables, from the last reset on.
    /// </summary>
    public class TablePainterWatcher
    {
        /// <summary>
        /// The body is empty, so calling this changes no state.
        /// </summary>
        public void Reset()
        {
        }
    }
}
