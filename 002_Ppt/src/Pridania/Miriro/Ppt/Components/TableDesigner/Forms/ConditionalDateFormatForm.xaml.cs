/*
 * Dialog for editing date format rules. The constructor hands the rules and the add, edit and
 * remove buttons to a FormatRuleEditor and binds the window to it. The editor's commit callback
 * then closes the window with its result, and callers read HasChanged and Rules afterwards.
 */
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Forms
{
    /// <summary>
    /// Interaction logic for ConditionalDateFormatForm.xaml
    /// </summary>
    public partial class ConditionalDateFormatForm : Window
    {
        private FormatRuleEditor viewModel;

        public ConditionalDateFormatForm(IEnumerable<DateFormatRule> rules)
        {
            InitializeComponent();

            this.viewModel = new FormatRuleEditor(rules, addButton, editButton, removeButton);

            // Setting DialogResult requires the window to have been opened with ShowDialog;
            // otherwise WPF throws InvalidOperationException.
            this.viewModel.AddCommitCallback((isok) =>
            {
                this.DialogResult = isok;
                this.Close();
            });
            this.DataContext = this.viewModel;

            viewModel.RaiseStateChanged();
        }

        public bool HasChanged { get => viewModel.HasChanges; }
        public IEnumerable<FormatRule> Rules { get => viewModel.Rules; }

        protected override void OnContentRendered(EventArgs e)
        {
            if (viewModel.Rules.Count > 0)
            {
                this.rulesGrid.UpdateLayout();
                this.rulesGrid.SelectedIndex = 0;
            }
        }
    }
}
