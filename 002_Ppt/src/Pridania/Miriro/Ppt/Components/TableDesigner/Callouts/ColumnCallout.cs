/*
 * A WinForms callout control with one drop-down of the column types compatible with the column's
 * data, preselected with the column's current type. When the user commits a different type,
 * ChangeColumn is called on the table's columns with this column and the chosen type. Any
 * exception is logged to the UI, and the callout asks its parent to close either way. BeforeClose
 * detaches the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Logging;
using Pridania.Miriro.Ppt.Base.UI;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Callouts
{
    /// <summary>
    /// Callout over a table column: chooses the column's type among the types its data fits
    /// </summary>
    public class ColumnCallout : UserControl, ICalloutControl
    {
        private readonly Column _column;
        /// <summary>
        /// Items are KeyValuePair&lt;Type, string&gt;; DisplayMember "Value" shows the string, and
        /// DropDownList prevents typed entries.
        /// </summary>
        private readonly ComboBox _typeCombo = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Value" };

        public ColumnCallout(Column column)
        {
            _column = column;
            Size = new System.Drawing.Size(180, 24);
            Controls.Add(_typeCombo);
            // A list is needed for FindIndex; if the current type is not among the compatible
            // types, the index is -1 and nothing is preselected.
            List<KeyValuePair<Type, string>> types = ColumnsRegister.CompatibleTypes(column.DataColumn()).ToList();
            _typeCombo.DataSource = types;
            _typeCombo.SelectedIndex = types.FindIndex(t => t.Key == column.GetType());
            // Subscribed after the initial selection; SelectionChangeCommitted is raised by user
            // choices, not by setting SelectedIndex in code.
            _typeCombo.SelectionChangeCommitted += OnTypeChosen;
        }

        public bool SupsendUpdateCoordinates => false;

        public bool SupportsText => false;

        public ICalloutParent CalloutParent { get; private set; }

        public UserControl Control()
        {
            return this;
        }

        public void SetCalloutParent(ICalloutParent calloutParent)
        {
            CalloutParent = calloutParent;
        }

        public void BeforeClose()
        {
            _typeCombo.SelectionChangeCommitted -= OnTypeChosen;
        }

        private void OnTypeChosen(object sender, EventArgs e)
        {
            var type = ((KeyValuePair<Type, string>)_typeCombo.SelectedItem).Key;
            try
            {
                // Choosing the type the column already has changes nothing and only closes the
                // callout.
                if (type != _column.GetType())
                {
                    _column.Table.Columns.ChangeColumn(_column, type);
                }
            }
            catch (Exception exception)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(exception);
            }
            // Runs after a success or a logged failure; the null check covers a callout whose
            // parent was never set.
            CalloutParent?.DoClose();
        }
    }
}
