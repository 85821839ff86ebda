/*
 * Backs an editor for a list of format rules: the constructor adds a Clone of each incoming rule
 * to Rules and builds every RelayCommand the view binds to. Changing SelectedRule raises change
 * notifications and re-evaluates each command's can-execute check, so buttons follow the
 * selection. The three color commands share one popup field: while a picker is open, pressing any
 * of them closes it instead of opening another. Commit sets HasChanges and Abort does not; each
 * passes its outcome to the callbacks registered through AddClosedCallback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
using Pridania.Miriro.Common.Forms.Controls.WPF;
using Pridania.Miriro.Common.Model;
using System.Windows.Controls.Primitives;
using System.Windows;

internal sealed class FormatRulesViewModel : INotifyPropertyChanged
{
    private ShapeFormatRule selectedRule;
    private Popup colorPicker;
    private PropertyChangedEventHandler handlers;
    private Action<bool> abortOrCommit;

    internal FormatRulesViewModel(IEnumerable<FormatRule> rules, UIElement textRectangle, UIElement borderRectangle, UIElement backRectangle)
    {
        rules.ForEach(r => 
        Rules.Add(r.Clone()));
        AddRule = new RelayCommand(() =>
        {
            Rules.Add(new ShapeFormatRule());
            OnPropertyChanged(nameof(HasSelectedRule));
        });
        RemoveRule = new RelayCommand(() =>
        {
            // Remove returns false when SelectedRule is null or already gone, and then no
            // notification is raised.
            if (Rules.Remove(SelectedRule))
                OnPropertyChanged(nameof(HasSelectedRule));
        }, () => SelectedRule != null);
        // Moving up removes the rule and reinserts it one slot earlier; with four rules, the rule
        // at index 2 ends at index 1. The can-execute check keeps the index above 0, so the insert
        // position is never -1.
        UpSelectedRule = new RelayCommand(() => 
        {
            var rule = SelectedRule;
            int index = Rules.IndexOf(rule);
            Rules.Remove(rule);
            Rules.Insert(index - 1, rule);
        }, () =>
             SelectedRule != null && Rules.IndexOf(SelectedRule) > 0
        );
        // Moving down removes the rule and reinserts it one slot later; with four rules, the rule
        // at index 2 ends at index 3. The check stops the last rule, whose index + 1 would exceed
        // the shortened list.
        DownSelectedRule = new RelayCommand(() =>
        {
            var rule = SelectedRule;
            int index = Rules.IndexOf(rule);
            Rules.Remove(rule);
            Rules.Insert(index + 1, rule);
        }, () =>
             SelectedRule != null && Rules.IndexOf(SelectedRule) < Rules.Count - 1
        );
        Commit = new RelayCommand(() =>
        {
            // HasChanges is set only here, so a caller can tell a commit apart from an abort.
            this.HasChanges = true;
            this.abortOrCommit?.Invoke(true);
        });
        Abort = new RelayCommand(() =>
        {
            this.abortOrCommit?.Invoke(false);
        });
        ChooseFontColor = new RelayCommand(() =>
        {
            // Inside this branch the local named colorPicker is the selector control, while
            // this.colorPicker is the popup field that marks a picker as open.
            if (colorPicker == null)
            {
                var popup = new Popup();
                // The selector's callback closes the popup, writes the chosen color only when ok
                // is true, disposes the selector and clears the field, so the next press opens a
                // fresh picker.
                var colorPicker = new CustomColorSelector(SelectedRule.FontColor, delegate (CustomColorSelector sender, bool ok)
                {
                    if (this.colorPicker != null)
                        this.colorPicker.IsOpen = false;
                    if (ok)
                        SelectedRule.FontColor = sender.CustomColor;
                    (this.colorPicker?.Child as CustomColorSelector)?.Dispose();
                    this.colorPicker = null;
                });
                popup.Child = colorPicker;
                // With StaysOpen false a click outside closes the popup, and this handler then
                // clears the field so the next press opens a picker again.
                popup.Closed += FormatRuleEditorWindowViewModel_Closed;
                popup.Placement = PlacementMode.Bottom;
                popup.PlacementTarget = textRectangle;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                colorPicker.Shown();
                this.colorPicker = popup;
            }
            else
            {
                // A second press while a picker is open closes it and disposes its selector
                // instead of opening another.
                this.colorPicker.IsOpen = false;
                (colorPicker.Child as CustomColorSelector)?.Dispose();
                colorPicker = null;
            }
        },
        () => SelectedRule != null);
        // Same flow as ChooseFontColor, but it edits BorderColor and places the popup below
        // borderRectangle.
        ChooseBorderColor = new RelayCommand(() =>
        {
            if (colorPicker == null)
            {
                var popup = new Popup();
                var colorPicker = new CustomColorSelector(SelectedRule.BorderColor, delegate (CustomColorSelector sender, bool ok)
                {
                    if (this.colorPicker != null)
                        this.colorPicker.IsOpen = false;
                    if (ok)
                        SelectedRule.BorderColor = sender.CustomColor;
                    (this.colorPicker?.Child as CustomColorSelector)?.Dispose();
                    this.colorPicker = null;
                });
                popup.Child = colorPicker;
                popup.Closed += FormatRuleEditorWindowViewModel_Closed;
                popup.Placement = PlacementMode.Bottom;
                popup.PlacementTarget = borderRectangle;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                colorPicker.Shown();
                this.colorPicker = popup;
            }
            else
            {
                this.colorPicker.IsOpen = false;
                (colorPicker.Child as CustomColorSelector)?.Dispose();
                colorPicker = null;
            }
        },
        () => SelectedRule != null);
        // Same flow as ChooseFontColor, but it edits BackColor and places the popup below
        // backRectangle.
        ChooseBackColor = new RelayCommand(() =>
        {
            if (colorPicker == null)
            {
                var popup = new Popup();
                var colorPicker = new CustomColorSelector(SelectedRule.BackColor, delegate (CustomColorSelector sender, bool ok)
                {
                    if (this.colorPicker != null)
                        this.colorPicker.IsOpen = false;
                    if (ok)
                        SelectedRule.BackColor = sender.CustomColor;
                    (this.colorPicker?.Child as CustomColorSelector)?.Dispose();
                    this.colorPicker = null;
                });
                popup.Child = colorPicker;
                popup.Closed += FormatRuleEditorWindowViewModel_Closed;
                popup.Placement = PlacementMode.Bottom;
                popup.PlacementTarget = backRectangle;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                colorPicker.Shown();
                this.colorPicker = popup;
            }
            else
            {
                this.colorPicker.IsOpen = false;
                (colorPicker.Child as CustomColorSelector)?.Dispose();
                colorPicker = null;
            }
        },
        () => SelectedRule != null);
        // Writes Colors.Transparent and a null FontBold into the selected rule.
        ResetFont = new RelayCommand(() =>
        {
            SelectedRule.FontColor = Colors.Transparent;
            SelectedRule.FontBold = null;
        },
        () => SelectedRule != null);
        ResetBorder = new RelayCommand(() =>
        {
            SelectedRule.BorderColor = Colors.Transparent;
        },
        () => SelectedRule != null);
        ResetBack = new RelayCommand(() =>
        {
            SelectedRule.BackColor = Colors.Transparent;
        },
        () => SelectedRule != null);
    }


    /// <summary>
    /// The event is stored in the handlers field so OnPropertyChanged can invoke it directly.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            handlers += value;
        }
        remove
        {
            handlers -= value;
        }
    }

    /// <summary>
    /// Callbacks combine into one multicast delegate; each registered one receives true from Commit
    /// and false from Abort.
    /// </summary>
    public void AddClosedCallback(Action<bool> doAbortOrCommit)
    {
        this.abortOrCommit += doAbortOrCommit;
    }
    public void RemoveClosedCallback(Action<bool> doAbortOrCommit)
    {
        this.abortOrCommit -= doAbortOrCommit;
    }

    public RelayCommand AddRule { get; private set; }

    public RelayCommand RemoveRule { get; private set; }

    public RelayCommand UpSelectedRule { get; private set; }

    public RelayCommand DownSelectedRule { get; private set; }

    public RelayCommand ChooseFontColor { get; private set; }

    public RelayCommand ChooseBorderColor { get; private set; }

    public RelayCommand ChooseBackColor { get; private set; }

    public RelayCommand ResetFont { get; private set; }

    public RelayCommand ResetBorder { get; private set; }

    public RelayCommand ResetBack { get; private set; }


    public RelayCommand Commit { get; private set; }

    public RelayCommand Abort { get; private set; }

    /// <summary>
    /// Initialized at declaration so it already exists when the constructor adds the cloned rules.
    /// </summary>
    public ObservableCollection<FormatRule> Rules { get; private set; } =
        new ObservableCollection<FormatRule>();

    public bool HasChanges { get; private set; }

    public ShapeFormatRule SelectedRule
    {
        get => selectedRule;
        set
        {
            // Assigning the rule already selected does nothing; a different value, including null,
            // refreshes every command's can-execute state.
            if (value != selectedRule)
            {
                selectedRule = value;

                OnPropertyChanged(nameof(SelectedRule));
                OnPropertyChanged(nameof(HasSelectedRule));
                RemoveRule?.NotifyCanExecuteChanged();
                UpSelectedRule?.NotifyCanExecuteChanged();
                DownSelectedRule?.NotifyCanExecuteChanged();
                ChooseFontColor?.NotifyCanExecuteChanged();
                ChooseBorderColor?.NotifyCanExecuteChanged();
                ChooseBackColor?.NotifyCanExecuteChanged();
                ResetFont?.NotifyCanExecuteChanged();
                ResetBorder?.NotifyCanExecuteChanged();
                ResetBack?.NotifyCanExecuteChanged();
            }
        }
    }

    public bool HasSelectedRule => SelectedRule != null;


    /// <summary>
    /// Besides raising PropertyChanged, this refreshes the up and down commands, because their
    /// can-execute depends on the rule's position, which adding or removing rules can change while
    /// the selection stays the same.
    /// </summary>
    protected void OnPropertyChanged(string name)
    {
        handlers?.Invoke(this, new PropertyChangedEventArgs(name));
        UpSelectedRule?.NotifyCanExecuteChanged();
        DownSelectedRule?.NotifyCanExecuteChanged();
    }

    private void FormatRuleEditorWindowViewModel_Closed(object sender, EventArgs e)
    {
        this.colorPicker = null;
    }

    /// <summary>
    /// For callers that change Rules outside these commands; it raises HasSelectedRule and, through
    /// OnPropertyChanged, refreshes the up and down commands.
    /// </summary>
    public void NotifyRulesChanged()
    {
        OnPropertyChanged(nameof(HasSelectedRule));
    }
}
