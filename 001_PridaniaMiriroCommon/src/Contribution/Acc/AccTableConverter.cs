using Pridania.Miriro.Common.Utils;
using System;
using System.Data;
using System.IO;

namespace Pridania.Miriro.Common.Contribution.Acc
{
    /// <summary>
    /// Converts Access tables into <see cref="DataTable"/>
    /// </summary>
    public class AccTableConverter
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="fileName">Path to the access database</param>
        /// <param name="tableName">Tablename</param>
        public AccTableConverter(string fileName, string tableName)
        {
            SetFileName(fileName);
            SetTableName(tableName);
        }

        /// <summary>
        /// Path to the access database
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Sets <see cref="FileName"/>
        /// </summary>
        /// <param name="value">New value</param>
        private void SetFileName(string value)
        {
            this.FileName = value;
        }

        /// <summary>
        /// Tablename
        /// </summary>
        public string TableName { get; private set; }

        /// <summary>
        /// Sets <see cref="TableName"/>
        /// </summary>
        /// <param name="value">New value</param>
        private void SetTableName(string value)
        {
            this.TableName = value;
        }

        /// <summary>
        /// Returns all tables with header inside the access database.
        /// This method uses Access and must only be used from an
        /// STA thread.
        /// </summary>
        /// <returns>List of table names</returns>
        public string[] Tables()
        {
            return Execute.Call(this.Internal_Tables, new string[0],
                Execute.CatchMode.CatchDoNothing);
        }

        /// <summary>
        /// Converts the specified table into a datatable.
        /// This method uses Access and must only be used from an
        /// STA thread.
        /// </summary>
        /// <returns>New <see cref="DataTable"/></returns>
        public DataTable Convert()
        {
            // Checked before Access is started, so a missing file fails fast and the exception
            // carries the path.
            if (!File.Exists(this.FileName))
            {
                throw new FileNotFoundException("Unable to find Access Database.", this.FileName);
            }

            var result = new DataTable();

            // The table and its fields are used only inside this block, while the application
            // wrapper is still alive.
            using (var app = new AccApplication())
            {
                var table = app.DBEngine.Workspace.OpenDatabase(this.FileName).OpenTable(this.TableName);
                var fields = table.Fields();

                // A field whose DAO type has no mapping, such as binary or attachment, gets no
                // column. It is then skipped in every row, because rows are read by column name.
                foreach (var field in fields)
                {
                    string fieldName = field.Name;
                    var type = AccTypeCodeConverter.TryConvertTypeCode(field.Type);

                    if (type != null)
                    {
                        var column = new DataColumn(fieldName, type);
                        result.Columns.Add(column);
                    }
                }

                // An empty table yields a DataTable that has the columns but no rows.
                while (!table.EOF)
                {
                    var row = result.Rows.Add();

                    foreach (DataColumn column in result.Columns)
                    {
                        object value = fields[column.ColumnName].Value;
                        AccTypeCodeConverter.SafeSetValue(row, column, value);
                    }

                    // Advance first, then re-read Fields, so the list holds the next record's
                    // values. EOF is tested again on the next pass.
                    table.MoveNext();

                    // Need to refresh the list of values (or all values are empty??)
                    fields = table.Fields();
                }
            }

            return result;
        }

        private string[] Internal_Tables()
        {
            using (var app = new AccApplication())
            {
                return app.DBEngine.Workspace.OpenDatabase(this.FileName).FilteredTables();
            }
        }
    }
}
