/*
 * Borderless, top-most popup window that shows a callout's control below a small title bar with a
 * close button and reacts to mouse movement reported by MouseService. Each move is compared with
 * the previous one against the form's screen rectangle. Crossing into the form brings it to front,
 * or shrinks the window region to one pixel while a button is held. Crossing out activates
 * PowerPoint or restores the region. SuspendMouseHook and ResumeMouseHook mute these reactions,
 * while Suspend, Resume and IsSuspended treat hidden as suspended under a lock.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Forms.Controls;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Model;

namespace Pridania.Miriro.Ppt.Base.UI
{
    public class CalloutForm : Form, ICalloutParent
    {
        /// <summary>
        /// Serialises the visibility reads and writes in IsSuspended, Suspend and Resume.
        /// </summary>
        private readonly object thisLock = new object();

        /// <summary>
        /// When true, entering and leaving neither bring the form to front nor activate PowerPoint,
        /// and OnFormClosing skips the callout's BeforeClose and the base handler.
        /// </summary>
        private bool isInMouseEvent = false;

        /// <summary>
        /// Captured once after the handle is created, so the Disposed log names the same handle
        /// that earlier log lines used.
        /// </summary>
        private IntPtr callingHandle;

        private IContainer components = null;
        private Panel titlePanel;
        private Panel calloutPanel;
        private PridaniaLabelButton closeButton;
        private Label titleLabel;

        public CalloutForm(ICalloutControl callout, bool showTitle, Size targetSize)
        {
            this.InitializeComponent();

            // Forces the window handle to exist before the form is shown, so Handle can be read
            // and logged below.
            this.CreateHandle();

            this.callingHandle = this.Handle;

            using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment(nameof(CalloutForm), string.Format("[callingHandle={0}] Opening callout: {1}", this.Handle, callout.GetType().Name), nameof(CalloutForm)))
            {


                // Overrides the 300x300 client size set in InitializeComponent.
                this.Size = targetSize;
                this.Callout = callout;

                var control = callout.Control();

                this.calloutPanel.Controls.Add(control);
                control.Dock = DockStyle.Fill;

                // Without a title, the content panel is docked to fill the whole form instead of
                // starting below the title bar.
                if (!showTitle)
                {
                    this.titlePanel.Visible = false;
                    this.calloutPanel.Dock = DockStyle.Fill;
                }

                var mouseService = PridaniaFactory.GetInstance<MouseService>();

                // These handlers are removed again in Dispose; until then the mouse service calls
                // into this form on every move and release.
                mouseService.MouseMove += this.MouseService_MouseMove;
                mouseService.MouseUp += this.MouseService_MouseUp;

                this.Disposed += (s, e) =>
                {
                    using (var disposeLogger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment(nameof(CalloutForm), string.Format("[callingHandle={0}] calloutForm.disposed", this.callingHandle), nameof(CalloutForm.Disposed)))
                    {
                    }
                };
            }
        }


        /// <summary>
        /// Its default of 25 equals the top offset of calloutPanel in InitializeComponent.
        /// </summary>
        public static int TitleBarHeight { get; private set; } = 25;

        /// <summary>
        /// This is the last screen position seen by MouseHookRaised. It starts at (0,0), so the
        /// first move is judged against that point.
        /// </summary>
        private Point lastPosition;

        protected override void WndProc(ref Message m)
        {
            // Message 0x21 is rewritten to 0x3 before the base handler runs, so the base class
            // never sees the original message; every other message passes through unchanged.
            if (m.Msg == 0x21)
            {
                m.Msg = 0x3;
                base.WndProc(ref m);
                return;
            }

            base.WndProc(ref m);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // The assignments replace, rather than combine with, the style and extended style
                // bits from the base class.
                var cp = base.CreateParams;

                cp.Style = unchecked((int)0x80000000L);
                cp.ExStyle = 0x08000000;
                return cp;
            }
        }

        private ICalloutControl Callout { get; set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment(nameof(CalloutForm), string.Format("[callingHandle={0}] Document to close", this.Handle), nameof(this.OnFormClosing)))
            {
                // While the mouse hook is suspended, neither BeforeClose nor the base handler,
                // which raises FormClosing, runs.
                if (!this.isInMouseEvent)
                {
                    this.Callout.BeforeClose();
                    base.OnFormClosing(e);
                }
              
            }
        }


        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment(nameof(CalloutForm), string.Format("[callingHandle={0}] Visible changed: {1}", this.Handle, this.Visible), nameof(this.OnVisibleChanged)))
            {

            }
        }

        /// <summary>
        /// Sets the flag checked by MouseHookEnter, MouseHookLeave and OnFormClosing; pair each
        /// call with ResumeMouseHook.
        /// </summary>
        public void SuspendMouseHook()
        {
            this.isInMouseEvent = true;
        }

        public void ResumeMouseHook()
        {
            this.isInMouseEvent = false;
        }

        protected virtual void MouseHookEnter()
        {
            using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().LoggerWithComment(nameof(CalloutForm), string.Format("[callingHandle={0}] Entered", this.Handle), nameof(this.MouseHookEnter)))
            {
                if (!this.isInMouseEvent)
                {
                    this.BringToFront();
                    logger.Log(@"BringToFront", nameof(CalloutForm), nameof(this.MouseHookEnter));
                }
            }
        }

        protected virtual void MouseHookLeave()
        {
            using (var logger = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(nameof(CalloutForm), string.Format("[callingHandle={0}] Leaved", this.Handle)))
            {
                if (!this.isInMouseEvent)
                {
                    // Returns activation to the PowerPoint application when the pointer leaves
                    // with no button held.
                    PridaniaFactory.GetInstance<Microsoft.Office.Interop.PowerPoint.Application>().ActivateApplication(nameof(MouseHookLeave));

                    logger.Log(@"ActivateApplication", nameof(CalloutForm), nameof(this.MouseHookLeave));
                }
            }
        }

        public bool IsSuspended()
        {
            lock (this.thisLock)
            {
                // Suspended means hidden, and the read takes the same lock as Suspend and Resume.
                return !this.Visible;
            }
        }

        public void Suspend()
        {
            lock (this.thisLock)
            {
                if (this.Visible)
                {
                    this.Visible = false;
                }
            }
        }

        /// <summary>
        /// Resumes the displaying og the form
        /// </summary>
        /// <returns>true, iff the form was suspended at the time of invocation</returns>
        public bool Resume()
        {
            lock (this.thisLock)
            {
                var returnValue = !this.Visible;

                this.Visible = true;

                return returnValue;
            }
        }

        /// <summary>
        /// Routes the form text to the title label, so it shows in the custom title bar. The getter
        /// returns an empty string before titleLabel exists, but the setter needs the label.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.titleLabel?.Text ?? string.Empty;
            }
            set

            {
                this.titleLabel.Text = value;
            }
        }


        public void DoClose()
        {
            this.Close();
        }


        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.DoClose();
        }


        /// <summary>
        /// Clips the window to one pixel at the client origin, so almost none of the form is drawn
        /// or hit-tested. The old region is disposed only after the new one is assigned.
        /// </summary>
        private void SetWindowRegion()
        {
            var previousRegion = this.Region;

            var targetRegion = this.ClientRectangle;
            targetRegion.Width = 1;
            targetRegion.Height = 1;

            this.Region = new Region(targetRegion);

            if (previousRegion == null)
            {
                return;
            }

            previousRegion.Dispose();
        }

        /// <summary>
        /// A null region restores the full rectangular window.
        /// </summary>
        private void ResetWindowRegion()
        {
            var previousRegion = this.Region;
            this.Region = null;

            if (previousRegion == null)
            {
                return;
            }

            previousRegion.Dispose();
        }


        /// <summary>
        /// Releasing a mouse button always restores the full window.
        /// </summary>
        private void MouseService_MouseUp(MouseEventArgs e)
        {
            this.ResetWindowRegion();
        }

        private void MouseService_MouseMove(MouseEventArgs e)
        {
            // No hover handling happens while a modal dialog is open.
            if (PridaniaFactory.GetInstance<CalloutServiceRoot>().HasOpenModalDialogs)
            {
                return;
            }

            Execute.Call(() => this.MouseHookRaised(e), Execute.CatchMode.Ignore);
        }

        private void MouseHookRaised(MouseEventArgs e)
        {
            // A repeated report of the same position is ignored and leaves lastPosition unchanged.
            if (this.lastPosition == e.Location)
            {
                //no action required
                return;
            }

            var isMouseDown = PridaniaFactory.GetInstance<MouseService>().IsMouseDown;
            // e.Location is compared with a screen rectangle, so it is treated as a screen
            // coordinate.
            var targetRectangle = this.RectangleToScreen(this.ClientRectangle);

            var prevInRectangle = targetRectangle.Contains(this.lastPosition);
            var currentInRectangle = targetRectangle.Contains(e.Location);

            // Example: with the form at screen (100,100) sized 300x300, moving from (50,50) to
            // (150,150) enters it. With a button held the region shrinks to one pixel; otherwise
            // the form is brought to front.
            if (!prevInRectangle && currentInRectangle)
            {
                //mouse-Position changed from outside the rectangle to inside the rectangle
                if (isMouseDown)
                {
                    this.SetWindowRegion();
                }
                else
                {
                    this.MouseHookEnter();
                }
            }
            else if (prevInRectangle && !currentInRectangle)
            {
                //mouse-Position changed from inside the rectangle to outside the rectangle
                if (isMouseDown)
                {
                    // Dragging out of the form restores the full window, while a plain move out
                    // runs MouseHookLeave below.
                    this.ResetWindowRegion();
                }
                else
                {
                    this.MouseHookLeave();
                }
            }
            else if (!isMouseDown)
            {
                // Moves that cross no edge restore the full window whenever no button is held.
                this.ResetWindowRegion();
            }

            // Updated last, so the next event is compared with this one.
            this.lastPosition = e.Location;
        }


        protected override void Dispose(bool disposing)
        {
            // Unsubscribes on every call, not only when disposing is true, so the mouse service
            // stops calling into this form.
            var mouseService = PridaniaFactory.GetInstance<MouseService>();

            mouseService.MouseMove -= this.MouseService_MouseMove;
            mouseService.MouseUp -= this.MouseService_MouseUp;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the title panel, with its label and close button, above the content panel
        /// starting at y=25. The form is made borderless, top-most, manually positioned and absent
        /// from the taskbar. Control names, the default title and the close image come from
        /// StringLookup.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CalloutForm));
            this.titlePanel = new Panel();
            this.titleLabel = new Label();
            this.calloutPanel = new Panel();
            this.closeButton = new PridaniaLabelButton();
            this.titlePanel.SuspendLayout();
            this.SuspendLayout();

            this.titlePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.titlePanel.BackColor = Color.WhiteSmoke;
            this.titlePanel.BorderStyle = BorderStyle.FixedSingle;
            this.titlePanel.Controls.Add(this.closeButton);
            this.titlePanel.Controls.Add(this.titleLabel);
            this.titlePanel.Location = new Point(-1, -2);
            this.titlePanel.Margin = new Padding(0);
            this.titlePanel.Name = StringLookup.aiz(-21808104);
            this.titlePanel.Size = new Size(302, 28);
            this.titlePanel.TabIndex = 0;

            this.titleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.titleLabel.AutoEllipsis = true;
            this.titleLabel.Location = new Point(4, 4);
            this.titleLabel.Name = StringLookup.aiz(-21808023);
            this.titleLabel.Size = new Size(271, 24);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = StringLookup.aiz(-21808006);

            this.calloutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.calloutPanel.Location = new Point(0, 25);
            this.calloutPanel.Margin = new Padding(0);
            this.calloutPanel.Name = StringLookup.aiz(-21808010);
            this.calloutPanel.Size = new Size(300, 275);
            this.calloutPanel.TabIndex = 1;

            this.closeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.closeButton.AutoEllipsis = true;
            this.closeButton.BackColor = Color.Transparent;
            this.closeButton.Image = (Image)resources.GetObject(StringLookup.aiz(-21808039));
            this.closeButton.Location = new Point(278, 4);
            this.closeButton.Name = StringLookup.aiz(-21807968);
            this.closeButton.Size = new Size(22, 18);
            this.closeButton.TabIndex = 1;
            this.closeButton.Click += this.CloseButton_Click;

            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoValidate = AutoValidate.Disable;
            this.BackColor = Color.White;
            this.ClientSize = new Size(300, 300);
            this.Controls.Add(this.calloutPanel);
            this.Controls.Add(this.titlePanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = nameof(CalloutForm);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = nameof(CalloutForm);
            this.TopMost = true;
            this.titlePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
