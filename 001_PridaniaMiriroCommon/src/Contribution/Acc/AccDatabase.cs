using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Interop.Access.Dao;

namespace Pridania.Miriro.Common.Contribution.Acc
{
    /// <summary>
    /// Wraps a DAO Database and owns the AccTable wrappers opened through it.
    /// </summary>
    public class AccDatabase : IDisposable
    {
        private Microsoft.Office.Interop.Access.Dao.Database ProxyObject;

        private Type ProxyType;

        private readonly Dictionary<string, AccTable> _accTables = new Dictionary<string, AccTable>();

        /// <summary>
        /// Initializes a new instance of the <see cref="AccDatabase"/> class.
        /// </summary>
        public AccDatabase(object proxy)
        {
            // A proxy that is not a DAO Database leaves ProxyObject null. A null proxy throws at
            // GetType.
            this.ProxyObject = proxy as Microsoft.Office.Interop.Access.Dao.Database;
            this.ProxyType = proxy.GetType();
        }

        /// <summary>
        /// Gets the array of filtered tables names.
        /// </summary>
        /// <returns>Returns the array of filtered tables names</returns>
        /// <remarks>
        /// The table is considered as filtered if the first letter is not "~".
        /// </remarks>
        public string[] FilteredTables()
        {
            var tables = new List<string>();
            var tableDefs = this.ProxyObject.TableDefs;
            foreach (Microsoft.Office.Interop.Access.Dao.TableDef tableDef in tableDefs)
            {
                var tableName = tableDef.Name;
                if (!tableName.StartsWith("~"))
                {
                    tables.Add(tableName);
                }
                // Released once its Name has been read, since only the string is kept. The
                // collection is released after the loop, so no COM reference outlives the call.
                Marshal.ReleaseComObject(tableDef);
            }
            Marshal.ReleaseComObject(tableDefs);
            return tables.ToArray();
        }

        /// <summary>
        /// Gets the array of table names.
        /// </summary>
        /// <returns>Returns the array of table names</returns>
        public string[] Tables()
        {
            var tables = new List<string>();
            var tableDefs = this.ProxyObject.TableDefs;
            foreach (Microsoft.Office.Interop.Access.Dao.TableDef tableDef in tableDefs)
            {
                tables.Add(tableDef.Name);
                Marshal.ReleaseComObject(tableDef);
            }
            Marshal.ReleaseComObject(tableDefs);
            return tables.ToArray();
        }

        /// <summary>
        /// Closes the DAO object referenced by the specified proxy object.
        /// </summary>
        public void Close()
        {
            // Closes without releasing. Dispose closes again inside a catch-all, so Close followed
            // by Dispose is tolerated.
            this.ProxyObject.Close();
        }

        /// <summary>
        /// Opens the table with the specified name.
        /// </summary>
        /// <param name="tableName">The name of the table</param>
        /// <returns>Returns the <see cref="AccTable"/></returns>
        /// <exception cref="InvalidOperationException">Thrown when failed to open the table</exception>
        public AccTable OpenTable(string tableName)
        {
            // Opened tables are cached by name, so repeated calls return the same instance, and
            // Dispose owns it.
            if (!this._accTables.TryGetValue(tableName, out AccTable accTable))
            {
                Execute.Call(() =>
                {
                    var recordset = this.ProxyObject.OpenTable(tableName, Missing.Value);

                    accTable = new AccTable(recordset);
                    // Cached only after the wrapper is built, so a failed open is not remembered
                    // and a later call tries again.
                    this._accTables[tableName] = accTable;
                }, e =>
                {
                    throw new InvalidOperationException("Failed to open the table, " + tableName + ".", e);
                }, Execute.CatchMode.CatchAndLogError);
            }
            
            return accTable;
        }
        #region IDisposable Support

        /// <summary>
        /// Releases its COM object.
        /// </summary>
        public void Dispose()
        {
            // Tables are disposed before the database they came from is closed and released.
            foreach (var table in this._accTables.Values)
            {
                table?.Dispose();
            }
            this._accTables.Clear();

            if (this.ProxyObject != null)
            {
                // Close errors are ignored so that the COM release below still happens, including
                // after an earlier Close.
                Execute.Call(() =>
                {
                    this.ProxyObject.Close();
                }, Execute.CatchMode.CatchDoNothing);
                Marshal.ReleaseComObject(this.ProxyObject);
                this.ProxyObject = null;
            }
        }
        #endregion
    }
}
