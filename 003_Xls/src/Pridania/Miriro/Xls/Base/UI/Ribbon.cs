/*
 * Supplies Office with the ribbon markup and answers the ribbon callbacks for the Excel add-in.
 * Office first calls GetCustomUI, and Ribbon_Load then hands over the IRibbonUI that the Do*
 * methods use to invalidate controls. Most state and action callbacks look up a handler for the
 * control in RibbonHandlerRegistry and forward the call to it, gated by the LicenceIntegrity
 * service. With an acquired licence any handler answers; without one, some callbacks still serve
 * handlers marked AlwaysOn and the others return their default. The about, user guide, image,
 * feedback, tour, knowledge base and error report callbacks are handled here directly.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.License;
using Pridania.Miriro.Common.Model.ProductTour;
using Pridania.Miriro.Common.Model.Settings;
using Pridania.Miriro.Common.UserGuide;
using Pridania.Miriro.Common.Updater;
using Pridania.Miriro.Common.Utils;
using Pridania.Miriro.Xls.Components.ProductGuide;
using Office = Microsoft.Office.Core;

namespace Pridania.Miriro.Xls.Base.UI
{
    /// <summary>
    /// Office reaches the callbacks below through COM, so the class must stay COM-visible, and
    /// their names and signatures must match the callback names in the ribbon XML.
    /// </summary>
    [ComVisible(true)]
    public class Ribbon : Office.IRibbonExtensibility, IRibbonInvalidate
    {
        /// <summary>
        /// Resource path read by GetCustomUI; a null or blank value makes it return an empty
        /// string, so Office gets no ribbon markup.
        /// </summary>
        private string ribbonXmlLocation;
        private Office.IRibbonUI _ribbon;

        private string configXmlName = "Pridania.Miriro.Xls.Ribbon.xml";
        /// <summary>
        /// Relative resource path that the constructor assigns to ribbonXmlLocation.
        /// </summary>
        private string localXmlFile = @"Resources\Xml\Pridania.Miriro.Xls.Ribbon.xml";

        public Ribbon()
        {
            ribbonXmlLocation = localXmlFile;
        }

        /// <summary>
        /// Null until Office calls Ribbon_Load; every invalidate method checks for that before
        /// using it.
        /// </summary>
        public Office.IRibbonUI RibbonUI => _ribbon;

        void SetRibbon(Office.IRibbonUI ribbonUI)
        {
            _ribbon = ribbonUI;
        }

        #region IRibbonExtensibility Members

        /// <summary>
        /// The same markup is returned for any ribbonID, read as text from this class's assembly at
        /// ribbonXmlLocation.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            if (String.IsNullOrWhiteSpace(ribbonXmlLocation))
            {
                return String.Empty;
            }

            return ResourceExtensions.ReadResourceText(GetType().Assembly, ribbonXmlLocation, true);
        }

        /// <summary>
        /// Wraps the one ID in a one-element array so both overloads share the null check below.
        /// </summary>
        public virtual void DoInvalidateControl(string controlID)
        {
            DoInvalidateControl(new[] { controlID });
        }

        /// <summary>
        /// Invalidates each listed control in turn, so Office calls that control's get callbacks
        /// again; before Ribbon_Load the call does nothing, and a null array fails in the loop.
        /// </summary>
        public virtual void DoInvalidateControl(string[] controlIDs)
        {
            if (RibbonUI != null)
            {
                foreach (var controlID in controlIDs)
                {
                    RibbonUI.InvalidateControl(controlID);
                }
            }
        }

        /// <summary>
        /// Invalidates the whole ribbon so that the callbacks of every control are queried again;
        /// it does nothing before Ribbon_Load.
        /// </summary>
        public virtual void DoInvalidate()
        {
            if (RibbonUI != null)
            {
                RibbonUI.Invalidate();
            }
        }

        #endregion


        #region Ribbon Callbacks


        /// <summary>
        /// Stores the IRibbonUI that Office passes when the ribbon loads; no invalidation has any
        /// effect until this has run.
        /// </summary>
        public virtual void Ribbon_Load(Office.IRibbonUI ribbonUI)
        {
            SetRibbon(ribbonUI);
        }
        /// <summary>
        /// Resolves the handler for a control from the RibbonHandlerRegistry held by the factory;
        /// callers treat a null result as no handler and skip the call.
        /// </summary>
        private RibbonHandlerBase GetRibbonButtonById(Office.IRibbonControl control)
        {
            return PridaniaFactory.GetInstance<RibbonHandlerRegistry>().GetHandler(control);
        }

        /// <summary>
        /// Forwards a toggle to the control's handler. With an acquired licence any handler gets
        /// it; with the licence service present but not acquired, only handler types carrying
        /// AlwaysOnAttribute get it; with no licence service registered the toggle is dropped.
        /// </summary>
        public virtual void OnSetChecked(Office.IRibbonControl control, bool @checked)
        {
            Execute.Call(() =>
            {
                // The null-conditional chain with ?? false turns a missing licence service into
                // false rather than an exception.
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    var ribbonButton = GetRibbonButtonById(control);
                    if (ribbonButton != null)
                    {
                        ribbonButton.OnToggle(control, @checked);
                    }
                }
                else if (PridaniaFactory.TryGetInstance<LicenceIntegrity>() != null)
                {
                    var ribbonButton = GetRibbonButtonById(control);
                    // Unlicensed fallback: only handler types marked AlwaysOn still respond.
                    if (ribbonButton != null && ribbonButton.GetType().HasAttribute<AlwaysOnAttribute>(false))
                    {
                        ribbonButton.OnToggle(control, @checked);
                    }
                }
            });
        }

        /// <summary>
        /// Uses the same licence gating as OnSetChecked; when no handler is allowed to answer, the
        /// result stays false and the toggle shows as not pressed.
        /// </summary>
        public virtual bool OnGetChecked(Office.IRibbonControl control)
        {
            // The lambda writes to this captured local, so it keeps its default whenever the
            // delegate reaches no assignment.
            bool @checked = false;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    var ribbonButton = GetRibbonButtonById(control);
                    if (ribbonButton != null)
                    {
                        @checked = ribbonButton.GetPressed(control);
                    }
                }
                else if (PridaniaFactory.TryGetInstance<LicenceIntegrity>() != null)
                {
                    var ribbonButton = GetRibbonButtonById(control);
                    if (ribbonButton != null && ribbonButton.GetType().HasAttribute<AlwaysOnAttribute>(false))
                    {
                        @checked = ribbonButton.GetPressed(control);
                    }
                }
            });
            return @checked;
        }

        /// <summary>
        /// Runs a button's action only when the licence is acquired; unlike the state callbacks, it
        /// has no AlwaysOn fallback.
        /// </summary>
        public virtual void OnAction(Office.IRibbonControl control)
        {
            Execute.Call(() =>
            {
                if (PridaniaFactory.GetInstance<LicenceIntegrity>().IsAquired())
                {
                    var ribbonButton = GetRibbonButtonById(control);
                    if (ribbonButton != null)
                    {
                        var result = ribbonButton.OnAction(control);
                        // A failed result is rethrown inside the Execute.Call delegate, so what
                        // Execute.Call does with exceptions decides how the error reaches the
                        // user.
                        if (!result.Passed)
                        {
                            throw result.Error;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Gallery selections go only to handlers that are ActionHandlerDefaults, with selectedId
        /// and selectedIndex passed on unchanged; a click on any other handler type is ignored.
        /// </summary>
        public virtual void OnGalleryAction(Office.IRibbonControl control, string selectedId, int selectedIndex)
        {
            Execute.Call(() =>
            {
                if (PridaniaFactory.GetInstance<LicenceIntegrity>().IsAquired())
                {
                    if (GetRibbonButtonById(control) is ActionHandlerDefaults ribbonGallery)
                    {
                        var result = ribbonGallery.InvokeAction(control, selectedId, selectedIndex);
                        if (!result.Passed)
                        {
                            throw result.Error;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Only ReleaseComHandler handlers supply dynamic content, and only when the licence is
        /// acquired; in every other case Office receives an empty string.
        /// </summary>
        public virtual string OnGetContent(Office.IRibbonControl control)
        {
            string content = string.Empty;
            Execute.Call(() =>
            {
                if (PridaniaFactory.GetInstance<LicenceIntegrity>().IsAquired())
                {
                    if (GetRibbonButtonById(control) is ReleaseComHandler button)
                    {
                        content = button.GetContent(control);
                    }
                }
            });
            return content;
        }

        /// <summary>
        /// Uses the same gating as OnSetChecked; because the default is false, a control with no
        /// permitted handler is shown disabled.
        /// </summary>
        public virtual bool OnGetEnabled(Office.IRibbonControl control)
        {
            bool enabled = false;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    var ribbonButton = GetRibbonButtonById(control);
                    if (ribbonButton != null)
                    {
                        enabled = ribbonButton.GetEnabled(control);
                    }
                }
                else if (PridaniaFactory.TryGetInstance<LicenceIntegrity>() != null)
                {
                    var ribbonButton = GetRibbonButtonById(control);
                    if (ribbonButton != null && ribbonButton.GetType().HasAttribute<AlwaysOnAttribute>(false))
                    {
                        enabled = ribbonButton.GetEnabled(control);
                    }
                }
            });
            return enabled;
        }

        /// <summary>
        /// Answers only when the licence is acquired, with no AlwaysOn fallback; otherwise, or when
        /// no handler exists, the super tip is empty.
        /// </summary>
        public virtual string OnGetSuperTip(Office.IRibbonControl control)
        {
            string content = string.Empty;
            Execute.Call(() =>
            {
                if (PridaniaFactory.GetInstance<LicenceIntegrity>().IsAquired())
                {
                    var ribbonButton = GetRibbonButtonById(control);
                    if (ribbonButton != null)
                    {
                        content = ribbonButton.GetSuperTip(control);
                    }
                }
            });
            return content;
        }

        /// <summary>
        /// Follows OnGetSuperTip, but for the screen tip.
        /// </summary>
        public virtual string OnGetScreenTip(Office.IRibbonControl control)
        {
            string content = string.Empty;
            Execute.Call(() =>
            {
                if (PridaniaFactory.GetInstance<LicenceIntegrity>().IsAquired())
                {
                    var ribbonButton = GetRibbonButtonById(control);
                    if (ribbonButton != null)
                    {
                        content = ribbonButton.GetScreenTip(control);
                    }
                }
            });
            return content;
        }

        /// <summary>
        /// Uses the same gating as OnGetEnabled; the text returned is the result of the handler's
        /// GetKeyTip.
        /// </summary>
        public virtual string OnGetText(Office.IRibbonControl control)
        {
            string text = string.Empty;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    var ribbonButton = GetRibbonButtonById(control);
                    if (ribbonButton != null)
                    {
                        text = ribbonButton.GetKeyTip(control);
                    }
                }
                else if (PridaniaFactory.TryGetInstance<LicenceIntegrity>() != null)
                {
                    var ribbonButton = GetRibbonButtonById(control);
                    if (ribbonButton != null && ribbonButton.GetType().HasAttribute<AlwaysOnAttribute>(false))
                    {
                        text = ribbonButton.GetKeyTip(control);
                    }
                }
            });
            return text;
        }

        #endregion

        /// <summary>
        /// Opens the about form modally with a fresh SettingsDocument, without going through the
        /// handler registry or a licence check.
        /// </summary>
        public void OnAboutAction(Office.IRibbonControl control)
        {
            Execute.Call(() =>
            {
                PridaniaAboutFormNew.ShowFormModal(new SettingsDocument());
            });
        }

        /// <summary>
        /// Opens the user guide directly, with no licence check, no analytics call and no
        /// Execute.Call wrapper.
        /// </summary>
        public void OnUserGuideAction(Office.IRibbonControl control)
        {
            UserGuide.OpenUserGuide(1);
        }

        /// <summary>
        /// Picks the icon for a fixed set of control ids. Each case chooses between two bitmaps
        /// depending on whether the Office theme value for the running Excel version equals 4; any
        /// other id returns null.
        /// </summary>
        public System.Drawing.Image OnGetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            var image = default(System.Drawing.Image);
            // Computed on every call, so a theme change shows only once the control is invalidated
            // and Office asks for the image again.
            int style = CurrentSystem.OfficeTheme(PridaniaFactory.GetInstance<ThisAddIn>().ApplicationVersion);
            switch (control.Id)
            {
                case "Feedback":
                    if (style == 4)
                    {
                        image = ImageResources.GetBitmap9();
                    }
                    else
                    {
                        image = ImageResources.GetBitmap10();
                    }

                    break;
                case "Help_LightTheme":
                    if (style == 4)
                    {
                        image = ImageResources.GetBitmap11();
                    }
                    else
                    {
                        image = ImageResources.GetBitmap12();
                    }

                    break;
                // Uses the same bitmaps, 18 and 17 resized to 16×16, as the UserGuide case.
                case "ProductTourControl_LightTheme":
                    if (style == 4)
                    {
                        image = ImageResources.GetBitmap18().ResizeImage(16, 16);
                    }
                    else
                    {
                        image = ImageResources.GetBitmap17().ResizeImage(16, 16);
                    }

                    break;
                case "KnowledgeBaseControl_LightTheme":
                    if (style == 4)
                    {
                        image = ImageResources.GetBitmap3();
                    }
                    else
                    {
                        image = ImageResources.GetBitmap4();
                    }

                    break;
                case "SendErrorReport":
                    if (style == 4)
                    {
                        image = ImageResources.GetBitmap13().ResizeImage(16, 16);
                    }
                    else
                    {
                        image = ImageResources.GetBitmap14().ResizeImage(16,16);
                    }

                    break;
                case "About":
                    if (style == 4)
                    {
                        // The about icon also reflects the updater: bitmap 7 (8 in the other
                        // theme) is used only when updates are both allowed and available,
                        // otherwise 5 (6). The "About" control must be invalidated for a change to
                        // show.
                        if (PridaniaUpdater.UpdateAllowed() && PridaniaUpdater.UpdateAvailable())
                        {
                            image = ImageResources.GetBitmap7();
                        }
                        else
                        {
                            image = ImageResources.GetBitmap5();
                        }
                    }
                    else
                    {
                        if (PridaniaUpdater.UpdateAllowed() && PridaniaUpdater.UpdateAvailable())
                        {
                            image = ImageResources.GetBitmap8();
                        }
                        else
                        {
                            image = ImageResources.GetBitmap6();
                        }
                    }

                    break;
                case "AboutGallery":
                    if (style == 4)
                    {
                        image = ImageResources.GetBitmap16().ResizeImage(16, 16);
                    }
                    else
                    {
                        image = ImageResources.GetBitmap15().ResizeImage(16, 16);
                    }

                    break;
                case "UserGuide":
                    if (style == 4)
                    {
                        image = ImageResources.GetBitmap18().ResizeImage(16, 16);
                    }
                    else
                    {
                        image = ImageResources.GetBitmap17().ResizeImage(16, 16);
                    }
                    break;
                case "AboutButton":
                    if (style == 4)
                    {
                        image = ImageResources.GetBitmap1();
                    }
                    else
                    {
                        image = ImageResources.GetBitmap2();
                    }

                    break;
            }

            return image;
        }

        /// <summary>
        /// Sends feedback through IReportIssueService when one is registered; otherwise the click
        /// does nothing.
        /// </summary>
        public void OnFeedbackAction(Microsoft.Office.Core.IRibbonControl control)
        {
            var feedbackService = PridaniaFactory.TryGetInstance<IReportIssueService>();
            if (feedbackService != null)
            {
                feedbackService.SendFeedback();
            }
        }

        /// <summary>
        /// Logs the click, then, if a product guide service is registered, marks the tour as
        /// enabled before forcing the small tour, which ProductGuideLoader builds with three steps.
        /// </summary>
        public void OnProductTourAction(Microsoft.Office.Core.IRibbonControl control)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log("Click", control.Id, "OpenURL");
            var guide = PridaniaFactory.TryGetInstance<IProductGuideService>();
            if (guide != null)
            {
                guide.NotifyIsProductTourEnabledChanged(true);
                guide.StartTourForce(ProductGuideTours.SmallTourName);
            }
        }

        /// <summary>
        /// Logs the click and opens a fixed web address with the shell's default handler.
        /// </summary>
        public void OnKnowledgeBaseAction(Microsoft.Office.Core.IRibbonControl control)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log("Click", control.Id, "OpenURL");
            Process.Start("https://knowledgebase.example/");
        }

        /// <summary>
        /// Logs the click with the same "OpenURL" label as the other help actions, then emails the
        /// log files if IReportIssueService is registered.
        /// </summary>
        public void OnSendErrorReport(Microsoft.Office.Core.IRibbonControl control)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log("Click", control.Id, "OpenURL");
            var feedbackService = PridaniaFactory.TryGetInstance<IReportIssueService>();
            if (feedbackService != null)
            {
                feedbackService.SendEmailWithLogFiles();
            }
        }
    }
}
