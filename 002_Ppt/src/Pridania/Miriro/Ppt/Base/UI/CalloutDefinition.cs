using Microsoft.Office.Interop.PowerPoint;
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt.Base.Service;

namespace Pridania.Miriro.Ppt.Base.UI
{
    /// <summary>
    /// A callout that the <see cref="CalloutService"/> shows next to the selection; its <see cref="CalloutAttribute"/> tells where and how
    /// </summary>
    public abstract class CalloutDefinition
    {
        /// <summary>
        /// True if the callout is to be shown for the current selection
        /// </summary>
        public bool DisplayCondition()
        {
            Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();
            bool emptySelection = selection == null || selection.Type == PpSelectionType.ppSelectionNone;
            return (!emptySelection || ShowsOnEmptySelection()) && IsCalloutVisible();
        }

        /// <summary>
        /// Creates the control the callout shows, null if there is nothing to show
        /// </summary>
        public ICalloutControl CreateCalloutControl()
        {
            return CreateControl();
        }

        internal virtual bool IsCalloutVisible()
        {
            return true;
        }

        internal virtual bool ShowsOnEmptySelection()
        {
            return true;
        }

        internal virtual ICalloutControl CreateControl()
        {
            return CreateCallout();
        }

        internal virtual ICalloutControl CreateCallout()
        {
            return null;
        }
    }
}
