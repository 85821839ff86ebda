/*
 * Finds Excel applications through their top-level windows and exposes their open workbooks as
 * ExcelWrapper objects with mode None, so disposing them never closes anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Os;
using Pridania.Miriro.Common.Service.Configuration;
using Pridania.Miriro.Common.Service.Cloud;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace Pridania.Miriro.Common.Contribution.Xls {
    public class RunningExcelResolver {
        public RunningExcelResolver() {
        }

        /// <summary>
        /// All running workbooks of the current user over all running instances.
        /// </summary>
        public IEnumerable<ExcelWrapper> RunningWorkbooks() {
            // Only visible applications count here, and the query is lazy: each enumeration
            // searches the windows again and creates new wrappers.
            return RunningApplications().Where(a => a.Visible)
                .SelectMany(a => a.Workbooks.ToEnumerable<Workbook>())
                .Where(a => a != null)
                .Select(a => new ExcelWrapper(a, ExcelFileOpenMode.None));
        }

        /// <summary>
        /// Resolves any workbook for the current user with the given filename.
        /// </summary>
        public ExcelWrapper ResolveByFile(string fileName) {
            return ResolveByPredicate(a => IsPathEqual(a, fileName));
        }

        public ExcelWrapper ResolveByPredicate(Func<Workbook, bool> predicate) {
            // Unlike RunningWorkbooks, hidden applications are searched too; the first matching
            // workbook wins, and null means none matched.
            var excelWorkbook = RunningApplications().SelectMany(a => a.Workbooks.ToEnumerable<Workbook>())
                .FirstOrDefault(predicate: predicate);

            if (excelWorkbook == null) {
                return null;
            }
            return new ExcelWrapper(excelWorkbook, ExcelFileOpenMode.None);
        }

        private IEnumerable<Application> RunningApplications() {
            // Windows are matched by the configured application display name, and Distinct drops
            // repeated application objects that several windows lead to.
            var enumerator = new TopLevelWindowEnumerator(ApplicationKeys.Application_DisplayName);
            var currentWindows = enumerator.EnumerateWindows();

            return
                new ExcelApplicationWindow().GetApplicationProxiesFromHandle(currentWindows).Cast<Application>().Distinct();
        }


        private bool IsPathEqual(Workbook workbook, string filename) {
            var networkPathConverter = PridaniaFactory.GetCreateInstance<NetworkPathConverter>();
            // Both paths are turned into UNC form before the case-insensitive compare, so a mapped
            // drive path and its UNC path can match; the converter is fetched anew for each
            // workbook tested.
            var runningFile = networkPathConverter.UnifyFilePath(workbook.FullName, NetworkPathConverter.Transform.TryUnc);
            var checkFile = networkPathConverter.UnifyFilePath(filename, NetworkPathConverter.Transform.TryUnc);
            return runningFile.EqualsIgnoreCaseSafe(checkFile);
        }

    }
}
