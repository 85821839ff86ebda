/*
 * Shows a table paint failure and lets the user inspect or retry it. SetMoreInformations stores
 * the table, message and trace that the two click handlers later read, so it must run first for
 * them to act.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Pridania.Miriro.Common.Extensions.Ppt;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Controls
{
    public partial class TablePaintErrorControl : UserControl
    {
        private string _message;
        private string _trace;
        private Model.Table _table;

        public TablePaintErrorControl()
        {
            this.InitializeComponent();
        }

        public void SetMoreInformations(Model.Table table, string message, string trace)
        {
            this._table = table;
            this._message = message;
            this._trace = trace;
            // Details stay collapsed only when both texts are blank; for example, message "" and
            // trace null give Collapsed.
            this.detailsBlock.Visibility = string.IsNullOrWhiteSpace(this._message) && string.IsNullOrWhiteSpace(this._trace) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void TraceIcon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Before SetMoreInformations runs, both values passed here are still null.
            Forms.PaintErrorTraceForm.ShowFormModal(this._message, this._trace);
        }

        private void HyperlinkMoreInformations_Click(object sender, RoutedEventArgs e)
        {
            // Any exception inside is caught and reported to the user as a warning.
            Common.Utils.Execute.Call(() =>
            {
                // A null anywhere in the chain yields null, which is not true, so no refresh is
                // requested.
                if (this._table?.Adorner?.BoundingShape?.IsValid() == true)
                {
                    var tableObserver = Common.PridaniaFactory.GetInstance<Service.TableObserver>();
                    var tableService = Common.PridaniaFactory.GetInstance<Service.TableService>();
                    tableObserver.DetectChanges(Service.TableChangeRequest.RefreshRequested, this._table);
                }
            }, Common.Utils.Execute.CatchMode.WarnUser);
        }
    }
}
