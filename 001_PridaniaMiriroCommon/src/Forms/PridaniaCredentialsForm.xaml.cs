/*
 * Collects a user name and password in a modal window and returns them as a key/value pair, with
 * the name as key and the password as value. ShowFormModal shows the form under an owner and
 * copies Result only when the dialog reports true; otherwise the caller gets a default pair with
 * both parts null. SyncWidgetState enables the OK button only while both fields hold input. It
 * runs on construction and on each change to either field.
 */
using Pridania.Miriro.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Pridania.Miriro.Common.Forms
{
    /// <summary>
    /// Interaction logic for PridaniaCredentialsForm.xaml
    /// </summary>
    public partial class PridaniaCredentialsForm : Window
    {
        private KeyValuePair<string, string> result;

        public PridaniaCredentialsForm()
        {
            InitializeComponent();
            this.SyncWidgetState();
        }

        public KeyValuePair<string, string> Result
        {
            get { return this.result; }
        }

        private void SetResult(KeyValuePair<string, string> credentials)
        {
            this.result = credentials;
        }
        
        public static KeyValuePair<string, string> ShowFormModal(Window owner)
        {
            KeyValuePair<string, string> result = new KeyValuePair<string, string>();

            PridaniaCredentialsForm form = new PridaniaCredentialsForm();
            form.Owner = owner;

            if (form.ShowDialog() == true)
            {
                result = form.Result;
            }
            return result;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Docks to the active window only when no owner is set at the time this runs.
            if (this.Owner == null)
            {
                this.DockInActiveWindow(true);
            }
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            this.DisableMinMaxTitleButtons();
            this.txtUserName.Focus();
        }

        private void SyncWidgetState()
        {
            // The name is trimmed for this check but the password is not, so a name of "  " keeps
            // OK disabled while a password of "  " counts as filled.
            if (this.txtUserName.Text.Trim() != string.Empty &&
                this.txtPassword.Password != string.Empty)
            {
                this.btnOk.IsEnabled = true;
            }
            else
            {
                this.btnOk.IsEnabled = false;
            }
        }

        private void txtUserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.SyncWidgetState();
        }

        private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            this.SyncWidgetState();
        }

        private void ButtonDialogOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            // The result is stored before Close so that ShowFormModal can read it after ShowDialog
            // returns true; the stored name is the trimmed text.
            SetResult(new KeyValuePair<string, string>(this.txtUserName.Text.Trim(), this.txtPassword.Password));
            this.Close();
        }

        private void ButtonDialogCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
