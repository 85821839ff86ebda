// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    // The host application decides what each built-in (idMso) command does.
    public class CommandBars
    {
        private readonly Action<string> _execute;

        // The host's built-in controls: Undo (id 128) and Redo (id 129).
        private readonly List<CommandBarControl> _controls = new List<CommandBarControl>
        {
            new CommandBarComboBox(MsoControlType.msoControlSplitDropdown, 128, "Undo"),
            new CommandBarButton(129, "Redo")
        };

        internal CommandBars(Action<string> execute)
        {
            _execute = execute;
        }

        public void ExecuteMso(string idMso)
        {
            _execute(idMso);
        }

        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible)
        {
            return _controls.FirstOrDefault(c => (Type is MsoControlType type ? c.Type == type : true) && (Id is int id ? c.Id == id : true));
        }
    }
}
