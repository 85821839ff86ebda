using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Forms.Controls.WPF;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

/// <summary>
/// View Model of the table formating window
/// </summary>
internal sealed class FormatRulesViewModel3 : INotifyPropertyChanged
{
    /// <summary>
    /// Only rules in Rules can be selected, and the setter re-evaluates every selection-dependent
    /// command.
    /// </summary>
    private TextFormatRule _selectedRule;

    /// <summary>
    /// One popup is shared by all three color commands, so any of them closes an open popup instead
    /// of opening a second one.
    /// </summary>
    private Popup _popup;

    /// <summary>
    /// Multicast delegate: it gets true on Commit and false on Abort, and runs once for each
    /// registration.
    /// </summary>
    private Action<bool> _exitActions;

    /// <summary>
    /// Raised when a property value changes
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Registers an action that is pefromed when "OK" or "Cancel" is pressed
    /// </summary>
    /// <param name="act">Action to be performed when either "OK" or "Cancel" is pressed. bool specifies, if commited</param>
    public void AddResultCallback(Action<bool> act)
    {
        // Registering the same action twice makes it run twice per exit.
        _exitActions += act;
    }

    /// <summary>
    /// Unregisters an exit action
    /// </summary>
    /// <param name="act">Acion to be unregistered</param>
    public void RemoveResultCallback(Action<bool> act)
    {
        _exitActions -= act;
    }

    /// <summary>
    /// Command to add a rule
    /// </summary>
    public RelayCommand AddRule { get; private set; }

    /// <summary>
    /// Command to remove a rule
    /// </summary>
    public RelayCommand RemoveRule { get; private set; }

    /// <summary>
    /// Command to upgrade a selected rule in order
    /// </summary>
    public RelayCommand UpSelectedRule { get; private set; }

    /// <summary>
    /// Command to downgrade a selected rule in order
    /// </summary>
    public RelayCommand DownSelectedRule { get; private set; }

    /// <summary>
    /// Command to open up a color selector for the font color
    /// </summary>
    public RelayCommand ChooseFontColor { get; private set; }

    /// <summary>
    /// Command to open up a color selector for the border color
    /// </summary>
    public RelayCommand ChooseBorderColor { get; private set; }

    /// <summary>
    /// Command to open up a color selector for the back color
    /// </summary>
    public RelayCommand ChooseBackColor { get; private set; }

    /// <summary>
    /// Command to reset the font color to automatic
    /// </summary>
    public RelayCommand ResetFont { get; private set; }

    /// <summary>
    /// Command to reset the border color to automatic
    /// </summary>
    public RelayCommand ResetBorder { get; private set; }

    /// <summary>
    /// Command to reset the back color to automatic
    /// </summary>
    public RelayCommand ResetBack { get; private set; }

    /// <summary>
    /// Command to commit changes
    /// </summary>
    public RelayCommand Commit { get; private set; }

    /// <summary>
    /// Command to abort all changes
    /// </summary>
    public RelayCommand Abort { get; private set; }

    /// <summary>
    /// List of all rules
    /// </summary>
    public ObservableCollection<FormatRule> Rules { get; private set; } = new ObservableCollection<FormatRule>();

    /// <summary>
    /// States whether there were changes commited
    /// </summary>
    public bool HasChanges { get; private set; }

    /// <summary>
    /// Selected rule
    /// </summary>
    public TextFormatRule SelectedRule
    {
        get
        {
            return _selectedRule;
        }

        set
        {
            // Assigning the current rule again raises no notifications.
            if (value != _selectedRule)
            {
                // Changed
                _selectedRule = value;
                RaisePropertyChanged("SelectedRule");
                RaisePropertyChanged("HasSelectedRule");

                // The null-conditional calls allow for commands that are not yet assigned.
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

    /// <summary>
    /// States, if there is a selected rule
    /// </summary>
    public bool HasSelectedRule
    {
        get
        {
            return SelectedRule != null;
        }
    }

    /// <summary>
    /// Rules are cloned so that edits change the caller's rules only through whatever the exit
    /// callbacks do with Rules. The three elements are placement targets for the color popups.
    /// </summary>
    internal FormatRulesViewModel3(IEnumerable<FormatRule> rrules, UIElement bFontColor, UIElement bBorderColor, UIElement bTableBackColor)
    {
        // Fill rules
        rrules.ForEach((rule) =>
        {
            // Clone rules to not mutate current state
            Rules.Add(rule.Clone());
        });

        // Initialize commands
        AddRule = new RelayCommand(() =>
        {
            // The new rule is appended but not selected. The notification re-checks Down, which
            // depends on Rules.Count.
            Rules.Add(new TextFormatRule());

            RaisePropertyChanged("SelectedRule");
        });

        RemoveRule = new RelayCommand(
            () =>
            {
                // Remove returns false if the rule is not in the list, and then nothing is raised.
                if (Rules.Remove(SelectedRule))
                {
                    RaisePropertyChanged("SelectedRule");
                }
            },
            () =>
            {
                return SelectedRule != null;
            }
            );

        UpSelectedRule = new RelayCommand(
            () =>
            {
                // Put up
                var selected = SelectedRule;

                // The index is read before removal. Example: at index 2 it is removed and
                // reinserted at 1. CanExecute keeps the index above 0, so index - 1 is never
                // negative.
                var originalIndex = Rules.IndexOf(selected);

                Rules.Remove(selected);
                Rules.Insert(originalIndex - 1, selected);
            },
            () =>
            {
                // Both moves depend on list position, so RaisePropertyChanged re-evaluates them on
                // every notification.
                return SelectedRule != null && Rules.IndexOf(SelectedRule) > 0;
            });

        DownSelectedRule = new RelayCommand(
            () =>
            {
                // Put down
                var selected = SelectedRule;

                // Example: with 3 rules at index 1, the list drops to 2 and insertion at 2 puts
                // the rule last. CanExecute keeps the index below Count - 1, so the insert index
                // stays within the shortened list.
                var originalIndex = Rules.IndexOf(selected);

                Rules.Remove(selected);
                Rules.Insert(originalIndex + 1, selected);
            },
            () =>
            {
                return SelectedRule != null && Rules.IndexOf(SelectedRule) < Rules.Count - 1;
            });

        Commit = new RelayCommand(() =>
        {
            // Set before the callbacks run so they can read it. Abort never changes it.
            HasChanges = true;
            _exitActions?.Invoke(true);
        });

        Abort = new RelayCommand(() =>
        {
            _exitActions?.Invoke(false);
        });

        ChooseFontColor = new RelayCommand(() =>
        {
            // A second press toggles the open popup off. PopupClosed also clears the field when
            // the popup closes on its own.
            if (_popup == null)
            {
                _popup = new Popup();

                // CanExecute ensures SelectedRule is not null here.
                var selector = new CustomColorSelector(SelectedRule.FontColor, ChangeFontCallback);

                _popup.Child = selector;
                _popup.Closed += PopupClosed;
                _popup.Placement = PlacementMode.Bottom;
                _popup.PlacementTarget = bFontColor;
                _popup.IsOpen = true;
                // With StaysOpen false, a click outside closes the popup and raises Closed.
                _popup.StaysOpen = false;

                selector.Shown();
            }
            else
            {
                // Toggle off
                _popup.IsOpen = false;

                (_popup.Child as CustomColorSelector)?.Dispose();

                _popup = null;
            }
        }, () =>
        {
            return SelectedRule != null;
        });

        ChooseBorderColor = new RelayCommand(() =>
        {
            if (_popup == null)
            {
                _popup = new Popup();

                var selector = new CustomColorSelector(SelectedRule.BorderColor, ChangeBorderCallback);

                _popup.Child = selector;
                _popup.Closed += PopupClosed;
                _popup.Placement = PlacementMode.Bottom;
                _popup.PlacementTarget = bBorderColor;
                _popup.IsOpen = true;
                _popup.StaysOpen = false;

                selector.Shown();
            }
            else
            {
                // Toggle off
                _popup.IsOpen = false;

                (_popup.Child as CustomColorSelector)?.Dispose();

                _popup = null;
            }
        }, () =>
        {
            return SelectedRule != null;
        });

        ChooseBackColor = new RelayCommand(() =>
        {
            if (_popup == null)
            {
                _popup = new Popup();

                var selector = new CustomColorSelector(SelectedRule.BackColor, ChangeBackCallback);

                _popup.Child = selector;
                _popup.Closed += PopupClosed;
                _popup.Placement = PlacementMode.Bottom;
                _popup.PlacementTarget = bTableBackColor;
                _popup.IsOpen = true;
                _popup.StaysOpen = false;

                selector.Shown();
            }
            else
            {
                // Toggle off
                _popup.IsOpen = false;

                (_popup.Child as CustomColorSelector)?.Dispose();

                _popup = null;
            }
        }, () =>
        {
            return SelectedRule != null;
        });

        ResetFont = new RelayCommand(() =>
        {
            // Transparent and null are the reset values. Resetting the font also clears the bold
            // setting.
            SelectedRule.FontColor = Colors.Transparent;
            SelectedRule.FontBold = null;
        }, () =>
        {
            return SelectedRule != null;
        });

        ResetBorder = new RelayCommand(() =>
        {
            SelectedRule.BorderColor = Colors.Transparent;
        }, () =>
        {
            return SelectedRule != null;
        });

        ResetBack = new RelayCommand(() =>
        {
            SelectedRule.BackColor = Colors.Transparent;
        }, () =>
        {
            return SelectedRule != null;
        });
    }

    /// <summary>
    /// Handles the close event of the popup window
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void PopupClosed(object sender, EventArgs e)
    {
        // Clears the field so the next color command opens a new popup rather than toggling.
        _popup = null;
    }

    /// <summary>
    /// Callback function for the choose color button
    /// </summary>
    /// <param name="selector"></param>
    /// <param name="commit"></param>
    private void ChangeFontCallback(CustomColorSelector selector, bool commit)
    {
        if (_popup != null)
        {
            // Toggle
            _popup.IsOpen = false;
        }

        // On cancel the rule keeps its color. The value is read from the selector argument, not
        // from _popup.
        if (commit)
        {
            SelectedRule.FontColor = selector.CustomColor;
        }

        (_popup?.Child as CustomColorSelector)?.Dispose();

        _popup = null;
    }

    private void ChangeBorderCallback(CustomColorSelector selector, bool commit)
    {
        if (_popup != null)
        {
            // Toggle
            _popup.IsOpen = false;
        }

        if (commit)
        {
            SelectedRule.BorderColor = selector.CustomColor;
        }

        (_popup?.Child as CustomColorSelector)?.Dispose();

        _popup = null;
    }

    private void ChangeBackCallback(CustomColorSelector selector, bool commit)
    {
        if (_popup != null)
        {
            // Toggle
            _popup.IsOpen = false;
        }

        if (commit)
        {

            SelectedRule.BackColor = selector.CustomColor;
        }

        (_popup?.Child as CustomColorSelector)?.Dispose();

        _popup = null;
    }

    /// <summary>
    /// Every notification also refreshes Up and Down, because their availability depends on list
    /// order.
    /// </summary>
    protected void RaisePropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        UpSelectedRule?.NotifyCanExecuteChanged();
        DownSelectedRule?.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Lets callers re-push selection and Up/Down state after changing rules from outside.
    /// </summary>
    public void RefreshSelectionState()
    {
        RaisePropertyChanged("SelectedRule");
    }
}
