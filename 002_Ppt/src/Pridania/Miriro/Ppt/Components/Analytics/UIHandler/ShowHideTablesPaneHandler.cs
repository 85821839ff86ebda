/*
 * Maps the ShowHideTablesPane ribbon id to ShowHidePaneHandler for TablesPane, adding no members.
 */
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Components.Analytics.Panes;

namespace Pridania.Miriro.Ppt.Components.Analytics.UIHandler
{
    [HandlerId("ShowHideTablesPane")]
    public class ShowHideTablesPaneHandler : ShowHidePaneHandler<TablesPane>
    {
    }
}
