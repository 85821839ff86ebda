/*
 * Backs a dialog for editing an ordered list of formatting rules; the list starts as clones of the
 * caller's rules. Commands add, remove and reorder rules, pick font, border and back colors
 * through one shared popup, and reset those colors on the selected rule. Changing the selection
 * refreshes the enabled state of every command that needs a rule. Commit and Abort do not close
 * anything themselves; they pass true or false to the callbacks registered through
 * AddCommitCallback, and Commit also sets HasChanges so the caller knows to read Rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Forms.Controls.WPF;
using System.Collections.ObjectModel;

internal sealed class FormatRuleEditor : INotifyPropertyChanged
{
    private DateFormatRule selectedRule;
    /// <summary>
    /// One popup serves all three color commands, so at most one color selector is open at a time.
    /// </summary>
    private Popup popup;
    private PropertyChangedEventHandler propertyChanged;
    /// <summary>
    /// Multicast callbacks receiving true from Commit and false from Abort.
    /// </summary>
    private Action<bool> dialogResultChanged;
    private RelayCommand addRule;
    private RelayCommand removeRule;
    private RelayCommand upSelectedRule;
    private RelayCommand downSelectedRule;
    private RelayCommand chooseFontColor;
    private RelayCommand chooseBorderColor;
    private RelayCommand chooseBackColor;
    private RelayCommand resetFont;
    private RelayCommand resetBorder;
    private RelayCommand resetBack;
    private RelayCommand commit;
    private RelayCommand abort;
    /// <summary>
    /// Holds clones, so edits made here stay off the caller's rule objects.
    /// </summary>
    private ObservableCollection<FormatRule> rules = new ObservableCollection<FormatRule>();
    /// <summary>
    /// Set only by Commit and never cleared.
    /// </summary>
    private bool hasChanges;

    internal FormatRuleEditor(IEnumerable<FormatRule> rules, UIElement chooseFontColorTarget, UIElement chooseBorderColorTarget, UIElement chooseBackColorTarget)
    {
        // Each rule is cloned before it is added.
        rules.ForEach(rule =>
        {
            this.Rules.Add(rule.Clone());
        });

        this.AddRule = new RelayCommand(() =>
        {
            // New rules are appended at the end, with Value set to the current date and time.
            this.Rules.Add(new DateFormatRule { Value = DateTime.Now});
            this.OnPropertyChanged(nameof(this.Rules));
        });

        this.RemoveRule = new RelayCommand(() =>
        {
            // Remove returns false when SelectedRule is null or not in the list, and then no
            // change is announced.
            if (this.Rules.Remove(this.SelectedRule))
            {
                this.OnPropertyChanged(nameof(this.Rules));
            }
        }, () => this.SelectedRule != null);

        // Moves the selection one place up by removing it and reinserting it at its old index
        // minus one, e.g. [A,B,C] with B at 1 becomes [A,C] and then [B,A,C].
        this.UpSelectedRule = new RelayCommand(() =>
        {
            var selected = this.SelectedRule;
            var index = this.Rules.IndexOf(selected);
            this.Rules.Remove(selected);
            this.Rules.Insert(index - 1, selected);
        }, () => this.SelectedRule != null && this.Rules.IndexOf(this.SelectedRule) > 0);

        // Removing the item shifts the later items left by one, so inserting at the old index plus
        // one lands it after its old neighbour: [A,B,C] with B at 1 becomes [A,C] and then
        // [A,C,B]. CanExecute keeps the index below Count - 1, so the insert stays in range.
        this.DownSelectedRule = new RelayCommand(() =>
        {
            var selected = this.SelectedRule;
            var index = this.Rules.IndexOf(selected);
            this.Rules.Remove(selected);
            this.Rules.Insert(index + 1, selected);
        }, () => this.SelectedRule != null && this.Rules.IndexOf(this.SelectedRule) < this.Rules.Count - 1);

        this.Commit = new RelayCommand(() =>
        {
            this.HasChanges = true;
            this.dialogResultChanged?.Invoke(true);
        });

        this.Abort = new RelayCommand(() =>
        {
            this.dialogResultChanged?.Invoke(false);
        });

        // Works as a toggle: with no popup it builds and opens a selector seeded with the rule's
        // current font color; with a popup open, from any of the three color commands, it closes
        // and disposes it instead of opening a new one.
        this.ChooseFontColor = new RelayCommand(() =>
        {
            if (this.popup == null)
            {
                this.popup = new Popup();
                var selector = new CustomColorSelector(this.SelectedRule.FontColor, this.CloseFontColorPopup);
                this.popup.Child = selector;
                // PopupClosed clears the field when the popup closes itself, so the next press
                // opens a fresh popup instead of taking the close branch.
                this.popup.Closed += this.PopupClosed;
                this.popup.Placement = PlacementMode.Bottom;
                this.popup.PlacementTarget = chooseFontColorTarget;
                this.popup.IsOpen = true;
                // With StaysOpen false, a click outside the popup closes it and raises Closed.
                this.popup.StaysOpen = false;
                selector.Shown();
            }
            else
            {
                this.popup.IsOpen = false;
                (this.popup.Child as CustomColorSelector)?.Dispose();
                this.popup = null;
            }
        }, () => this.SelectedRule != null);

        // Same toggle as ChooseFontColor, but for BorderColor and placed under the border target.
        this.ChooseBorderColor = new RelayCommand(() =>
        {
            if (this.popup == null)
            {
                this.popup = new Popup();
                var selector = new CustomColorSelector(this.SelectedRule.BorderColor, this.CloseBorderColorPopup);
                this.popup.Child = selector;
                this.popup.Closed += this.PopupClosed;
                this.popup.Placement = PlacementMode.Bottom;
                this.popup.PlacementTarget = chooseBorderColorTarget;
                this.popup.IsOpen = true;
                this.popup.StaysOpen = false;
                selector.Shown();
            }
            else
            {
                this.popup.IsOpen = false;
                (this.popup.Child as CustomColorSelector)?.Dispose();
                this.popup = null;
            }
        }, () => this.SelectedRule != null);

        // Same toggle as ChooseFontColor, but for BackColor and placed under the back color
        // target.
        this.ChooseBackColor = new RelayCommand(() =>
        {
            if (this.popup == null)
            {
                this.popup = new Popup();
                var selector = new CustomColorSelector(this.SelectedRule.BackColor, this.CloseBackColorPopup);
                this.popup.Child = selector;
                this.popup.Closed += this.PopupClosed;
                this.popup.Placement = PlacementMode.Bottom;
                this.popup.PlacementTarget = chooseBackColorTarget;
                this.popup.IsOpen = true;
                this.popup.StaysOpen = false;
                selector.Shown();
            }
            else
            {
                this.popup.IsOpen = false;
                (this.popup.Child as CustomColorSelector)?.Dispose();
                this.popup = null;
            }
        }, () => this.SelectedRule != null);

        this.ResetFont = new RelayCommand(() =>
        {
            // Transparent is the value these reset commands write back; FontBold goes to null
            // alongside it.
            this.SelectedRule.FontColor = Colors.Transparent;
            this.SelectedRule.FontBold = null;
        }, () => this.SelectedRule != null);

        this.ResetBorder = new RelayCommand(() =>
        {
            this.SelectedRule.BorderColor = Colors.Transparent;
        }, () => this.SelectedRule != null);

        this.ResetBack = new RelayCommand(() =>
        {
            this.SelectedRule.BackColor = Colors.Transparent;
        }, () => this.SelectedRule != null);
    }

    /// <summary>
    /// Add and remove swap the delegate in without a lock: read the current value, build the
    /// combined delegate, and store it only if the field still holds what was read, otherwise retry
    /// with the newer value.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            PropertyChangedEventHandler handler = this.propertyChanged;
            PropertyChangedEventHandler assumed;
            do
            {
                assumed = handler;
                PropertyChangedEventHandler newDelegate = (PropertyChangedEventHandler)Delegate.Combine(assumed, value);
                handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, newDelegate, assumed);
            } while (handler != assumed);
        }
        remove
        {
            PropertyChangedEventHandler handler = this.propertyChanged;
            PropertyChangedEventHandler assumed;
            do
            {
                assumed = handler;
                PropertyChangedEventHandler newDelegate = (PropertyChangedEventHandler)Delegate.Remove(assumed, value);
                handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, newDelegate, assumed);
            } while (handler != assumed);
        }
    }

    /// <summary>
    /// Registers a callback with the same compare-and-swap retry loop as the PropertyChanged event.
    /// </summary>
    public void AddCommitCallback(Action<bool> action)
    {
        Action<bool> handler = this.dialogResultChanged;
        Action<bool> assumed;
        do
        {
            assumed = handler;
            Action<bool> newDelegate = (Action<bool>)Delegate.Combine(assumed, action);
            handler = System.Threading.Interlocked.CompareExchange<Action<bool>>(ref this.dialogResultChanged, newDelegate, assumed);
        } while (handler != assumed);
    }

    public void RemoveCommitCallback(Action<bool> action)
    {
        Action<bool> handler = this.dialogResultChanged;
        Action<bool> assumed;
        do
        {
            assumed = handler;
            Action<bool> newDelegate = (Action<bool>)Delegate.Remove(assumed, action);
            handler = System.Threading.Interlocked.CompareExchange<Action<bool>>(ref this.dialogResultChanged, newDelegate, assumed);
        } while (handler != assumed);
    }

    public RelayCommand AddRule
    {
        get
        {
            return this.addRule;
        }
        private set
        {
            this.addRule = value;
        }
    }

    public RelayCommand RemoveRule
    {
        get
        {
            return this.removeRule;
        }
        private set
        {
            this.removeRule = value;
        }
    }

    public RelayCommand UpSelectedRule
    {
        get
        {
            return this.upSelectedRule;
        }
        private set
        {
            this.upSelectedRule = value;
        }
    }

    public RelayCommand DownSelectedRule
    {
        get
        {
            return this.downSelectedRule;
        }
        private set
        {
            this.downSelectedRule = value;
        }
    }

    public RelayCommand ChooseFontColor
    {
        get
        {
            return this.chooseFontColor;
        }
        private set
        {
            this.chooseFontColor = value;
        }
    }

    public RelayCommand ChooseBorderColor
    {
        get
        {
            return this.chooseBorderColor;
        }
        private set
        {
            this.chooseBorderColor = value;
        }
    }

    public RelayCommand ChooseBackColor
    {
        get
        {
            return this.chooseBackColor;
        }
        private set
        {
            this.chooseBackColor = value;
        }
    }

    public RelayCommand ResetFont
    {
        get
        {
            return this.resetFont;
        }
        private set
        {
            this.resetFont = value;
        }
    }

    public RelayCommand ResetBorder
    {
        get
        {
            return this.resetBorder;
        }
        private set
        {
            this.resetBorder = value;
        }
    }

    public RelayCommand ResetBack
    {
        get
        {
            return this.resetBack;
        }
        private set
        {
            this.resetBack = value;
        }
    }

    public RelayCommand Commit
    {
        get
        {
            return this.commit;
        }
        private set
        {
            this.commit = value;
        }
    }

    public RelayCommand Abort
    {
        get
        {
            return this.abort;
        }
        private set
        {
            this.abort = value;
        }
    }

    public ObservableCollection<FormatRule> Rules
    {
        get
        {
            return this.rules;
        }
        private set
        {
            this.rules = value;
        }
    }

    public bool HasChanges
    {
        get
        {
            return this.hasChanges;
        }
        private set
        {
            this.hasChanges = value;
        }
    }

    public DateFormatRule SelectedRule
    {
        get
        {
            return this.selectedRule;
        }
        // Nothing happens when the same rule is assigned again; otherwise HasSelectedRule and
        // SelectedRule are raised and each command whose CanExecute reads the selection is told to
        // re-query it.
        set
        {
            if (value != this.selectedRule)
            {
                this.selectedRule = value;
                this.OnPropertyChanged(nameof(this.HasSelectedRule));
                this.OnPropertyChanged(nameof(this.SelectedRule));
                // The null-conditional calls tolerate a command that has not been assigned yet.
                this.RemoveRule?.NotifyCanExecuteChanged();
                this.UpSelectedRule?.NotifyCanExecuteChanged();
                this.DownSelectedRule?.NotifyCanExecuteChanged();
                this.ChooseFontColor?.NotifyCanExecuteChanged();
                this.ChooseBorderColor?.NotifyCanExecuteChanged();
                this.ChooseBackColor?.NotifyCanExecuteChanged();
                this.ResetFont?.NotifyCanExecuteChanged();
                this.ResetBorder?.NotifyCanExecuteChanged();
                this.ResetBack?.NotifyCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// Derived from SelectedRule, which is why the SelectedRule setter raises it too.
    /// </summary>
    public bool HasSelectedRule
    {
        get
        {
            return this.SelectedRule != null;
        }
    }

    /// <summary>
    /// Up and down availability depends on the selected rule's position, which changes when the
    /// list changes, so every property notification re-queries both commands.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
        this.propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        this.UpSelectedRule?.NotifyCanExecuteChanged();
        this.DownSelectedRule?.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Called back by the font color selector; ok is true when the chosen color should be kept. The
    /// popup is hidden before the color is applied, and the selector is then disposed and the field
    /// cleared.
    /// </summary>
    private void CloseFontColorPopup(CustomColorSelector sel, bool ok)
    {
        if (this.popup != null)
        {
            this.popup.IsOpen = false;
        }
        if (ok)
        {
            this.SelectedRule.FontColor = sel.CustomColor;
        }
        (this.popup?.Child as CustomColorSelector)?.Dispose();
        this.popup = null;
    }

    /// <summary>
    /// Border color counterpart of CloseFontColorPopup.
    /// </summary>
    private void CloseBorderColorPopup(CustomColorSelector sel, bool ok)
    {
        if (this.popup != null)
        {
            this.popup.IsOpen = false;
        }
        if (ok)
        {
            this.SelectedRule.BorderColor = sel.CustomColor;
        }
        (this.popup?.Child as CustomColorSelector)?.Dispose();
        this.popup = null;
    }

    /// <summary>
    /// Back color counterpart of CloseFontColorPopup.
    /// </summary>
    private void CloseBackColorPopup(CustomColorSelector sel, bool ok)
    {
        if (this.popup != null)
        {
            this.popup.IsOpen = false;
        }
        if (ok)
        {
            this.SelectedRule.BackColor = sel.CustomColor;
        }
        (this.popup?.Child as CustomColorSelector)?.Dispose();
        this.popup = null;
    }

    /// <summary>
    /// Clears the field without disposing the selector; the close callbacks and the toggle branch
    /// do the disposing.
    /// </summary>
    private void PopupClosed(object sender, EventArgs e)
    {
        this.popup = null;
    }

    /// <summary>
    /// Lets outside code announce a change to Rules, which also re-queries the up and down
    /// commands.
    /// </summary>
    public void RaiseStateChanged()
    {
        this.OnPropertyChanged(nameof(this.Rules));
    }
}
