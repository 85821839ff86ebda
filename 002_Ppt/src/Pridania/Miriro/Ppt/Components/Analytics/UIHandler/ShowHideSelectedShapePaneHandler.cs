/*
 * Maps the ShowHideSelectedShapePane ribbon id to ShowHidePaneHandler for SelectedShapePane; all
 * behavior is inherited.
 */
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Components.Analytics.Panes;

namespace Pridania.Miriro.Ppt.Components.Analytics.UIHandler
{
    [HandlerId("ShowHideSelectedShapePane")]
    public class ShowHideSelectedShapePaneHandler : ShowHidePaneHandler<SelectedShapePane>
    {
    }
}
