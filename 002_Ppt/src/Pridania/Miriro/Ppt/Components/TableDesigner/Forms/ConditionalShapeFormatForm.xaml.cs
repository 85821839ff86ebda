/*
 * Dialog for editing shape format rules through a FormatRulesViewModel, which gets the rules and
 * the add, edit and remove buttons and becomes the DataContext.
 */
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Forms
{
    /// <summary>
    /// Interaction logic for ConditionalShapeFormatForm.xaml
    /// </summary>
    public partial class ConditionalShapeFormatForm : Window
    {
        private FormatRulesViewModel viewModel;

        public ConditionalShapeFormatForm(IEnumerable<ShapeFormatRule> rules)
        {
            InitializeComponent();

            this.viewModel = new FormatRulesViewModel(rules, addButton, editButton, removeButton);

            // The callback's flag becomes DialogResult, which ShowDialog returns to the caller, so
            // the form must be shown modally.
            this.viewModel.AddClosedCallback((isok) =>
            {
                this.DialogResult = isok;
                this.Close();
            });
            this.DataContext = this.viewModel;

            viewModel.NotifyRulesChanged();
        }

        /// <summary>
        /// Both properties read the view model on each access, so they reflect edits made while the
        /// dialog was open.
        /// </summary>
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
