/*
 * Asks the user a yes-or-no question in a modal window and reduces the outcome to a plain bool.
 * Both ShowFormModal overloads build the form with the message and show it; the second also sets
 * an owner and centers on it. The OK and Cancel handlers set DialogResult, which ShowDialog hands
 * back.
 */
using Pridania.Miriro.Common.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Pridania.Miriro.Common.Forms
{
    /// <summary>
    /// Interaction logic for PridaniaConfirmationForm.xaml
    /// </summary>
    public partial class PridaniaConfirmationForm : UI.PridaniaWindow
    {

        public PridaniaConfirmationForm(string message)
        {
            InitializeComponent();

            this.tbMessage.Text = message;
        }

        public static bool ShowFormModal(string message)
        {
            PridaniaConfirmationForm form = new PridaniaConfirmationForm(message);
            bool? result = form.ShowDialog();
            // A null result, as when the window closes without either button setting DialogResult,
            // counts as a refusal, so callers get true only from the OK handler.
            if (!result.HasValue)
            {
                return false;
            }
            else
            {
                return result.Value;
            }
        }

        public static bool ShowFormModal(Window owner, string message)
        {
            PridaniaConfirmationForm form = new PridaniaConfirmationForm(message);
            form.Owner = owner;
            // Placing the form relative to its owner relies on the Owner assigned on the line
            // above.
            form.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            bool? result = form.ShowDialog();
            if (!result.HasValue)
            {
                return false;
            }
            else
            {
                return result.Value;
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.DockInActiveWindow(true);
        }

        private void ButtonDialogOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void ButtonDialogCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
