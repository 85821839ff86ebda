/*
 * Sends data from Excel to a companion PowerPoint COM add-in, and decides when that feature is
 * disabled. Each Run method gets or creates a PowerPoint application and makes it visible. It
 * finds the add-in by ProgId, connects it if needed, and calls a late-bound method on the add-in's
 * automation object. If anything fails, a PowerPoint instance that this call created is passed to
 * SafeQuitApplication before the exception is rethrown, while an instance that was already running
 * is left open. IsAddInDisabled works on its own and only inspects the active Excel sheet.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Contribution;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Exceptions;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using PowerPoint = global::Microsoft.Office.Interop.PowerPoint;

using System;
using System.Linq;
using System.Windows.Forms;

internal sealed class PowerPointAddInLauncher
{
    /// <summary>
    /// Static initializers read these resource strings once, when the class is first used, so later
    /// culture changes do not affect them.
    /// </summary>
    static string _appNotFoundMessageError = ResourcesHelper.AddinNotFound;
    static string _instanceNotFoundMessageInfo = ResourcesHelper.AddinInstanceNotFound;

    /// <summary>
    /// True if the active sheet has a list object, a pivot table, a guessed headline, or a headline
    /// row found by the data reader; evaluation stops at the first true check.
    /// </summary>
    public static bool IsAddInDisabled()
    {
        var context = PridaniaFactory.GetInstance<ExcelSheetContext>();
        return ActiveSheetExtensions.HasListObject(context) ||
            ActiveSheetExtensions.HasPivotTable(context) ||
            ActiveSheetExtensions.HasGuessedHeadline(context) ||
            new ExcelDataReader().HasHeadlineRow();
    }

    internal void RunDataAction(DataResult2 data, string name, IProgressCallback status)
    {
        ApplicationExtensions.ApplicationResult applicationResult = null;
        try 
        {
            applicationResult= ApplicationExtensions.GetCreateApplication();
            applicationResult.Application.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;

            // The ProgId is compared with string ==, which is an exact, case-sensitive match.
            var addin = applicationResult.Application.COMAddIns.ToEnumerable<Microsoft.Office.Core.COMAddIn>().FirstOrDefault(_ => _.ProgId == PridaniaProgIdConstants.PridaniaPPTProgId);
            if (addin == null) throw new PridaniaException(_appNotFoundMessageError);
            else if (!addin.Connect) addin.Connect = true;

            // Members on the add-in object are bound at run time; a missing method or a signature
            // mismatch throws at the call and goes through the same catch.
            dynamic addinObject = addin.Object;
            if (addinObject == null) throw new PridaniaException(_instanceNotFoundMessageInfo);
            else addinObject.CreateNewGrid(data, status, name);
        }
        catch
        {
            // applicationResult is still null when GetCreateApplication itself throws, and the
            // null-conditional then skips the quit.
            if (applicationResult?.IsNewlyCreated == true)
            {
                applicationResult.SafeQuitApplication();
            }
            // Rethrowing with a bare throw keeps the original stack trace for the caller.
            throw;
        }
    }

    /// <summary>
    /// Same flow as RunDataAction, but it calls EditGrid and passes shortcut before name.
    /// </summary>
    internal void RunDataActionWithTag(DataResult2 data, string name, IProgressCallback status, string shortcut)
    {
        ApplicationExtensions.ApplicationResult applicationResult = null;
        try 
        {
            applicationResult= ApplicationExtensions.GetCreateApplication();
            applicationResult.Application.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;

            var addin = applicationResult.Application.COMAddIns.ToEnumerable<Microsoft.Office.Core.COMAddIn>().FirstOrDefault(_ => _.ProgId == PridaniaProgIdConstants.PridaniaPPTProgId);
            if (addin == null) throw new PridaniaException(_appNotFoundMessageError);
            else if (!addin.Connect) addin.Connect = true;

            dynamic addinObject = addin.Object;
            if (addinObject == null) throw new PridaniaException(_instanceNotFoundMessageInfo);
            else addinObject.EditGrid(data, status, shortcut, name);
        }
        catch
        {
            if (applicationResult?.IsNewlyCreated == true)
            {
                applicationResult.SafeQuitApplication();
            }
            throw;
        }
    }

    /// <summary>
    /// Same flow, but it calls RenderGrid; status comes before name here, and deleteExisting is
    /// passed through unchanged.
    /// </summary>
    internal void RunDataActionWithFlag(DataResult2 data, IProgressCallback status, string name, bool deleteExisting)
    {
        ApplicationExtensions.ApplicationResult applicationResult = null;
        try 
        {
            applicationResult= ApplicationExtensions.GetCreateApplication();
            applicationResult.Application.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;

            var addin = applicationResult.Application.COMAddIns.ToEnumerable<Microsoft.Office.Core.COMAddIn>().FirstOrDefault(_ => _.ProgId == PridaniaProgIdConstants.PridaniaPPTProgId);
            if (addin == null) throw new PridaniaException(_appNotFoundMessageError);
            else if (!addin.Connect) addin.Connect = true;

            dynamic addinObject = addin.Object;
            if (addinObject == null) throw new PridaniaException(_instanceNotFoundMessageInfo);
            else addinObject.RenderGrid(data, status, name, deleteExisting);
        }
        catch
        {
            if (applicationResult?.IsNewlyCreated == true)
            {
                applicationResult.SafeQuitApplication();
            }
            throw;
        }
    }
}
