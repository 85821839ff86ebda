/*
 * Defines a control hosted in a callout, which exposes its size and optional text, receives its
 * parent through SetCalloutParent, and is called through BeforeClose.
 */
using System;

namespace Pridania.Miriro.Ppt.Base.UI
{
    public interface ICalloutControl
    {
        bool SupsendUpdateCoordinates { get; }

        bool SupportsText { get; }

        string Text { get; }

        event EventHandler TextChanged;

        ICalloutParent CalloutParent { get; }

        System.Drawing.Size Size { get; set; }

        System.Windows.Forms.UserControl Control();

        void SetCalloutParent(ICalloutParent calloutParent);

        void BeforeClose();
    }
}
