using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows;
using Pridania.Miriro.Common.Contracts;

namespace Pridania.Miriro.Common.Forms
{
    /// <summary>
    /// Interaction logic for PridaniaWaitForm.xaml:
    /// a modal window shown while an action runs in the background; it closes itself when the action ends.
    /// </summary>
    public partial class PridaniaWaitForm : Window
    {
        private readonly Action _action;
        private Exception _error;
        private bool _isFinished;

        public PridaniaWaitForm(string message, Action action)
        {
            InitializeComponent();

            _action = action;
            if (!string.IsNullOrWhiteSpace(message))
            {
                _message.Text = message;
            }
        }

        /// <summary>
        /// Runs the action in the background and shows the wait form until it ends.
        /// An exception of the action is thrown again after the form has closed.
        /// </summary>
        public static void ShowFormModal(Action action)
        {
            ShowFormModal(null, action);
        }

        /// <summary>
        /// Runs the action in the background and shows the wait form with the message until it ends.
        /// An exception of the action is thrown again after the form has closed.
        /// </summary>
        public static void ShowFormModal(string message, Action action)
        {
            ShowFormModal(message, action, null);
        }

        /// <summary>
        /// Runs the action in the background and shows each message it reports to <paramref name="progress"/> until it ends.
        /// </summary>
        public static void ShowFormModal(Action action, IProgressCallbackSubscriber progress)
        {
            ShowFormModal(null, action, progress);
        }

        private static void ShowFormModal(string message, Action action, IProgressCallbackSubscriber progress)
        {
            var form = new PridaniaWaitForm(message, action);
            Action<string> report = text => form.Dispatcher.Invoke(() => form._message.Text = text);
            if (progress != null)
            {
                progress.ProgressOccured += report;
            }
            form.ShowDialog();
            if (progress != null)
            {
                progress.ProgressOccured -= report;
            }

            if (form._error != null)
            {
                ExceptionDispatchInfo.Capture(form._error).Throw();
            }
        }

        /// <summary>
        /// Shows the wait form with the message without waiting; it stays until <see cref="ForceClose"/>.
        /// </summary>
        public static PridaniaWaitForm ShowForm(string message)
        {
            var form = new PridaniaWaitForm(message, null);
            form.Show();
            return form;
        }

        public void ForceClose()
        {
            _isFinished = true;
            Close();
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            if (_action == null)
            {
                return;
            }

            Task.Run(_action).ContinueWith(task =>
            {
                _error = task.Exception?.GetBaseException();
                Dispatcher.Invoke(() =>
                {
                    _isFinished = true;
                    Close();
                });
            });
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The form stays open until the action has ended
            e.Cancel = !_isFinished;
            base.OnClosing(e);
        }
    }
}
