/*
 * A cell adorner for shape columns that adds nothing to CellAdorner except running the base
 * Dispose inside a logging scope named after the class and method.
 */
using System.Reflection;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
using Pridania.Miriro.Ppt.Model;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    public class ShapeColumnCellAdorner : CellAdorner
    {
        public ShapeColumnCellAdorner(Cell parent) :
            base(parent)
        {
        }

        public override void Dispose()
        {
            using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodBase.GetCurrentMethod().DeclaringType?.Name, MethodBase.GetCurrentMethod().Name))
            {
                base.Dispose();
            }
        }
    }
}
