/*
 * Backs an editor for a list of formatting rules. The constructor fills Rules with the Clone
 * results of the given rules and builds relay commands that add, remove and reorder rules, pick or
 * reset the selected rule's font, border and back colors, and close the editor. Commands that act
 * on a rule read SelectedRule, and their can-execute checks are refreshed when the selection
 * changes or a property is raised. All three color commands share one popup field, so at most one
 * color selector is tracked at a time. Closing goes through handlers passed to AddCloseHandler,
 * which receive true from Commit and false from Abort.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Forms.Controls.WPF;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;

internal sealed class FormatRulesViewModel2 : INotifyPropertyChanged
{
    /// <summary>
    /// Placement targets for the three color popups; each popup opens below its own anchor.
    /// </summary>
    private readonly UIElement _fontAnchor;
    private readonly UIElement _borderAnchor;
    private readonly UIElement _backAnchor;
    private NumberFormatRule _selectedlRule;
    /// <summary>
    /// The single popup shared by the font, border and back color commands; null means none is
    /// tracked, so the next color command opens one instead of closing it.
    /// </summary>
    private Popup _popup;
    /// <summary>
    /// Multicast callback built up by AddCloseHandler; null until a handler is added, which is why
    /// Commit and Abort invoke it with ?.
    /// </summary>
    private Action<bool> _shouldCommit;

    internal FormatRulesViewModel2(IEnumerable<FormatRule> rules, UIElement fontAnchor, UIElement borderAnchor, UIElement backAnchor)
    {
        _fontAnchor = fontAnchor;
        _borderAnchor = borderAnchor;
        _backAnchor = backAnchor;
        // Rules gets what Clone returns for each input rule, not the input objects themselves.
        rules.ForEach(r => Rules.Add(r.Clone()));
        // Raising SelectedRule after adding refreshes the Up and Down checks, since a larger Count
        // can make the selected rule movable down.
        AddRule = new RelayCommand(delegate { Rules.Add(new NumberFormatRule()); RaisePropertyChanged("SelectedRule"); });
        RemoveRule = new RelayCommand(delegate { if (Rules.Remove(SelectedRule)) RaisePropertyChanged("SelectedRule"); }, () => SelectedRule != null);
        // Removing first shifts later items left, so inserting at pos - 1 moves the rule up one
        // place: a rule at index 2 is removed, then inserted at 1. The guard keeps index 0 from
        // reaching Insert(-1).
        UpSelectedRule = new RelayCommand(delegate { var rule = SelectedRule; var pos = Rules.IndexOf(rule); Rules.Remove(rule); Rules.Insert(pos - 1, rule); }, () => SelectedRule != null && Rules.IndexOf(SelectedRule) > 0);
        // After removal, inserting at pos + 1 lands one place later: a rule at index 1 of 4 goes
        // to index 2. The guard refuses the last index, whose pos + 1 would exceed the shortened
        // list.
        DownSelectedRule = new RelayCommand(delegate { var rule = SelectedRule; var pos = Rules.IndexOf(rule); Rules.Remove(rule); Rules.Insert(pos + 1, rule); }, () => SelectedRule != null && Rules.IndexOf(SelectedRule) < Rules.Count - 1);
        // HasChanges is set only here, so it stays false when the editor is closed through Abort.
        Commit = new RelayCommand(delegate { HasChanges = true; _shouldCommit?.Invoke(true); });
        Abort = new RelayCommand(delegate { _shouldCommit?.Invoke(false); });
        ChooseFontColor = new RelayCommand(delegate
        {
            // A second invocation while a popup is tracked, from any of the three color commands,
            // closes and disposes that popup instead of opening another.
            if (_popup == null)
            {
                var popup = new Popup();
                // The selector's callback closes the popup, copies the picked color into the rule
                // only when ok is true, disposes the selector and clears the shared field.
                var selector = new CustomColorSelector(SelectedRule.FontColor, (sender, ok) =>
                {
                    if (_popup != null)
                    {
                        _popup.IsOpen = false;
                    }
                    if (ok)
                    {
                        SelectedRule.FontColor = sender.CustomColor;
                    }
                    (_popup?.Child as CustomColorSelector)?.Dispose();
                    _popup = null;
                });
                popup.Child = selector;
                // With StaysOpen false the popup can close on its own, and this handler clears
                // _popup so the next command opens a fresh one.
                popup.Closed += ColorSelector_Closed;
                popup.Placement = PlacementMode.Bottom;
                popup.PlacementTarget = _fontAnchor;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                selector.Shown();
                _popup = popup;
            }
            else
            {
                _popup.IsOpen = false;
                (_popup.Child as CustomColorSelector)?.Dispose();
                _popup = null;
            }
        }, () => SelectedRule != null);
        // Same toggle as ChooseFontColor, but edits BorderColor and anchors to _borderAnchor.
        ChooseBorderColor = new RelayCommand(delegate
        {
            if (_popup == null)
            {
                var popup = new Popup();
                var selector = new CustomColorSelector(SelectedRule.BorderColor, (sender, ok) =>
                {
                    if (_popup != null)
                    {
                        _popup.IsOpen = false;
                    }
                    if (ok)
                    {
                        SelectedRule.BorderColor = sender.CustomColor;
                    }
                    (_popup?.Child as CustomColorSelector)?.Dispose();
                    _popup = null;
                });
                popup.Child = selector;
                popup.Closed += ColorSelector_Closed;
                popup.Placement = PlacementMode.Bottom;
                popup.PlacementTarget = _borderAnchor;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                selector.Shown();
                _popup = popup;
            }
            else
            {
                _popup.IsOpen = false;
                (_popup.Child as CustomColorSelector)?.Dispose();
                _popup = null;
            }
        }, () => SelectedRule != null);
        // Same toggle as ChooseFontColor, but edits BackColor and anchors to _backAnchor.
        ChooseBackColor = new RelayCommand(delegate
        {
            if (_popup == null)
            {
                var popup = new Popup();
                var selector = new CustomColorSelector(SelectedRule.BackColor, (sender, ok) =>
                {
                    if (_popup != null)
                    {
                        _popup.IsOpen = false;
                    }
                    if (ok)
                    {
                        SelectedRule.BackColor = sender.CustomColor;
                    }
                    (_popup?.Child as CustomColorSelector)?.Dispose();
                    _popup = null;
                });
                popup.Child = selector;
                popup.Closed += ColorSelector_Closed;
                popup.Placement = PlacementMode.Bottom;
                popup.PlacementTarget = _backAnchor;
                popup.IsOpen = true;
                popup.StaysOpen = false;
                selector.Shown();
                _popup = popup;
            }
            else
            {
                _popup.IsOpen = false;
                (_popup.Child as CustomColorSelector)?.Dispose();
                _popup = null;
            }
        }, () => SelectedRule != null);
        // Resetting the font clears both the color, to Colors.Transparent, and FontBold, to null.
        ResetFont = new RelayCommand(delegate
        {
            SelectedRule.FontColor = Colors.Transparent;
            SelectedRule.FontBold = null;
        }, () => SelectedRule != null);
        ResetBorder = new RelayCommand(delegate { SelectedRule.BorderColor = Colors.Transparent; }, () => SelectedRule != null);
        ResetBack = new RelayCommand(delegate { SelectedRule.BackColor = Colors.Transparent; }, () => SelectedRule != null);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Handlers combine as a multicast delegate, so a handler added twice runs twice on each close.
    /// </summary>
    public void AddCloseHandler(Action<bool> shouldCommit)
    {
        _shouldCommit += shouldCommit;
    }

    /// <summary>
    /// Removes only the last matching occurrence of a handler added more than once.
    /// </summary>
    public void RemoveCloseHandler(Action<bool> shouldCommit)
    {
        _shouldCommit -= shouldCommit;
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
    public ObservableCollection<FormatRule> Rules { get; private set; } = new ObservableCollection<FormatRule>();
    /// <summary>
    /// Becomes true only through Commit and never returns to false.
    /// </summary>
    public bool HasChanges { get; private set; }

    public NumberFormatRule SelectedRule
    {
        get
        {
            return _selectedlRule;
        }
        set
        {
            // Assigning the same instance raises nothing, which avoids needless notifications and
            // command refreshes.
            if (!ReferenceEquals(value, _selectedlRule))
            {
                this._selectedlRule = value;
                RaisePropertyChanged("SelectedRule");
                // HasSelectedRule is computed from SelectedRule and has no setter, so its change
                // must be raised here.
                RaisePropertyChanged("HasSelectedRule");
                // Every predicate below reads SelectedRule, so each command's can-execute state
                // must be re-queried.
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

    protected void RaisePropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        // Up and Down are refreshed on every raise because their checks depend on the selected
        // rule's position and on Count, which can change without the selection changing.
        UpSelectedRule?.NotifyCanExecuteChanged();
        DownSelectedRule?.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Runs when the popup closes for any reason, including a click outside it.
    /// </summary>
    private void ColorSelector_Closed(object sender, EventArgs e)
    {
        _popup = null;
    }

    /// <summary>
    /// Lets callers that change Rules from outside re-trigger the SelectedRule notification and the
    /// Up and Down checks.
    /// </summary>
    public void NotifyRulesChanged()
    {
        RaisePropertyChanged("SelectedRule");
    }
}
