/*
 * Adorner for checkbox cells. Its state comparison looks only at the boolean form of each cell's
 * bound value.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using Pridania.Miriro.Common.Extensions;
    using Microsoft.Office.Interop.PowerPoint;
    using Cell = Pridania.Miriro.Ppt.Components.TableDesigner.Model.Cell;

    public class CheckBoxColumnCellAdorner : CellAdorner
    {
        public CheckBoxColumnCellAdorner(Cell parent) 
            : base(parent)
        {
        }

        /// <summary>
        /// Returns false for a null adorner. Otherwise two cells match when their values convert to
        /// the same boolean, so two unchecked cells count as the same state.
        /// </summary>
        public override bool SameState(CellAdorner adorner)
        {
            bool sameState = false;
            if (adorner != null)
            {
                bool _1 = this.Parent.DataBoundValue().Value2IncludeParent.SafeToBoolean();
                bool _2 = adorner.Parent.DataBoundValue().Value2IncludeParent.SafeToBoolean();
                sameState = _1 == _2;
            }
            return sameState;
        }
    }
}
