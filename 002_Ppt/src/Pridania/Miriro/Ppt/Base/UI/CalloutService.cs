/*
 * Shows small forms next to the selected PowerPoint shapes and keeps them aligned while the view
 * changes. The constructor uses reflection to collect each concrete CalloutDefinition subclass in
 * this assembly that carries a CalloutAttribute. On a selection change, Refresh closes the open
 * forms and then, through ShowCallout, opens one for each definition whose DisplayCondition holds.
 * InternUpdate runs on ticks, frame mouse-ups and a registered window message; it repositions the
 * forms while PowerPoint is in front and suspends them otherwise. The Frame and CustomMessage
 * hooks are created when a callout is shown and are released by CloseOpenForms, Dispose or a
 * non-tick update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Contribution;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Common.Win32;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Ppt.Base.UI.Callouts;
using Pridania.Miriro.Ppt.Model;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions.Ppt;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

using Selection = Microsoft.Office.Interop.PowerPoint.Selection;


namespace Pridania.Miriro.Ppt.Base.UI
{
    public class CalloutService : CalloutServiceRoot
    {


        /// <summary>
        /// Holds each open callout with its form, the ShapeRange it was placed against and its
        /// attribute. ShowCallout fills it, every update reads it, CloseOpenForms empties it, and
        /// form_FormClosed removes single entries.
        /// </summary>
        private ThreadSafeList<OpenCalloutForm> _forms;
      
        private CalloutMessageService _customMessage;
        /// <summary>
        /// Subclass hook on the document window, created by ShowCallout when null; its Message
        /// event runs Update. It is set back to null whenever it is disposed, so the next
        /// ShowCallout recreates it.
        /// </summary>
        public CalloutMessageService CustomMessage
        {
            get { return _customMessage; }
            private set { _customMessage = value; }
        }

        private FrameClassService _frame;

        /// <summary>
        /// Created together with CustomMessage by ShowCallout; each MouseUp runs Update to realign
        /// the open callouts.
        /// </summary>
        public FrameClassService Frame
        {
            get { return _frame; }
            private set { _frame = value; }
        }
        private Dictionary<CalloutDefinition, CalloutAttribute> _calloutTypes;

        /// <summary>
        /// Maps one instance of each callout definition, created once in the constructor, to its
        /// attribute with title, alignment, padding and size mode.
        /// </summary>
        private Dictionary<CalloutDefinition, CalloutAttribute> CalloutTypes
        {
            get { return _calloutTypes; }
            set { _calloutTypes = value; }
        }

        public CalloutService()
        {
            _forms = new ThreadSafeList<OpenCalloutForm>();
            // Activator.CreateInstance(t, true) also accepts a non-public parameterless
            // constructor. Abstract types and subclasses without CalloutAttribute are skipped.
            CalloutTypes = typeof(CalloutService).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(CalloutDefinition)) && !t.IsAbstract && t.HasAttribute<CalloutAttribute>())
                .ToDictionary(t => (CalloutDefinition)Activator.CreateInstance(t, true), t => t.Attribute<CalloutAttribute>());
            Application app = PridaniaFactory.GetInstance<Application>();
            // Closing a presentation closes all callouts and disposes both hooks. A selection
            // change rebuilds the callouts through Refresh, and each tick calls Update_Async.
            app.PresentationClose += Application_PresentationClose;
            app.WindowDeactivate += Application_WindowDeactivate;
            PridaniaFactory.GetInstance<SelectionService>().SelectionChanged += CalloutService_MessageOfSelectionChanged;
            PridaniaFactory.GetInstance<TickService>().Add(Update_Async);
        }

       



        private void Application_PresentationClose(Presentation Pres)
        {
            Execute.Call(() => CloseOpenForms(), Execute.CatchMode.DontThrow);
        }

        private void CalloutService_MessageOfSelectionChanged(SelectionChangedType obj)
        {
            Execute.Call(Refresh, Execute.CatchMode.DontThrow);
        }


        /// <summary>
        /// Only a CustomMessage bound to the deactivated window is disposed; Frame and the open
        /// forms stay.
        /// </summary>
        private void Application_WindowDeactivate(Presentation Pres, DocumentWindow Wn)
        {
            int windowHandle = Wn.HWND;

            if (CustomMessage != null && CustomMessage.Hwnd == windowHandle)
            {
                CustomMessage.SafeDispose();
                CustomMessage = null;
            }
        }

        private void CustomMessage_Message(object sender, EventArgs e)
        {
            Update();
        }

        private void Frame_MouseUp()
        {
            Update();
        }





        public void Refresh()
        {
            using (PridaniaLogProxy log = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger("Base", "CalloutService"))

            {



                // If any definition will show a callout, the hooks are kept while the old forms
                // are closed, so ShowCallout reuses them; if none will, the hooks are disposed
                // too. DisplayCondition is evaluated again in the loop below.
                bool containsEnterExit = CalloutTypes.Any(e => e.Key.DisplayCondition());
                CloseOpenForms(containsEnterExit);



                foreach (var item in CalloutTypes)
                {

                    if (item.Key.DisplayCondition())
                    {
                        log.Log(String.Format("Activating callout for '{0}'", item.Value.Title), "Base", "CalloutService");
                        
                        // CreateCalloutControl may return null, in which case that definition
                        // shows nothing.
                        ICalloutControl callout = item.Key.CreateCalloutControl();
                        

                        if (callout != null)
                        {
                            ShowCallout(callout, item.Value);
                        }

                    }

                }




            }

        }

        public void ShowCallout(ICalloutControl callout, CalloutAttribute attribute)
        {
            ThisAddIn thisAddIn = PridaniaFactory.GetInstance<ThisAddIn>();

                CalloutForm form;

                Application app = PridaniaFactory.GetInstance<Application>();

                Selection selection = PridaniaFactory.GetInstance<SelectionService>().Selection();

                // Without a selection no form is created and the hooks stay as they were.
                if (selection != null)
                {

                    PointF dpi = PridaniaFactory.GetCreateInstance<GraphicsService>().Dpi;

                    float zoom = app.ActiveWindow.View.Zoom();


                    using (PridaniaLogProxy log = PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger("Base", "Refresh"))
                    {

                        // Converts the shape size from points to screen pixels: points / 72 gives
                        // inches, times DPI gives pixels, times the view zoom. Example: 144 points
                        // wide at 96 DPI and zoom 1 gives 144 / 72 * 96 * 1 = 192 pixels.
                        float width = (((selection.ShapeRange.Width())/72)*dpi.X)*zoom;
                        float height = ((selection.ShapeRange.Height()/72)*dpi.Y)*zoom;

                        
                        int formWidth = (int)_analyzeFormWidth(callout, attribute, (int)width);
                        int formHeight = (int)_analyzeFormHeight(callout, attribute, (int)height);

                        Size newSize = new Size(formWidth,formHeight);

                        // The form gets the computed size; whether it shows a title bar follows
                        // the attribute's TitleMode.
                        form = new CalloutForm(callout, attribute.TitleMode == CalloutTitleMode.ShowTitleBar,newSize);

                        DocumentWindow window = app.ActiveWindow;
                        
                        float left = window.PointsToScreenPixelsX(selection.ShapeRange.Left()) * dpi.X / dpi.X;
                        float leftPosition = _alignFormX(left, width, formWidth, attribute);
                        float top = ((app.ActiveWindow.PointsToScreenPixelsY(selection.ShapeRange.Top()) * dpi.Y) / dpi.Y);
                        float topPosition = _alignFormY(top, height, formHeight, attribute);
                        

                        // When the user closes the form, the FormClosed handler removes this entry
                        // from _forms.
                        form.FormClosed += form_FormClosed;
                        form.Left = (int)leftPosition;
                        form.Top = (int)topPosition;
                        form.Size = newSize;

                        callout.SetCalloutParent(form);

                        // The title comes from the control when it supports text, otherwise from
                        // the attribute.
                        form.Text = callout.SupportsText ? callout.Text : attribute.Title;
                        form.Show();

                        // Stores the ShapeRange so that later updates realign the form against
                        // these same shapes.
                        _forms.Add(new OpenCalloutForm(callout, form, selection.ShapeRange, attribute));

                        app.ActivateApplication("Refresh");

                        // The hooks are created only when null. CustomMessage is bound to the
                        // active window's handle, which Application_WindowDeactivate compares
                        // against.
                        if (Frame == null)
                        {
                            Frame = new FrameClassService();
                            Frame.MouseUp += Frame_MouseUp;
                        }
                        if (CustomMessage == null)
                        {
                            CustomMessage = new CalloutMessageService((int)window.HWND);
                            CustomMessage.Message += CustomMessage_Message;
                        }


                    }
                }
            
        }


        /// <summary>
        /// With dontDisposeServices true, only the forms are disposed and Frame and CustomMessage
        /// stay hooked. With the default false, everything is released. _forms is cleared in both
        /// cases.
        /// </summary>
        public void CloseOpenForms(bool dontDisposeServices = false)
        {

            if (!dontDisposeServices && Frame != null)
            {
                Frame.MouseUp -= Frame_MouseUp;
                Frame.SafeDispose();
                Frame = null;
            }
            if (!dontDisposeServices && CustomMessage != null)
            {
                CustomMessage.Message -= CustomMessage_Message;
                CustomMessage.SafeDispose();
                CustomMessage = null;
            }

            _forms.DisposeClear();
            
        }

        /// <summary>
        /// Runs from the Frame and CustomMessage events. Passing false lets a failed foreground
        /// check dispose the hooks.
        /// </summary>
        private void Update()
        {
                InternUpdate(false);
        }

        /// <summary>
        /// Runs on every tick. Passing true means a failed check only suspends the forms and leaves
        /// the hooks in place.
        /// </summary>
        private void Update_Async()
        {
            InternUpdate(true);
        }

        private void InternUpdate(bool inThread)
        {

            // Collects the handles of all callout forms, so a callout form in the foreground still
            // counts as PowerPoint being active.
            IEnumerable<IntPtr> formHandles = _forms.AllItems().Select(e => e.Form.Handle); ;
            Application app = PridaniaFactory.GetInstance<Application>();
            uint eventWndProcessId = User32.GetWindowThreadProcessId(PridaniaFactory.GetInstance<ThisAddIn>().MainWindowHandle, IntPtr.Zero);
            IntPtr foregroundWindow = User32.GetForegroundWindow();
            uint foregroundWndProcessId = User32.GetWindowThreadProcessId(foregroundWindow, IntPtr.Zero);



            // Because && binds tighter than ||, the forms are updated only when no modal dialog is
            // open and one of two cases holds. Either the foreground window belongs to
            // PowerPoint's process, is not disabled and has no mdiClass child, or it is one of the
            // callout forms.
            if (HasOpenModalDialogs == false && ((eventWndProcessId == foregroundWndProcessId) && (!User32.HasWindowStyle(foregroundWindow, User32.WindowStyleFlags.WS_DISABLED)) && !MainWindowHasFullPageUIHost(foregroundWindow) || formHandles.Contains(foregroundWindow)))
            {


                foreach (OpenCalloutForm openItem in _forms.AllItems())
                {
                    // Callouts that set SupsendUpdateCoordinates keep their current place and
                    // size.
                    if (openItem.Callout.SupsendUpdateCoordinates)
                        continue;


                    
                    // A disposed entry throws, which leaves the loop and InternUpdate; the
                    // remaining forms are not updated in this pass.
                    if (openItem.IsDisposed)
                    {
                        throw new ObjectDisposedException("openItems[x].Form");
                    }

                    // When Resume returns true, ActivateApplication is called, as after form.Show
                    // in ShowCallout.
                    if (openItem.Form.Resume())
                    {
                        app.ActivateApplication("openItem.Form.Resume");
                    }



                    CalloutAttribute attribute = openItem.Attribute;
                    ICalloutControl callout = openItem.Callout;
                    ShapeRange sel = openItem.Range;


                    float zoom = app.ActiveWindow.View.Zoom();

                    PointF dpi = PridaniaFactory.GetCreateInstance<GraphicsService>().Dpi;



                    float width = (((sel.Width()) / 72) * dpi.X) * zoom;
                    float height = ((sel.Height() / 72) * dpi.Y) * zoom;

                    

                    int formWidth = (int)_analyzeFormWidth(callout, attribute, (int)width);
                    // This overload starts from the form's current height, so outer vertical
                    // alignments keep that height and the title bar added at creation is not added
                    // again.
                    int formHeight = (int)_analyzeFormHeight(callout, attribute, (int)height, openItem.Form.Height);

                    Size newSize = new Size(formWidth, formHeight);

                    
                    // Errors while reading the shape's position or moving the form are swallowed,
                    // so one failing form does not stop the others.
                    Execute.Call(() =>
                    {


                        float left = _alignFormX(app.ActiveWindow.PointsToScreenPixelsX(sel.Left()) * dpi.X / dpi.X,width, formWidth, attribute);
                        float top = _alignFormY(app.ActiveWindow.PointsToScreenPixelsY(sel.Top()) * dpi.Y / dpi.Y, height,formHeight, attribute);

                        openItem.Form.Location = new Point((int)left, (int)top);
                        openItem.Form.Size = newSize;

                    }, Execute.CatchMode.DontThrow);




                }
                



            }
            else
            {


                // Only the synchronous Update path disposes the hooks; the tick path leaves them
                // in place.
                if (inThread == false && CustomMessage != null)
                {
                    CustomMessage.Message -= CustomMessage_Message;
                    CustomMessage.SafeDispose();
                    CustomMessage = null;
                }
                if (inThread == false && Frame != null)
                {
                    Frame.MouseUp -= Frame_MouseUp;

                    Frame.SafeDispose();
                    Frame = null;
                }



                    // Every open form is suspended in both paths; a later update that passes the
                    // check resumes it.
                    foreach (OpenCalloutForm item in _forms.AllItems())
                    {
                        item.Form.Suspend();
                    }
            }



        }



        /// <summary>
        /// Places the form vertically relative to the shape's top edge in screen pixels. TopInner
        /// has no case and keeps top, so the form's top matches the shape's. Example: top 100,
        /// shape height 192, form height 80. Middle gives 100 + 96 - 40 = 156, and BottomOuter
        /// gives 292. The vertical padding is added in every case.
        /// </summary>
        private float _alignFormY(float top, float height, float formHeight, CalloutAttribute attribute)
        {

            float topPosition = top;

            switch (attribute.VerticalAlignment)
            {
                case VerticalAlignment.TopOuter:
                    topPosition -= formHeight;

                    break;
                case VerticalAlignment.Middle:
                    topPosition += height / 2 - formHeight / 2;

                    break;
                case VerticalAlignment.BottomInner:
                    topPosition += height;
                    topPosition -= formHeight;
                    
                    break;
                case VerticalAlignment.BottomOuter:
                    topPosition += height;

                    break;
            }

            topPosition += attribute.PaddingSpaceVertical;

            return topPosition;

        }


        /// <summary>
        /// Horizontal counterpart of _alignFormY. LeftInner has no case and keeps left. LeftOuter
        /// puts the form's right edge on the shape's left edge, and RightOuter starts the form at
        /// the shape's right edge. Padding is added afterwards in every case.
        /// </summary>
        private float _alignFormX(float left, float width, float formWidth, CalloutAttribute attribute)
        {
            float leftPosition = left;
            
            switch (attribute.HorizontalAlignment)
            {
                case HorizontalAlignment.LeftOuter:
                    leftPosition -= formWidth;
                    break;

                case HorizontalAlignment.Center:
                    leftPosition += width / 2 - formWidth / 2;
                    break;

                case HorizontalAlignment.RightInner:
                    leftPosition += width;
                    leftPosition -= formWidth;
                    break;

                case HorizontalAlignment.RightOuter:
                    leftPosition += width;
                    break;
            }

            leftPosition += attribute.PaddingSpaceHorizontal;

            return leftPosition;
        }


        /// <summary>
        /// For inner or centred horizontal alignments the width can follow the shape. AutoSize uses
        /// the shape width; AutoSizeKeepMinimum uses the larger of shape and control width (shape
        /// 192, control 250 gives 250). Outer alignments and other size modes keep the control's
        /// own width.
        /// </summary>
        private float _analyzeFormWidth(ICalloutControl callout, CalloutAttribute attribute, int width)
        {
            int formWidth = callout.Size.Width;

            switch (attribute.HorizontalAlignment)
            {
                case HorizontalAlignment.LeftInner:
                case HorizontalAlignment.Center:
                case HorizontalAlignment.RightInner:
                    switch (attribute.AutoSize)
                    {

                        case CalloutSizeMode.AutoSize:

                            formWidth = width;
                            break;
                        case CalloutSizeMode.AutoSizeKeepMinimum:

                            formWidth = width >= callout.Size.Width ? width : callout.Size.Width;
                            break;
                    }
                    break;
            }
            return formWidth;
        }
        /// <summary>
        /// Applies the same rules to height as _analyzeFormWidth. In addition, for outer vertical
        /// alignments the form keeps the control's height, and the title bar height is added to it
        /// when a title bar is shown.
        /// </summary>
        private float _analyzeFormHeight(ICalloutControl callout, CalloutAttribute attribute, int height)
        {
            int formHeight = callout.Size.Height;

            switch (attribute.VerticalAlignment)
            {
                case VerticalAlignment.TopInner:
                case VerticalAlignment.Middle:
                case VerticalAlignment.BottomInner:
                    switch (attribute.AutoSize)
                    {

                        case CalloutSizeMode.AutoSize:

                            formHeight = height;
                            break;
                        case CalloutSizeMode.AutoSizeKeepMinimum:

                            formHeight = height >= callout.Size.Height ? height : callout.Size.Height;
                            break;
                    }
                    break;
                default:
                    if (attribute.TitleMode == CalloutTitleMode.ShowTitleBar)
                    {
                        formHeight += CalloutForm.TitleBarHeight;
                    }
                    break;
            }

            return formHeight;
        }
        /// <summary>
        /// Used by updates. It matches the overload above, except that the fallback is the form's
        /// current height and no title bar height is added.
        /// </summary>
        private float _analyzeFormHeight(ICalloutControl callout, CalloutAttribute attribute, int height, int openItemHeight)
        {
            int formHeight = openItemHeight;

            switch (attribute.VerticalAlignment)
            {
                case VerticalAlignment.TopInner:
                case VerticalAlignment.Middle:
                case VerticalAlignment.BottomInner:
                    switch (attribute.AutoSize)
                    {

                        case CalloutSizeMode.AutoSize:

                            formHeight = height;
                            break;
                        case CalloutSizeMode.AutoSizeKeepMinimum:

                            formHeight = height >= callout.Size.Height ? height : callout.Size.Height;
                            break;
                    }
                    break;
            }
            return formHeight;
        }

        /// <summary>
        /// Detaches itself first, then removes and disposes the matching entry; any error is
        /// swallowed.
        /// </summary>
        private void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            Execute.Call(() =>
            {
                CalloutForm form = (CalloutForm)sender;
                form.FormClosed -= form_FormClosed;
                OpenCalloutForm item = _forms.FirstOrDefault(f => f.Form == form);
                _forms.DisposeRemove(item);
            }, Execute.CatchMode.DontThrow);
        }


        /// <summary>
        /// Callback for EnumChildWindows. A child with class name mdiClass is added to the list
        /// behind the GCHandle passed as lp, and the callback returns false, which stops the
        /// enumeration. Every other child returns true so the enumeration continues.
        /// </summary>
        static bool t_EnumWindows(IntPtr hWnd, IntPtr lp)
        {

            bool check = false;

            var className = new StringBuilder();
            User32.GetClassName(hWnd, className, className.Capacity);

            if (className.ToString() == "mdiClass")
            {
                GCHandle global = GCHandle.FromIntPtr(lp);
                var list = global.Target as List<IntPtr>;
                if (list != null) list.Add(hWnd);
            }
            else
            {
                check = true;
            }

            return check;
        }

        /// <summary>
        /// Returns true when the given window has at least one mdiClass child. The list reaches the
        /// callback as a GCHandle pointer, and the handle is freed after enumeration, before the
        /// count is read.
        /// </summary>
        public static bool MainWindowHasFullPageUIHost(IntPtr mainHandle)
        {

            List<IntPtr> childExists = new List<IntPtr>();
            GCHandle gcChildExists = GCHandle.Alloc(childExists);

            User32.EnumChildWindows(mainHandle, t_EnumWindows, GCHandle.ToIntPtr(gcChildExists));

            if (gcChildExists.IsAllocated)
            {
                gcChildExists.Free();
            }



            if (childExists.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }






        }

        /// <summary>
        /// Disposes the hooks, detaches the tick callback, then closes the forms; by then
        /// CloseOpenForms finds both hooks already null.
        /// </summary>
        public override void Dispose()
        {

            if (Frame != null)
            {
                Frame.MouseUp -= Frame_MouseUp;
                Frame.SafeDispose();
                Frame = null;
            }
            if (CustomMessage != null)
            {
                CustomMessage.Message -= CustomMessage_Message;
                CustomMessage.SafeDispose();
                CustomMessage = null;
            }


            //Löschen auf alle Fälle
            PridaniaFactory.GetInstance<TickService>().Remove(
                Update_Async);

            CloseOpenForms();

        }



    }

}
