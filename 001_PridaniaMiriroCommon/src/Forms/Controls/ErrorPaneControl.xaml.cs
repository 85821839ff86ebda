/*
 * Shows an error message in the pane's label, using a shared default text when the message is
 * null, empty or whitespace. It also stores the exception that came with the message, if there was
 * one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Pridania.Miriro.Common.Forms.Controls
{
    /// <summary>
    /// Interaction logic for ErrorPaneControl.xaml
    /// </summary>
    public partial class ErrorPaneControl : UserControl
    {
        private Exception _exception;

        public ErrorPaneControl()
        {
            InitializeComponent();
        }

        public void Notification(string message)
        {
            // Clears any exception stored by an earlier call, so the pane does not keep one that
            // belongs to a previous message.
            _exception = null;
            lbMessage.Content = String.IsNullOrWhiteSpace(message) ? Strings.UnexpectedErrorMesage : message;
        }

        public void Notification(string message, Exception exception)
        {
            _exception = exception;
            lbMessage.Content = String.IsNullOrWhiteSpace(message) ? Strings.UnexpectedErrorMesage : message;
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
