/*
 * Bundles an open callout form with the callout control, the PowerPoint shape range and the
 * CalloutAttribute it belongs to. The constructor throws ArgumentNullException if any of the four
 * is null, so a newly built instance has all of them set. Dispose disposes the form, drops the
 * form and range references and sets IsDisposed, but keeps the callout and attribute references.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Ppt.Base.UI
{
    public class OpenCalloutForm : IDisposable
    {
        public OpenCalloutForm(ICalloutControl callout, CalloutForm form, ShapeRange range, CalloutAttribute attribute)
        {
            if (callout == null)
            {
                throw new ArgumentNullException(nameof(callout));
            }

            if (form == null)
            {
                throw new ArgumentNullException(nameof(form));
            }

            if (range == null)
            {
                throw new ArgumentNullException(nameof(range));
            }

            if (attribute == null)
            {
                throw new ArgumentNullException(nameof(attribute));
            }

            this.Callout = callout;
            this.Form = form;
            this.Range = range;
            this.Attribute = attribute;
        }

        public ICalloutControl Callout { get; private set; }

        public CalloutForm Form { get; private set; }

        public ShapeRange Range { get; private set; }

        public CalloutAttribute Attribute { get; private set; }

        public bool IsDisposed { get; private set; } = false;


        /// <summary>
        /// A second call skips the form step, because Form is already null, and only sets
        /// IsDisposed again.
        /// </summary>
        public void Dispose()
        {
            if (this.Form != null)
            {
                this.Form.Dispose();
                this.Form = null;
            }
            if (this.Range != null)
            {
                this.Range = null;
            }

            this.IsDisposed = true;
        }
    }
}
