using System;
using System.Collections.Generic;

namespace Pridania.Miriro.Common.Contribution.Xls {
    public class RunningSheetsServiceResult : IDisposable {
        /// <summary>
        /// Marks the result as failed and leaves Data null.
        /// </summary>
        public RunningSheetsServiceResult() {
            SetFailed(true);
        }
        /// <summary>
        /// Starts with an empty dictionary, so Data is never null on this path.
        /// </summary>
        public RunningSheetsServiceResult(bool busyOrPriviligesMissmatch) {
            BusyOrPriviligesMissmatch = busyOrPriviligesMissmatch;
            SetData(new Dictionary<XlsBookName, SortableBindingList<XlsWorksheet>>());
        }

        public RunningSheetsServiceResult(Dictionary<XlsBookName, SortableBindingList<XlsWorksheet>> data) : this(false) {
            SetData(data);
        }

        /// <summary>
        /// The Office Service is busy or a UAC refused our right to access it.
        /// </summary>
        public bool BusyOrPriviligesMissmatch { get; internal set; }

        /// <summary>
        /// Resolved data.
        /// </summary>
        public Dictionary<XlsBookName, SortableBindingList<XlsWorksheet>> Data { get; private set; }
        private void SetData(Dictionary<XlsBookName, SortableBindingList<XlsWorksheet>> data) {
            Data = data;
        }

        /// <summary>
        /// Key and item in data that is kept alive after dispose.
        /// This is used when the excel files identified are already cancelled by the user.
        /// </summary>
        public XlsBookName Selected { get; set; }

        /// <summary>
        /// Indicates that the service failed up to now.
        /// </summary>
        public bool Failed { get; private set; }

        internal void SetFailed(bool failed) {
            Failed = failed;
        }

        private bool _disposed = false;


        /// <summary>
        /// Disposes each worksheet once. When Data is null nothing happens, and _disposed stays
        /// false.
        /// </summary>
        public void Dispose() {
            if (!_disposed && Data != null) {
                foreach (var dataItem in Data) {
                    // each item in collection
                    foreach (var item in dataItem.Value) {
                        item.Dispose();
                    }
                }
                _disposed = true;

            }
        }

        /// <summary>
        /// Every worksheet except keepAliveItem is disposed, matched by reference. The kept item
        /// stays in Data. After this call, the plain Dispose does nothing, so the kept item must be
        /// disposed by its new owner.
        /// </summary>
        public void Dispose(XlsWorksheet keepAliveItem) {
            if (_disposed || Data == null) {
                return;
            }

            List<XlsWorksheet> itemsToDispose;

            foreach (var dataItem in this.Data) {
                // The list is rebuilt for each workbook, so only that workbook's sheets are
                // disposed in this pass.
                itemsToDispose = new List<XlsWorksheet>();
                // each item in collection
                foreach (var item in dataItem.Value) {
                    if (!ReferenceEquals(item, keepAliveItem)) {
                        itemsToDispose.Add(item);
                    }
                }

                foreach (var item in itemsToDispose) {
                    item.Dispose();
                }
            }
            _disposed = true;
        }
    }
}
