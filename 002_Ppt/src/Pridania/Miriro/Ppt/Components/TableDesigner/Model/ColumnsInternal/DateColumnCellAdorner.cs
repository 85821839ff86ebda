/*
 * DateColumnCellAdorner is the cell adorner used for date columns. It adds a parent-column slot
 * that can be read publicly but set only from inside the class, and it wraps disposal of the base
 * adorner in a logging scope.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using Pridania.Miriro.Common;
    using Pridania.Miriro.Ppt.Model;

    public class DateColumnCellAdorner : CellAdorner
    {
        #region Private
        private object parentColumn;
        #endregion
        #region Constructor
        public DateColumnCellAdorner(Cell parent)
            : base(parent)
        { }
        #endregion
        #region Methods
        /// <summary>
        /// Returns whatever setParentColumn last stored, or null if it was never called.
        /// </summary>
        public object ParentColumn => parentColumn;

        void setParentColumn(object value)
        {
            parentColumn = value;
        }
        #endregion
        #region CellAdorner overrides
        /// <summary>
        /// Only adds a logger scope around the base disposal; no date-specific resources are
        /// released.
        /// </summary>
        public override void Dispose()
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(DateColumnCellAdorner), nameof(Dispose)))
            {
                base.Dispose();

            }
        }
        #endregion
    }
}
