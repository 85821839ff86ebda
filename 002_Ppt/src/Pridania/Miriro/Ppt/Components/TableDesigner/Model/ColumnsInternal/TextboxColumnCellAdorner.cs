/*
 * A cell adorner for textbox columns that adds no behaviour of its own, only wrapping the base
 * disposal in a named logger scope.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using Pridania.Miriro.Common;
    using Pridania.Miriro.Common.Extensions;

    public class TextboxColumnCellAdorner : CellAdorner
    {
        public TextboxColumnCellAdorner(Cell parent) : base(parent)
        { }

        public override void Dispose()
        {
            using (PridaniaFactory.GetInstance<Pridania.Miriro.Ppt.Model.PridaniaPptServiceHost>().Logger("TextboxAdorner", "Dispose()"))
            {
                base.Dispose();
            }
        }
    }
}
