/*
 * Dialog for editing text format rules; a FormatRulesViewModel3 holds the rules, drives the three
 * buttons, serves as the DataContext, and its result callback closes the window.
 */
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Forms
{
    /// <summary>
    /// Interaction logic for ConditionalTextFormatForm.xaml
    /// </summary>
    public partial class ConditionalTextFormatForm : Window
    {
        private FormatRulesViewModel3 viewModel;

        public ConditionalTextFormatForm(IEnumerable<TextFormatRule> rules)
        {
            InitializeComponent();

            this.viewModel = new FormatRulesViewModel3(rules, addButton, editButton, removeButton);

            this.viewModel.AddResultCallback((isok) =>
            {
                this.DialogResult = isok;
                this.Close();
            });
            this.DataContext = this.viewModel;

            // Called after the DataContext is assigned, once the view model is wired to the
            // buttons and the callback.
            viewModel.RefreshSelectionState();
        }

        public bool HasChanged { get => viewModel.HasChanges; }
        public IEnumerable<FormatRule> Rules { get => viewModel.Rules; }

        /// <summary>
        /// When there is at least one rule, the grid is laid out first and then row 0 is selected.
        /// </summary>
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
