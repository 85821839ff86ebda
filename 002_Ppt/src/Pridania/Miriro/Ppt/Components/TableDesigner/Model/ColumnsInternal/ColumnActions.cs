/*
 * Acts as the view model for one table column's action menu, wrapping the column and its settings
 * in NotifiableObject values and RelayCommands for binding. The constructor seeds each value from
 * the column's configuration and subscribes handlers that write user edits back into that
 * configuration, reading Column.Value on every call. InitializeBindings refreshes the type chooser
 * list, the command states and every displayed setting from whichever column is current. It runs
 * at the end of construction and again after ColumnTypeIndexChanged swaps the column for one of
 * another type. Format dialogs and conditional rule dialogs change the configuration only when
 * accepted, and Resize keeps the width values in device-independent pixels.
 */
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Logging;
using  Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Ppt.Components.TableDesigner.Forms;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using NumberFormatForm = Pridania.Miriro.Ppt.Components.TableDesigner.Forms.NumberFormatForm;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    public class ColumnActions : ModelBase, IDisposable
    {
        /// <summary>
        /// Toggled by OpenConfigurationCommand; switching it to true raises MenuOpened with the
        /// current column, while switching it back to false raises nothing.
        /// </summary>
        private readonly NotifiableObject<bool> isConfigurationOpen;
        /// <summary>
        /// The column can be replaced by a new object of another type, so handlers and commands
        /// read Column.Value at call time instead of holding their own reference.
        /// </summary>
        private readonly NotifiableObject<Column> column;
        private readonly NotifiableObject<int> shapeWidth;
        private readonly NotifiableObject<int> shapeWidthWithBorder;
        /// <summary>
        /// The two minimums differ by 2, the same border allowance Resize keeps between
        /// ShapeWidthWithBorder and ShapeWidth.
        /// </summary>
        private readonly NotifiableObject<int> minWidthWithBorder;
        private readonly NotifiableObject<int> minWidth;
        /// <summary>
        /// Only the right side is set, holding the table's column margin converted to
        /// device-independent pixels.
        /// </summary>
        private readonly NotifiableObject<Thickness> columnsMargin;

        /// <summary>
        /// Position in ColumnsTypeData of the column's current type, or -1 when no listed type
        /// matches it exactly.
        /// </summary>
        private readonly NotifiableObject<int> selectedColumnTypeIndex;
        private readonly NotifiableObject<bool> isLocked;

        private readonly NotifiableObject<bool> isShowingSeparator;

        /// <summary>
        /// The can/has flags tell the view whether a setting applies to the current configuration
        /// type, and the paired value holds the setting itself.
        /// </summary>
        private readonly NotifiableObject<bool> canShowingCharacter;
        private readonly NotifiableObject<bool> isShowingCharacter;

        private readonly NotifiableObject<bool> hasSummaryMode;
        private readonly NotifiableObject<NumberColumnSummaryMode> summaryMode;

        private readonly NotifiableObject<GroupingMode> groupingMode;

        private readonly NotifiableObject<bool> hasFormat;
        private readonly NotifiableObject<string> format;

        /// <summary>
        /// Starts as the raw label template and is filled with a rule count only after an advanced
        /// formatting dialog is accepted.
        /// </summary>
        private readonly NotifiableObject<string> conditionalFormatCountLabel;

        private readonly RelayCommand openConfigurationCommand;
        private readonly RelayCommand lockResizingCommand;
        private readonly RelayCommand deleteColumnCommand;
        private readonly RelayCommand choseFormatCommand;
        private readonly RelayCommand advancedFormattingCommand;

        /// <summary>
        /// Rebuilt by InitializeBindings from the types compatible with the column's data column.
        /// </summary>
        private readonly ObservableCollection<columnsTypeData> columnsTypeDataCollection;

        public ColumnActions(Column column)
        {
            this.column = new NotifiableObject<Column>(column);

            isLocked = new NotifiableObject<bool>();

            isConfigurationOpen = new NotifiableObject<bool>(false);
            isConfigurationOpen.PropertyChanged += delegate
            {
                if (isConfigurationOpen.Value)
                {
                    MenuOpened?.Invoke(this, this.Column.Value);
                }
            };

            shapeWidth = new NotifiableObject<int>();
            shapeWidthWithBorder = new NotifiableObject<int>();
            minWidth = new NotifiableObject<int>(70);
            minWidthWithBorder = new NotifiableObject<int>(72);
            // The margin is passed as a width from origin 0,0, and only the Width of the converted
            // size is kept; it is computed once here and not recalculated anywhere else in this
            // class.
            var dipsMargin = PridaniaFactory.GetInstance<Application>().ActiveWindow.PointsToScreenPixels(0f, 0f, this.Column.Value.Table.ColumnsMargin, 0f).ConvertPixelsToDIPixels();
            columnsMargin = new NotifiableObject<Thickness>(new Thickness(0, 0, dipsMargin.Width, 0));

            columnsTypeDataCollection = new ObservableCollection<columnsTypeData>();
            selectedColumnTypeIndex = new NotifiableObject<int>();
            conditionalFormatCountLabel = new NotifiableObject<string>(PptLabels.ColumnActions_ConditionalFormatCountLabel);

            // Attached before InitializeBindings runs at the end of the constructor, so any
            // notification from the index assigned there is handled by ColumnTypeIndexChanged like
            // a user choice.
            SelectedColumnTypeIndex.PropertyChanged += ColumnTypeIndexChanged;

            openConfigurationCommand = new RelayCommand(OpenConfigurationCommandAction);
            // The can-execute check is the column's CanResize, bound as a method group to the
            // column passed to the constructor.
            lockResizingCommand = new RelayCommand(LockResizingCommandAction, Column.Value.CanResize);
            deleteColumnCommand = new RelayCommand(DeleteColumnCommandAction);

            // These initial values repeat what InitializeBindings assigns from the same
            // configuration, so a change to one should be matched in the other.
            isShowingSeparator = new NotifiableObject<bool>(Column.Value.Configuration.ShowSeperator);
            IsShowingSeparator.PropertyChanged += ShowSeparatorIndexChanged;

            canShowingCharacter = new NotifiableObject<bool>(this.Column.Value.Configuration is RagColumnConfiguration);
            isShowingCharacter = new NotifiableObject<bool>((this.Column.Value.Configuration as RagColumnConfiguration)?.ShowCharacter ?? false);
            IsShowingCharacter.PropertyChanged += ShowCharacterIndexChanged;

            hasSummaryMode = new NotifiableObject<bool>(this.Column.Value.Configuration is NumberColumnConfiguration);
            summaryMode = new NotifiableObject<NumberColumnSummaryMode>((this.Column.Value.Configuration as NumberColumnConfiguration)?.SummaryMode ?? NumberColumnSummaryMode.None);

            // Written back only for a number configuration; for any other configuration the
            // selected mode stays in SummaryMode and is not stored.
            SummaryMode.PropertyChanged += delegate
            {
                if (this.Column.Value.Configuration is NumberColumnConfiguration config)
                {
                    config.SummaryMode = SummaryMode.Value;
                }
            };

            groupingMode = new NotifiableObject<GroupingMode>(this.Column.Value.Configuration.GroupingMode);
            this.GroupingMode.PropertyChanged += ColumnA_Groupingmode;

            hasFormat = new NotifiableObject<bool>(this.Column.Value.Configuration is NumberColumnConfiguration || this.Column.Value.Configuration is DateColumnConfiguration);
            // Starts empty; InitializeBindings fills it from the configuration before the
            // constructor returns.
            format = new NotifiableObject<string>();
            // A blank or whitespace entry stores the configuration's DefaultFormat, while
            // Format.Value itself keeps the blank text; for example, "  " on a number column
            // stores NumberColumnConfiguration.DefaultFormat. Other configuration types ignore the
            // value.
            Format.PropertyChanged += (e, args) =>
            {
                if (this.Column.Value.Configuration is NumberColumnConfiguration numberConfig)
                {
                    numberConfig.Format = string.IsNullOrWhiteSpace(Format.Value) ? NumberColumnConfiguration.DefaultFormat : Format.Value;
                }
                else if (this.Column.Value.Configuration is DateColumnConfiguration dateConfig)
                {
                    dateConfig.Format = string.IsNullOrWhiteSpace(Format.Value) ? DateColumnConfiguration.DefaultFormat : Format.Value;
                };
            };

            // Reads Column.Value on each query, so it follows a replaced column once
            // InitializeBindings calls NotifyCanExecuteChanged.
            choseFormatCommand = new RelayCommand(ChoseFormatCommandAction , () => this.Column.Value.Configuration is NumberColumnConfiguration || this.Column.Value.Configuration is DateColumnConfiguration);
            // Has no can-execute check; the action itself does nothing for column kinds it does
            // not handle.
            advancedFormattingCommand = new RelayCommand(AdvanceFormattingCommandAction);
           
            InitializeBindings();
        }

        /// <summary>
        /// Only MenuOpened subscribers are dropped; the handlers attached to this instance's own
        /// values remain.
        /// </summary>
        public void Dispose()
        {
            MenuOpened = null;
        }

        /// <summary>
        /// Converts the bounding shape's width from points to device-independent pixels, truncates
        /// it to int and subtracts missingWidth, and ShapeWidth is then 2 less. Example: 150.8 DIPs
        /// with missingWidth 10 gives ShapeWidthWithBorder 140 and ShapeWidth 138. A null or
        /// invalid shape leaves both values unchanged.
        /// </summary>
        public void Resize(int missingWidth)
        {
            Shape shape = Column.Value.Adorner.BoundingShape;

            if (shape != null && shape.IsValid())
            {
                var dips = PridaniaFactory.GetInstance<Application>().ActiveWindow.PointsToScreenPixels(shape.Left, shape.Top, shape.Width, 0f).ConvertPixelsToDIPixels();
                this.ShapeWidthWithBorder.Value = (int)dips.Width - missingWidth;
                this.ShapeWidth.Value = this.ShapeWidthWithBorder.Value - 2;
            }
        }

        /// <summary>
        /// Shows the modal number format dialog centred on screen, seeded with the column and the
        /// current Format text. DialogResult is a nullable bool, so only an explicit true applies
        /// the choice, and cancelling or closing changes nothing.
        /// </summary>
        private void ConditionalFormatAction(NumberColumn column)
        {
            bool successResult = true;
            NumberFormatForm f = new NumberFormatForm(column, this.Format.Value);
            f.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            f.ShowDialog();

            if (f.DialogResult == successResult)
            {
                // A direct cast, so a configuration of another type throws InvalidCastException
                // here.
                NumberColumnConfiguration cfg = (NumberColumnConfiguration)this.Column.Value.Configuration;
                cfg.Format = f.SelectedFormat;
                // Setting Format re-enters its change handler, which writes the value to the
                // configuration again, or DefaultFormat if the selection is blank.
                this.Format.Value = cfg.Format;
            }
        }

        /// <summary>
        /// The parameter is not read; the column and its LCID come from Column.Value, which
        /// ChoseFormatCommandAction has already found to be a DateColumn.
        /// </summary>
        private void ConditionalFormatAction(DateColumn column)
        {
            bool successResult = true;
            DateColumn col = (DateColumn)this.Column.Value;
            DateFormatForm f = new DateFormatForm(this.Format.Value, col.LCID);
            f.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            f.ShowDialog();

            if (f.DialogResult == successResult)
            {
                DateColumnConfiguration cfg = (DateColumnConfiguration)col.Configuration;
                // Format is emptied before SetFormatAndLcid stores the dialog's format and locale
                // id together, and Format is then read back from the configuration rather than
                // taken from f.Result.
                cfg.Format = string.Empty;
                cfg.SetFormatAndLcid(f.Result, f.LCID);
                this.Format.Value = cfg.Format;
            }
        }

        /// <summary>
        /// Maps SelectedColumnTypeIndex to its entry's Type; -1 gives null, and an index at or
        /// beyond the list's count makes ElementAt throw ArgumentOutOfRangeException.
        /// </summary>
        private Type SelectedType()
        {
            Type type = null;
            if (this.SelectedColumnTypeIndex.Value > -1)
            {
                type = this.ColumnsTypeData.ElementAt(this.SelectedColumnTypeIndex.Value).type.Value;
            }

            return type;
        }

        /// <summary>
        /// Weitere initialisierungen die von der Spaltenart abhängen
        /// </summary>
        public void InitializeBindings()
        {
            // Locked when the column cannot be resized at all or its own lock flag is set.
            this.IsLocked.Value = !Column.Value.CanResize() || Column.Value.IsLockedForResize; 

            int index = 0;
            int selectedIndex = -1;
            // Rebuilt on each call, because the compatible types depend on the current column's
            // data column.
            this.ColumnsTypeData.Clear();

            // Each pair supplies the column Type as key and its display name as value; id holds
            // the type's ToString text and the thumbnail comes from ColumnsRegister.ColumnImage.
            foreach (var item in ColumnsRegister.CompatibleTypes(this.Column.Value.DataColumn()))
            {
                ColumnsTypeData.Add(new columnsTypeData
                {
                    name = new NotifiableObject<string>(item.Value),
                    id = new NotifiableObject<string>(item.Key.ToString()),
                    thumbnail = new NotifiableObject<BitmapImage>(ColumnsRegister.ColumnImage(item.Key).ToBitmapImage()),
                    type = new NotifiableObject<Type>(item.Key)
                });

                // An exact runtime type match, so a subclass of a listed type does not count; if
                // no entry matches, the index stays -1.
                if (this.Column.Value.GetType() == item.Key)
                {
                    selectedIndex = index;
                }

                index++;
            }

            // For example, if the current type is the third compatible entry, this sets 2.
            this.SelectedColumnTypeIndex.Value = selectedIndex;

            // The column may have been swapped, so each command re-queries whether it can run.
            this.OpenConfigurationCommand.NotifyCanExecuteChanged();
            this.LockResizingCommand.NotifyCanExecuteChanged();
            this.DeleteColumnCommand.NotifyCanExecuteChanged();
            this.ChoseFormatCommand.NotifyCanExecuteChanged();

            // Anzeige von Separatoren
            this.IsShowingSeparator.Value = this.Column.Value.Configuration.ShowSeperator;

            // Anzeige von Ampelsichern
            this.CanShowingCharacter.Value = this.Column.Value.Configuration is RagColumnConfiguration;
            this.IsShowingCharacter.Value = (this.Column.Value.Configuration as RagColumnConfiguration)?.ShowCharacter ?? false;

            // Anzeige Summenzeile
            this.HasSummaryMode.Value = this.Column.Value.Configuration is NumberColumnConfiguration;
            this.SummaryMode.Value = (this.Column.Value.Configuration as NumberColumnConfiguration)?.SummaryMode ?? NumberColumnSummaryMode.None;

            // Anzeige Gruppierungsmodus
            this.GroupingMode.Value = this.Column.Value.Configuration.GroupingMode;

            // Anzeige Format
            this.HasFormat.Value = this.Column.Value.Configuration is NumberColumnConfiguration || this.Column.Value.Configuration is DateColumnConfiguration;
            // Stays empty for configurations that are neither number nor date.
            string format = string.Empty;
            if (this.Column.Value.Configuration is NumberColumnConfiguration numberConfig)
            {
                format = numberConfig.Format;
            }
            else if (this.Column.Value.Configuration is DateColumnConfiguration dateConfig)
            {
                format = dateConfig.Format;
            }
            // Assigning Format runs its change handler, which writes the format back to the
            // configuration, or DefaultFormat if it was blank.
            this.Format.Value = format;
        }

        // region Actions

        private void OpenConfigurationCommandAction()
        {
            // Opening raises MenuOpened through the handler set in the constructor. Each command
            // action ends by calling ActivateApplication with the source documents' application
            // window caption.
            IsConfigurationOpen.Value = !IsConfigurationOpen.Value;
            PridaniaFactory.GetInstance<Application>().ActivateApplication(SourceDocuments.ApplicationWindowCaption);
        }

        private void LockResizingCommandAction()
        {
            // Flips the column's flag and mirrors it into IsLocked; whether resizing is possible
            // at all is left to the command's can-execute check.
            this.Column.Value.IsLockedForResize = !this.Column.Value.IsLockedForResize;
            this.IsLocked.Value = this.Column.Value.IsLockedForResize;

            PridaniaFactory.GetInstance<Application>().ActivateApplication(SourceDocuments.ApplicationWindowCaption);
        }

        private void DeleteColumnCommandAction()
        {
            // Removes the column from its table's collection; this object still holds the removed
            // column in Column.Value afterwards.
            Column.Value.Table.Columns.RemoveDispose(Column.Value, true);
            PridaniaFactory.GetInstance<Application>().ActivateApplication(SourceDocuments.ApplicationWindowCaption);
        }

        /// <summary>
        /// Replaces the column when the chosen type differs, then refreshes all bindings from the
        /// resulting column. Exceptions are logged through LogExceptionUI and not rethrown. A
        /// failing ChangeColumn leaves the previous column in place, and a failing
        /// InitializeBindings leaves the bindings only partly refreshed.
        /// </summary>
        private void ColumnTypeIndexChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                Type selectedType = SelectedType();

                // A null type (index -1) or the same type skips the replacement, but the bindings
                // are still refreshed.
                if (selectedType != null && selectedType != this.Column.Value.GetType())
                {
                    // das alte Column muss komplett neuen Objekt ausgetauscht werden
                    this.Column.Value = this.Column.Value.Table.Columns.ChangeColumn(this.Column.Value, selectedType);
                }
                InitializeBindings();
            }
            catch (Exception exception)
            {
                PridaniaFactory.GetInstance<ILogger>().LogExceptionUI(exception);
            }
        }

        private void ShowSeparatorIndexChanged(object sender, PropertyChangedEventArgs e)
        {
            // Writes only when the value differs from the configuration.
            if (this.Column.Value.Configuration.ShowSeperator != IsShowingSeparator.Value)
            {
                this.Column.Value.Configuration.ShowSeperator = IsShowingSeparator.Value;
            }
        }

        private void ShowCharacterIndexChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignored unless the configuration is a RagColumnConfiguration, and writes only when
            // the value differs.
            if (this.Column.Value.Configuration is RagColumnConfiguration cfg && cfg.ShowCharacter != IsShowingCharacter.Value)
            {
                cfg.ShowCharacter = IsShowingCharacter.Value;
            }
        }


        private void ColumnA_Groupingmode(object sender, PropertyChangedEventArgs e)
        {
            // Written unconditionally, including when InitializeBindings assigns the value it has
            // just read from the configuration.
            this.Column.Value.Configuration.GroupingMode = this.GroupingMode.Value;
        }

        private void ChoseFormatCommandAction()
        {
            // Picks the dialog by the column's runtime type, while the command's can-execute
            // checks the configuration type; a column of neither kind does nothing.
            if (this.Column.Value is NumberColumn numberColumn)
                this.ConditionalFormatAction(numberColumn);
            else if (this.Column.Value is DateColumn dateColumn)
                this.ConditionalFormatAction(dateColumn);
        }

        private void AdvanceFormattingCommandAction()
        {

            // The object from RegisterModalDialog is disposed when the using block ends, including
            // when a dialog or a rule clone throws.
            using (var serviceRootRef = PridaniaFactory.GetInstance<CalloutServiceRoot>().
                RegisterModalDialog())
            {
                // Branches are tested in order and only the first match runs; every branch follows
                // the same accept-and-replace pattern.
                if (this.Column.Value is NumberColumn)
                {
                    NumberColumnConfiguration numberColumnConfiguration =
                        this.Column.Value.Configuration as NumberColumnConfiguration;

                    // The form receives the configuration's current rule list. On OK that list is
                    // cleared and refilled with Clone<NumberFormatRule>() of each rule from the
                    // form, and NotifyFormatChanged runs only once the list is complete.
                    var numberForm = new ConditionalNumberFormatForm(numberColumnConfiguration.FormatRules)
                    { WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen };

                    var dialogResult = numberForm.ShowDialog();
                    bool successResult = true;
                    if (dialogResult == successResult)
                    {
                        numberColumnConfiguration.FormatRules.Clear();
                        numberForm.Rules.ForEach(e=> numberColumnConfiguration.FormatRules.Add(e.Clone<NumberFormatRule>()));
                        // The new rule count fills the label template; for example, three accepted
                        // rules put 3 into its placeholder.
                        this.Column.Value.NotifyFormatChanged();
                        //neuer FormatRules count
                        this.ConditionalFormatCountLabel.Value = string.Format(
                            PptLabels.ColumnActions_ConditionalFormatCountLabel,
                            numberColumnConfiguration.FormatRules.Count);
                    }

                }
  
                else if (this.Column.Value is ShapeColumn)
                {
                    // Same pattern for shape rules, with each returned rule passed through
                    // Clone<ShapeFormatRule>() before it is added.
                    ShapeColumnConfiguration shapeColumnConfiguration =
                        this.Column.Value.Configuration as ShapeColumnConfiguration;

                    var shapeForm = new ConditionalShapeFormatForm(shapeColumnConfiguration.FormatRules)
                    { WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen };

                    var dialogResult = shapeForm.ShowDialog();
                    bool successResult = true;
                    if (dialogResult == successResult)
                    {
                        shapeColumnConfiguration.FormatRules.Clear();
                        shapeForm.Rules.ForEach(e => shapeColumnConfiguration.FormatRules.Add(e.Clone<ShapeFormatRule>()));
                        this.Column.Value.NotifyFormatChanged();
                        //neuer FormatRules count
                        this.ConditionalFormatCountLabel.Value = string.Format(
                            PptLabels.ColumnActions_ConditionalFormatCountLabel,
                            shapeColumnConfiguration.FormatRules.Count);
                    }

                }
                else if (this.Column.Value is TextboxColumn)
                {
                    // Same pattern for textbox rules, with each returned rule passed through
                    // Clone<TextFormatRule>().
                    TextboxColumnConfiguration textboxColumnConfiguration =
                        this.Column.Value.Configuration as TextboxColumnConfiguration;

                    var textForm = new ConditionalTextFormatForm(textboxColumnConfiguration.FormatRules)
                    { WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen };

                    var dialogResult = textForm.ShowDialog();
                    bool successResult = true;
                    if (dialogResult == successResult)
                    {
                        textboxColumnConfiguration.FormatRules.Clear();
                        textForm.Rules.ForEach(e => textboxColumnConfiguration.FormatRules.Add(e.Clone<TextFormatRule>()));
                        this.Column.Value.NotifyFormatChanged();
                        //neuer FormatRules count
                        this.ConditionalFormatCountLabel.Value = string.Format(
                            PptLabels.ColumnActions_ConditionalFormatCountLabel,
                            textboxColumnConfiguration.FormatRules.Count);
                    }

                }
                else if (this.Column.Value is DateColumn)
                {
                    // Same pattern for date rules, with each returned rule passed through
                    // Clone<DateFormatRule>().
                    DateColumnConfiguration dateColumnConfiguration =
                        this.Column.Value.Configuration as DateColumnConfiguration;

                    var dateForm = new ConditionalDateFormatForm(dateColumnConfiguration.FormatRules)
                    { WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen };

                    var dialogResult = dateForm.ShowDialog();
                    bool successResult = true;
                    if (dialogResult == successResult)
                    {
                        dateColumnConfiguration.FormatRules.Clear();
                        dateForm.Rules.ForEach(e => dateColumnConfiguration.FormatRules.Add(e.Clone<DateFormatRule>()));
                        this.Column.Value.NotifyFormatChanged();
                        //neuer FormatRules count
                        this.ConditionalFormatCountLabel.Value = string.Format(
                            PptLabels.ColumnActions_ConditionalFormatCountLabel,
                            dateColumnConfiguration.FormatRules.Count);
                    }

                }
            }
           
        }
        // endregion

        // region inner classes

        public class columnsTypeData
        {
            /// <summary>
            /// Holds one chooser entry: the display name, the type id text, the column Type itself
            /// and its thumbnail, each wrapped in a NotifiableObject. The lowercase properties are
            /// plain accessors over these fields.
            /// </summary>
            private NotifiableObject<string> nameValue;
            private NotifiableObject<string> idValue;
            private NotifiableObject<Type> typeValue;
            private NotifiableObject<BitmapImage> thumbnailValue;

            public NotifiableObject<string> name
            {
                get { return nameValue; }
                set { nameValue = value; }
            }

            public NotifiableObject<string> id
            {
                get { return idValue; }
                set { idValue = value; }
            }

            public NotifiableObject<Type> type
            {
                get { return typeValue; }
                set { typeValue = value; }
            }

            public NotifiableObject<BitmapImage> thumbnail
            {
                get { return thumbnailValue; }
                set { thumbnailValue = value; }
            }

        }
        // endregion

        // region properties   

        public event EventHandler<Column> MenuOpened;

        /// <summary>
        /// Öffnen/Schließen des Einstellungsfensters
        /// </summary>
        public NotifiableObject<bool> IsConfigurationOpen => this.isConfigurationOpen;
    
        /// <summary>
        /// Die Spaltenobjektreferenz des Datenmodells
        /// </summary>
        public NotifiableObject<Column> Column => this.column;
      
        /// <summary>
        /// Derzeitige Breite der Spalte ohne Rand-Margin
        /// </summary>
        public NotifiableObject<int> ShapeWidth => this.shapeWidth;
     
        /// <summary>
        /// Derzeitige Breite der Spalte mit Rand-Magin
        /// </summary>
        public NotifiableObject<int> ShapeWidthWithBorder => this.shapeWidthWithBorder;

        /// <summary>
        /// Minmal-Breite der Spalte mit Rand-Margin
        /// </summary>
        public NotifiableObject<int> MinWidthWithBorder => this.minWidthWithBorder;

        /// <summary>
        /// Minmal-Breite der Spalte ohne Rand-Margin
        /// </summary>
        public NotifiableObject<int> MinWidth => this.minWidth;

        /// <summary>
        /// Breite der Border (abhängig vom Zoom)
        /// </summary>
        public NotifiableObject<Thickness> ColumnsMargin => this.columnsMargin;

        /// <summary>
        /// Fehlende Breite bis zur Einhaltung der Minmal-Breite
        /// </summary>
        public int MissingWidth => this.MinWidth.Value - this.ShapeWidth.Value;
   
        /// <summary>
        /// Index der Wahl für die Spaltenart
        /// </summary>
        public NotifiableObject<int> SelectedColumnTypeIndex => this.selectedColumnTypeIndex;


        /// <summary>
        /// Ist die größe fix?
        /// </summary>
        public NotifiableObject<bool> IsLocked => this.isLocked;

        /// <summary>
        /// Ist die Separator Linie Aktiv?
        /// </summary>
        public NotifiableObject<bool> IsShowingSeparator => this.isShowingSeparator;

        /// <summary>
        /// Kann ich die Zeichen Anzeige überhaupt wechseln?
        /// </summary>
        public NotifiableObject<bool> CanShowingCharacter => this.canShowingCharacter;

        /// <summary>
        /// Ist die Zeichenanzeige Aktiv?
        /// </summary>
        public NotifiableObject<bool> IsShowingCharacter => this.isShowingCharacter;

        /// <summary>
        /// Kann ich die Summenzeile überhaupt wählen?
        /// </summary>
        public NotifiableObject<bool> HasSummaryMode => this.hasSummaryMode;

        /// <summary>
        /// Modus der Summenzeile
        /// </summary>
        public NotifiableObject<NumberColumnSummaryMode> SummaryMode => this.summaryMode;

        /// <summary>
        /// Gruppierungs-/Filter/Sortier-Modus für die Spalte
        /// </summary>
        public NotifiableObject<GroupingMode> GroupingMode => this.groupingMode;
        /// <summary>
        /// True only for number or date configurations, the ones that carry a format string.
        /// </summary>
        public NotifiableObject<bool> HasFormat => this.hasFormat;
        /// <summary>
        /// Text of the current format; blank input stores the configuration's default format.
        /// </summary>
        public NotifiableObject<string> Format => this.format;
        /// <summary>
        /// Bound label text showing how many conditional format rules are set.
        /// </summary>
        public NotifiableObject<string> ConditionalFormatCountLabel => this.conditionalFormatCountLabel;

        // Spaltenaktionscommands
        public RelayCommand OpenConfigurationCommand => this.openConfigurationCommand;

        /// <summary>
        /// Toggles the column's resize lock.
        /// </summary>
        public RelayCommand LockResizingCommand => this.lockResizingCommand;

        /// <summary>
        /// Removes the column from its table.
        /// </summary>
        public RelayCommand DeleteColumnCommand => this.deleteColumnCommand;

        /// <summary>
        /// Opens the number or date format dialog.
        /// </summary>
        public RelayCommand ChoseFormatCommand => this.choseFormatCommand;

        /// <summary>
        /// Opens the conditional rule dialog for number, shape, textbox or date columns.
        /// </summary>
        public RelayCommand AdvancedFormattingCommand => this.advancedFormattingCommand;


        /// <summary>
        /// Datasource für GeneralMenu.CategoryChooser
        /// </summary>
        public ObservableCollection<columnsTypeData> ColumnsTypeData => this.columnsTypeDataCollection;
        // endregion
 }
}
