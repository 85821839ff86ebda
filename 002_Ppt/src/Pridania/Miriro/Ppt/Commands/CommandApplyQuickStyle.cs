/*
 * Library command that applies a quick-style item to every currently selected shape and then
 * closes the library dialog. It can only execute while the PowerPoint selection is a shape
 * selection.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms.Library;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;
using Pridania.Miriro.Common.Model.Library.Commands;
using Pridania.Miriro.Common.UI;
using Pridania.Miriro.Ppt.Base.Service;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Ppt.Commands
{
    public class CommandApplyQuickStyle : CommandBase, ICommandApplyQuickStyle
    {
        private readonly LibraryItemQuickStyle _item;

        public CommandApplyQuickStyle(LibraryItemQuickStyle node) : base(new Annotation("UI.Tooltip.ApplyStyle"),
            PridaniaUiImageUtlConstants.ApplyStyle)
        {
            _item = node;
        }

        public LibraryItemQuickStyle Node => _item;

        protected override bool CanExecuteCore(object value)
        {
            return PridaniaFactory.GetInstance<SelectionService>().Selection().Type == PpSelectionType.ppSelectionShapes;
        }

        protected override void ExecuteCore(object value)
        {
            Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            // ShapeRange is a COM collection indexed from 1 to Count, so the loop runs from 1 to
            // Count inclusive; with three shapes selected it applies the style to indices 1, 2 and
            // 3.
            for (int i = 1; i <= selection.ShapeRange.Count; i++)
            {
                Node.ApplyToShape(selection.ShapeRange[i]);
            }

            PridaniaLibraryFormNew.HideDialog();
        }
    }
}
