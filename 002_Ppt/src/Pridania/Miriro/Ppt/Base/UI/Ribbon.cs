/*
 * Acts as the COM callback target for the add-in's Office ribbon: it hands Office the ribbon XML,
 * keeps the IRibbonUI it receives on load, and answers each callback Office raises for a control.
 * Most callbacks log the event to the analytics service, then ask the handler service for the
 * Handler behind the control and forward the call, gated by the licence state. With a licence
 * acquired, any handler is used; with a licence service present but no licence, some callbacks
 * still serve handlers marked AlwaysOn. Images, the two spacing texts and a few fixed actions are
 * answered directly here. Invalidation and tab activation do nothing until Ribbon_Load has stored
 * the ribbon.
 */
namespace Pridania.Miriro.Ppt.Base.UI
{
    using Pridania.Miriro.Common;
    using Pridania.Miriro.Common.Analytics;
    using Pridania.Miriro.Common.Configuration;
    using Pridania.Miriro.Common.Contracts;
    using Pridania.Miriro.Common.Exceptions;
    using Pridania.Miriro.Common.Extensions;
    using Pridania.Miriro.Common.Forms;
    using Pridania.Miriro.Common.License;
    using Pridania.Miriro.Common.Updater;
    using Pridania.Miriro.Common.Utils;
    using Pridania.Miriro.Ppt.Components.TableDesigner;
    using Microsoft.Office.Core;
    using System;
    using System.Drawing;
    using System.Resources;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Office finds ribbon callbacks by name through COM late binding, so the class must be
    /// COM-visible and each public callback name must match the one used in the ribbon XML.
    /// </summary>
    [ComVisible(true)]
    public class Ribbon : IRibbonExtensibility, IRibbonInvalidate
    {
        /// <summary>
        /// Static, so subscribers need no reference to an instance; it is raised from Ribbon_Load
        /// only after the IRibbonUI has been stored, so handlers receiving the Ribbon can already
        /// invalidate controls or activate the tab through it.
        /// </summary>
        public static event Action<Ribbon> RibbonLoaded;
        /// <summary>
        /// Stays null until Office calls Ribbon_Load; every method that uses it checks for null
        /// first, so calls made before loading are silent no-ops.
        /// </summary>
        private IRibbonUI _ribbon;
        private string mImagesFolder = "Images";
        private string mRibbonFileName = "Resources\\Ribbon.xml";
        /// <summary>
        /// Resource name returned by GetCustomUI; the constructor copies mRibbonFileName into it,
        /// and a blank value makes the add-in report no custom UI.
        /// </summary>
        private string mCustomUIFileName;
        /// <summary>
        /// Spacing values in points, shown by OnGetText as centimetres; while null, the matching
        /// text box shows an empty string.
        /// </summary>
        public float? horizontalSpace;
        public float? verticalSpace;
        public MsoLanguageID proofingLanguage;

        public Ribbon() : base()
        {
            this.mCustomUIFileName = this.mRibbonFileName;
        }

        private IRibbonUI GetRibbon()
        {
            return this._ribbon;
        }

        private void SetRibbon(IRibbonUI value)
        {
            this._ribbon = value;
        }

        /// <summary>
        /// Logs the request, then switches Office to the add-in's tab by its fixed XML id; with no
        /// ribbon stored yet the null-conditional call skips the switch.
        /// </summary>
        public void ActivateAddinTab()
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, "ActivateAddinTab");
            this.GetRibbon()?.ActivateTab("tabPridaniaAddin");
        }

        /// <summary>
        /// Office calls this once per ribbon to get the XML markup; ribbonID is not used, so the
        /// same markup is returned for every ribbon type.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            if (string.IsNullOrWhiteSpace(this.mCustomUIFileName))
            {
                // Signal that we have no custom UI.
                return string.Empty;
            }

            // Reads the markup from a resource embedded in this class's assembly, looked up by the
            // relative path held in mCustomUIFileName.
            return this.GetType().Assembly.ReadResourceText(mCustomUIFileName, true);
        }

        /// <summary>
        /// Wraps the single ID in an array so both overloads share one invalidation loop.
        /// </summary>
        public virtual void DoInvalidateControl(string controlID)
        {
            DoInvalidateControl(new string[] { controlID });
        }

        /// <summary>
        /// Invalidating makes Office call the control's get-callbacks again. Each ID is sent on its
        /// own, in array order. The array must not be null once the ribbon is stored, since the
        /// foreach would fail on it; an empty array does nothing.
        /// </summary>
        public virtual void DoInvalidateControl(string[] controlIDs)
        {
            if (this.GetRibbon() != null)
            {
                foreach (var controlID in controlIDs)
                {
                    this.GetRibbon().InvalidateControl(controlID);
                }
            }
        }

        /// <summary>
        /// Invalidates every control on the ribbon at once, making Office re-query all of them,
        /// which costs more than DoInvalidateControl for a few IDs.
        /// </summary>
        public virtual void DoInvalidate()
        {
            if (this.GetRibbon() != null)
            {
                this.GetRibbon().Invalidate();
            }
        }

        /// <summary>
        /// Forwards a toggle change to the control's handler. Gate: licence acquired means any
        /// handler; licence service present but not acquired means only a handler whose runtime
        /// type has AlwaysOnAttribute; no licence service means nothing. For example, an unlicensed
        /// user pressing a toggle backed by an unmarked handler changes nothing here.
        /// </summary>
        public virtual void OnSetChecked(IRibbonControl control, bool @checked)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "onSetChecked");
            Execute.Call(() =>
            {
                // TryGetInstance may return null, so the ?. plus ?? false turns a missing licence
                // service into the not-licensed branch instead of an exception.
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null)
                    {
                        handler.SetChecked(control, @checked);
                    }
                } else if (PridaniaFactory.TryGetInstance<LicenceIntegrity>() != null)
                {
                    Handler handler = this.GetHandler(control);
                    // The attribute is read from the handler's runtime type, so marking a base
                    // class counts only if HasAttribute also looks at inherited attributes.
                    if (handler != null && handler.GetType().HasAttribute<AlwaysOnAttribute>())
                    {
                        handler.SetChecked(control, @checked);
                    }
                }
            });
        }

        /// <summary>
        /// Returns the pressed state, using the same licence gate as OnSetChecked. result starts
        /// false, so a missing handler, a blocked handler or a failure inside Execute.Call all show
        /// the control as unpressed.
        /// </summary>
        public virtual bool OnGetChecked(IRibbonControl control)
        {
            var result = false;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null)
                    {
                        result = handler.GetChecked(control);
                    }
                }
                else if (PridaniaFactory.TryGetInstance<LicenceIntegrity>() != null)
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null && handler.GetType().HasAttribute<AlwaysOnAttribute>())
                    {
                        result = handler.GetChecked(control);
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// Handles a button press. The handler reports failure through OnActionResult instead of
        /// throwing; a result with Passed false is turned into a throw of its Error, and
        /// CatchMode.Rethrow sets how Execute.Call treats that exception, unlike the default mode
        /// the getters use.
        /// </summary>
        public virtual void OnAction(IRibbonControl control)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "OnAction");
            Execute.Call(() =>
            {
                // Uses GetInstance without a null check, unlike the other callbacks, so this
                // branch depends on the licence service being registered for this call.
                if (PridaniaFactory.GetInstance<LicenceIntegrity>().IsAquired())
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null)
                    {
                        OnActionResult result = handler.OnAction(control);
                        if (!result.Passed)
                        {
                            throw result.Error;
                        }
                    }
                } else if (PridaniaFactory.TryGetInstance<LicenceIntegrity>() != null)
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null && handler.GetType().HasAttribute<AlwaysOnAttribute>())
                    {
                        OnActionResult result = handler.OnAction(control);
                        if (!result.Passed)
                        {
                            throw result.Error;
                        }
                    }
                }
            }, Execute.CatchMode.Rethrow);
        }

        /// <summary>
        /// Dropdown selection callback: id and index are the chosen item's XML id and zero-based
        /// position, passed unchanged to the handler. Only a licensed user reaches the handler;
        /// there is no AlwaysOn branch here, so unlicensed selections are ignored.
        /// </summary>
        public virtual void DDOnAction(IRibbonControl control, string id, int index)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "DDOnAction");
            Execute.Call(() =>
            {
                if (PridaniaFactory.GetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null)
                    {
                        OnActionResult result = handler.DDOnAction(control, id, index);
                        if (!result.Passed)
                        {
                            throw result.Error;
                        }
                    }
                }
            }, Execute.CatchMode.Rethrow);
        }

        /// <summary>
        /// Edit-box text callback. The new text goes to the handler only when licensed; otherwise
        /// the entry is dropped and the box keeps whatever Office shows.
        /// </summary>
        public virtual void OnChange(IRibbonControl control, string text)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "OnChange");
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null)
                    {
                        handler.OnChange(control, text);
                    }
                }
            });

        }

        /// <summary>
        /// Decides whether a control is clickable, with the same three-way licence gate as
        /// OnSetChecked. The default false means a control whose handler is missing, blocked by the
        /// gate or failing shows as disabled, not enabled.
        /// </summary>
        public virtual bool OnGetEnabled(IRibbonControl control)
        {
            bool result = false; // default: disabled
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null)
                    {
                        result = handler.IsAvailable(control);
                    }
                } else if (PridaniaFactory.TryGetInstance<LicenceIntegrity>() != null)
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null && handler.GetType().HasAttribute<AlwaysOnAttribute>())
                    {
                        result = handler.IsAvailable(control);
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// Returns the long tooltip from the handler when licensed, empty text otherwise.
        /// </summary>
        public virtual string OnGetSuperTip(IRibbonControl control)
        {
            var application = control.Context;
            // Reads Selected on the control's context through late binding and discards the value;
            // this runs outside Execute.Call, so a context without that member throws to Office
            // instead of being handled.
            _ = ((dynamic)application).Selected;

            string result = string.Empty;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null)
                    {
                        result = handler.SuperTip(control);
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// Short tooltip callback, gated like OnGetSuperTip; returns empty text when unlicensed or
        /// when no handler answers.
        /// </summary>
        public virtual string OnGetScreenTip(IRibbonControl control)
        {
            var application = control.Context;
            string result = string.Empty;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null)
                    {
                        result = handler.ScreenTip(control);
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// Answers the two spacing text boxes from the fields on this class instead of a handler,
        /// with no licence check; any other control ID gets empty text.
        /// </summary>
        public virtual string OnGetText(IRibbonControl control)
        {
            string result = string.Empty;
            Execute.Call(() =>
            {
                switch (control.Id)
                {
                    case "horizontalSpace":
                        if (this.horizontalSpace.HasValue)
                        {
                            // Converts points to centimetres, rounds to two decimals, then formats
                            // with 0.## so trailing zeros are dropped: a rounded 2.50 shows as
                            // "2.5" and 3.00 as "3".
                            result = string.Format("{0:0.##}", (Math.Round(this.horizontalSpace.Value.PointsToCentimeter(), 2)));
                        }
                        break;
                    case "verticalSpace":
                        if (this.verticalSpace.HasValue)
                        {
                            result = string.Format("{0:0.##}", (Math.Round(this.verticalSpace.Value.PointsToCentimeter(), 2)));
                        }
                        break;
                }
            });
            return result;
        }

        /// <summary>
        /// Returns the image for a control by its ID, choosing between two bitmaps by the Office
        /// theme value. Unlike the other callbacks it has no licence check, no logging and no
        /// Execute.Call wrapper, so a failing bitmap load reaches Office directly. Unknown IDs
        /// return null.
        /// </summary>
        public Image OnGetImage(IRibbonControl control)
        {
            Image result = null;
            // The theme is looked up once per call from the running application's version, so
            // every case in the switch compares against the same value.
            var theme = CurrentSystem.OfficeTheme(PridaniaFactory.GetInstance<ThisAddIn>().ApplicationVersion);
            switch (control.Id)
            {
                // The only case that ignores the theme and always returns the same bitmap.
                case "ToggleButtonHideShowPanel":
                    result = ImageResources.GetBitmap64();
                    break;
                case "ImageControl01":
                    // Theme value 4 picks the first bitmap of each pair; every other value picks
                    // the second. The same rule holds for every case below except
                    // ToggleButtonHideShowPanel.
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap26();
                    } else
                    {
                        result = ImageResources.GetBitmap27();
                    }
                    break;
                case "ImageControl02":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap32();
                    } else
                    {
                        result = ImageResources.GetBitmap33();
                    }
                    break;
                case "ImageControl03":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap30();
                    } else
                    {
                        result = ImageResources.GetBitmap31();
                    }
                    break;
                case "ImageControl04":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap67();
                    } else
                    {
                        result = ImageResources.GetBitmap68();
                    }
                    break;
                case "ImageControl05":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap65();
                    } else
                    {
                        result = ImageResources.GetBitmap66();
                    }
                    break;
                case "ImageControl06":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap69();
                    } else
                    {
                        result = ImageResources.GetBitmap70();
                    }
                    break;
                case "ImageControl07":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap78();
                    } else
                    {
                        result = ImageResources.GetBitmap79();
                    }
                    break;
                case "ImageControl08":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap76();
                    } else
                    {
                        result = ImageResources.GetBitmap77();
                    }
                    break;
                case "ImageControl09":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap80();
                    } else
                    {
                        result = ImageResources.GetBitmap81();
                    }
                    break;
                case "ImageControl10":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap72();
                    } else
                    {
                        result = ImageResources.GetBitmap73();
                    }
                    break;
                case "ImageControl11":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap74();
                    } else
                    {
                        result = ImageResources.GetBitmap75();
                    }
                    break;
                case "ImageControl12":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap01();
                    } else
                    {
                        result = ImageResources.GetBitmap12();
                    }
                    break;
                case "Feedback":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap41();
                    } else
                    {
                        result = ImageResources.GetBitmap42();
                    }
                    break;
                case "ImageControl13":
                    if (theme == 4)
                    {
                        // These five controls get their bitmaps scaled to 16 by 16 pixels; the
                        // other cases return the bitmaps at the size the resource loader gives.
                        result = ImageResources.GetBitmap55().ResizeImage(16, 16);
                    } else
                    {
                        result = ImageResources.GetBitmap56().ResizeImage(16, 16);
                    }
                    break;
                case "ImageControl14":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap60().ResizeImage(16, 16);
                    } else
                    {
                        result = ImageResources.GetBitmap59().ResizeImage(16, 16);
                    }
                    break;
                case "ImageControl15":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap58().ResizeImage(16, 16);
                    } else
                    {
                        result = ImageResources.GetBitmap57().ResizeImage(16, 16);
                    }
                    break;
                // Uses the same bitmap pair as ImageControl14, and ImageControl17 repeats
                // ImageControl13, so changing one of these images means editing both cases.
                case "ImageControl16":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap60().ResizeImage(16, 16);
                    } else
                    {
                        result = ImageResources.GetBitmap59().ResizeImage(16, 16);
                    }
                    break;
                case "ImageControl17":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap55().ResizeImage(16, 16);
                    } else
                    {
                        result = ImageResources.GetBitmap56().ResizeImage(16, 16);
                    }
                    break;
                case "ImageControl18":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap49();
                    } else
                    {
                        result = ImageResources.GetBitmap50();
                    }
                    break;
                case "ImageControl19":
                    if (theme == 4)
                    {
                        // The icon also shows update state: only when updating is allowed and an
                        // update is available does it switch to the alternate bitmap, so with
                        // updating disallowed the plain icon shows even if an update exists.
                        if (PridaniaUpdater.UpdateAllowed() && PridaniaUpdater.UpdateAvailable())
                        {
                            result = ImageResources.GetBitmap38();
                        } else
                        {
                            result = ImageResources.GetBitmap36();
                        }
                    } else
                    {
                        if (PridaniaUpdater.UpdateAllowed() && PridaniaUpdater.UpdateAvailable())
                        {
                            result = ImageResources.GetBitmap39();
                        } else
                        {
                            result = ImageResources.GetBitmap37();
                        }
                    }
                    break;
                case "ImageControl20":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap01();
                    } else
                    {
                        result = ImageResources.GetBitmap12();
                    }
                    break;
                case "ImageControl21":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap09();
                    } else
                    {
                        result = ImageResources.GetBitmap20();
                    }
                    break;
                case "ImageControl22":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap07();
                    } else
                    {
                        result = ImageResources.GetBitmap18();
                    }
                    break;
                case "ImageControl23":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap08();
                    } else
                    {
                        result = ImageResources.GetBitmap19();
                    }
                    break;
                case "ImageControl24":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap09();
                    } else
                    {
                        result = ImageResources.GetBitmap20();
                    }
                    break;
                case "ImageControl25":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap10();
                    } else
                    {
                        result = ImageResources.GetBitmap21();
                    }
                    break;
                case "ImageControl26":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap03();
                    } else
                    {
                        result = ImageResources.GetBitmap14();
                    }
                    break;
                case "ImageControl27":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap04();
                    } else
                    {
                        result = ImageResources.GetBitmap15();
                    }
                    break;
                case "ImageControl28":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap07();
                    } else
                    {
                        result = ImageResources.GetBitmap18();
                    }
                    break;
                case "ImageControl29":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap69();
                    } else
                    {
                        result = ImageResources.GetBitmap70();
                    }
                    break;
                // Three IDs fall through to one body and always show the same image pair.
                case "ImageControl30":
                case "ImageControl31":
                case "ImageControl32":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap80();
                    } else
                    {
                        result = ImageResources.GetBitmap81();
                    }
                    break;
                case "ImageControl33":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap72();
                    } else
                    {
                        result = ImageResources.GetBitmap73();
                    }
                    break;
                case "ImageControl34":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap26();
                    } else
                    {
                        result = ImageResources.GetBitmap27();
                    }
                    break;
                case "ImageControl35":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap65();
                    } else
                    {
                        result = ImageResources.GetBitmap66();
                    }
                    break;
                case "ImageControl36":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap76();
                    } else
                    {
                        result = ImageResources.GetBitmap77();
                    }
                    break;
                case "ImageControl37":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap72();
                    } else
                    {
                        result = ImageResources.GetBitmap73();
                    }
                    break;
                case "ImageControl38":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap01();
                    } else
                    {
                        result = ImageResources.GetBitmap12();
                    }
                    break;
                // Shows the same pair as ImageControl19's no-update branch, without the updater
                // check.
                case "ImageControl39":
                    if (theme == 4)
                    {
                        result = ImageResources.GetBitmap36();
                    } else
                    {
                        result = ImageResources.GetBitmap37();
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Number of items in a dropdown or gallery; 0 when unlicensed or no handler answers, which
        /// makes Office show an empty list.
        /// </summary>
        public virtual int OnGetItemCount(IRibbonControl control)
        {
            int result = 0;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null)
                    {
                        result = handler.GetItemCount(control);
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// Label for the item at zero-based index, asked once per item up to the count from
        /// OnGetItemCount; empty when unlicensed.
        /// </summary>
        public virtual string OnGetItemLabel(IRibbonControl control, int index)
        {
            string result = string.Empty;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    Handler handler = this.GetHandler(control);
                    if (handler != null)
                    {
                        result = handler.GetItemLabel(control, index);
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// Dynamic menu callback, which must return menu XML. The handler is used only if it is a
        /// DynamicMenuHandler; any other handler type yields an empty string, as does the
        /// unlicensed case.
        /// </summary>
        public virtual string OnGetContent(IRibbonControl control)
        {
            string result = string.Empty;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    DynamicMenuHandler handler = this.GetHandler(control) as DynamicMenuHandler;
                    if (handler != null)
                    {
                        result = handler.GetContent(control);
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// Gallery selection callback, sending selectedId and selectedIndex to a GalleryHandler. It
        /// uses the default catch mode, unlike OnAction and DDOnAction, so a failed result is
        /// thrown but Execute.Call is not asked to rethrow it.
        /// </summary>
        public virtual void OnGalleryAction(IRibbonControl control, string selectedId, int selectedIndex)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "OnGalleryAction");
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    GalleryHandler handler = this.GetHandler(control) as GalleryHandler;
                    if (handler != null)
                    {
                        OnActionResult result = handler.OnAction(control, selectedId, selectedIndex);
                        if (!result.Passed)
                        {
                            throw result.Error;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Item image for a gallery; stays null when unlicensed, when the handler is not a
        /// GalleryHandler, or when the handler returns none.
        /// </summary>
        public virtual object OnGetItemImage(IRibbonControl control, int index)
        {
            object result = null;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    GalleryHandler handler = this.GetHandler(control) as GalleryHandler;
                    if (handler != null)
                    {
                        result = handler.GetItemImage(control, index);
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// Whether the gallery shows item images; false unless a licensed GalleryHandler says
        /// otherwise.
        /// </summary>
        public virtual bool OnGetShowImage(IRibbonControl control)
        {
            bool result = false;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    GalleryHandler handler = this.GetHandler(control) as GalleryHandler;
                    if (handler != null)
                    {
                        result = handler.GetShowImage(control);
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// Whether the gallery shows item labels; same gate and default as OnGetShowImage.
        /// </summary>
        public virtual bool OnGetShowLabel(IRibbonControl control)
        {
            bool result = false;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    GalleryHandler handler = this.GetHandler(control) as GalleryHandler;
                    if (handler != null)
                    {
                        result = handler.GetShowLabel(control);
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// Starts at null rather than empty, unlike the other text callbacks, so an unanswered
        /// description comes back as null.
        /// </summary>
        public virtual string OnGetDescription(IRibbonControl control)
        {
            string result = null;
            Execute.Call(() =>
            {
                if (PridaniaFactory.TryGetInstance<LicenceIntegrity>()?.IsAquired() ?? false)
                {
                    GalleryHandler handler = this.GetHandler(control) as GalleryHandler;
                    if (handler != null)
                    {
                        result = handler.GetDescription(control);
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// Opens the about form modally, blocking the ribbon until it closes, with a freshly
        /// created settings document each time. Not licence-gated.
        /// </summary>
        public void OnAboutAction(IRibbonControl control)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "OnAction");
            Execute.Call(() =>
            {
                PridaniaAboutFormNew.ShowFormModal(new global::Pridania.Miriro.Common.Model.Settings.SettingsDocument());
            });
        }

        /// <summary>
        /// Pressed state comes straight from the stored setting, without a licence check or
        /// Execute.Call, so a missing settings service or a null setting value throws to Office.
        /// </summary>
        public bool ContextMenuToggleButtonGetPressed(IRibbonControl control)
        {
            var settings = PridaniaFactory.GetInstance<Settings>();
            return settings.IsShowContextMenu.Value;
        }

        public bool ShowHideColorsPaneGetPressed(IRibbonControl control)
        {
            var settings = PridaniaFactory.GetInstance<Settings>();
            return settings.IsShowColorsPane.Value;
        }

        /// <summary>
        /// Enabled state uses IsAquiredAndValidated, a separate check from the IsAquired used by
        /// the handler callbacks, so this toggle can be disabled while other controls are enabled.
        /// </summary>
        public bool ShowHideColorsPaneGetEnabled(IRibbonControl control)
        {
            return PridaniaFactory.GetInstance<LicenceIntegrity>().IsAquiredAndValidated();
        }

        /// <summary>
        /// Writes the new pressed state to the setting first, then asks the add-in to rebuild its
        /// context menus. Errors are logged silently instead of passed through Execute.Call, so the
        /// user sees no error, and a failure in the refresh leaves the setting already changed.
        /// </summary>
        public virtual void ContextMenuToggleButtonOnAction(IRibbonControl control, bool @checked)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "OnAction");
            try
            {
                var settings = PridaniaFactory.GetInstance<Settings>();
                settings.IsShowContextMenu.Value = @checked;
                PridaniaFactory.GetInstance<ThisAddIn>().RefreshContextMenus();
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleExceptionSilent(ex, Category.UI, "Failed to set context menu visibility");
            }
        }


        /// <summary>
        /// Only stores the new value; nothing here shows or hides the pane, so that must come from
        /// whatever reads IsShowColorsPane.
        /// </summary>
        public virtual void ShowHideColorsPaneOnAction(IRibbonControl control, bool @checked)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "OnAction");
            try
            {
                var settings = PridaniaFactory.GetInstance<Settings>();
                settings.IsShowColorsPane.Value = @checked;
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleExceptionSilent(ex, Category.UI, "Failed to set colors pane visibility");
            }
        }

        public void OnUserGuideAction(IRibbonControl control)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "OnAction");
            // Not licence-gated and not wrapped, so a failure opening the guide reaches Office.
            global::Pridania.Miriro.Common.UserGuide.UserGuide.OpenUserGuide();
        }

        public void OnKnowledgeBaseAction(IRibbonControl control)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "OnAction");
            // Opens a fixed web page with the system's default handler for the address; any
            // failure to start it is not caught here.
            System.Diagnostics.Process.Start("https://www.vendor-site.example/pptx-online");
        }

        public void OnProductTourAction(IRibbonControl control)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "OnAction");
            // Both help services are optional: when not registered, the click is logged but
            // nothing else happens.
            IProductGuideService productGuideService = PridaniaFactory.TryGetInstance<IProductGuideService>();
            if (productGuideService != null)
            {
                // Enables the product tour before forcing it to start at the table-selection
                // guide, in that order.
                productGuideService.NotifyIsProductTourEnabledChanged(true);
                productGuideService.StartTourForce(Guide01SelectTable.Id);
            }
        }

        public void OnSendErrorReport(IRibbonControl control)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "OnAction");
            // Sends the error report with log files attached by email through the optional report
            // service; absent service means the click only gets logged.
            IReportIssueService reportIssueService = PridaniaFactory.TryGetInstance<IReportIssueService>();
            if (reportIssueService != null)
            {
                reportIssueService.SendEmailWithLogFiles();
            }
        }

        public void OnFeedbackAction(IRibbonControl control)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, control.Id, "OnAction");
            IReportIssueService reportIssueService = PridaniaFactory.TryGetInstance<IReportIssueService>();
            if (reportIssueService != null)
            {
                reportIssueService.SendFeedback();
            }
        }

        /// <summary>
        /// Office calls this once, when the ribbon XML names it as the onLoad callback. It logs the
        /// load, stores the IRibbonUI, then raises RibbonLoaded; storing first lets subscribers
        /// invalidate controls right away.
        /// </summary>
        public virtual void Ribbon_Load(IRibbonUI ribbonUI)
        {
            PridaniaFactory.GetInstance<AnalyticsService>().Log(Category.UI, "Ribbon_Load");
            this.SetRibbon(ribbonUI);
            RibbonLoaded?.Invoke(this);
        }

        /// <summary>
        /// Every forwarding callback resolves its handler through this: the handler service maps
        /// the control to a Handler, and a null result makes each callback fall back to its
        /// default.
        /// </summary>
        private Handler GetHandler(IRibbonControl control)
        {
            return PridaniaFactory.GetInstance<PptHandlerService>().RequestUIHandler(control);
        }
    }
}
