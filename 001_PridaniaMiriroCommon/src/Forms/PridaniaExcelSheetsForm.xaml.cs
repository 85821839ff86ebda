/*
 * Lets the user choose an Excel worksheet, plus its table or autofilter range and headline row,
 * and returns that XlsWorksheet from a modal dialog. The constructor runs LoadSheets on a pool
 * thread through a delegate BeginInvoke. Its callback returns to the dispatcher to fill the book
 * list, select a book and its first valid sheet, and start the guided tour. Selecting a book fills
 * the sheet grid, and selecting a sheet rebuilds the table list and spinner. Those controls write
 * Target, TableName and HeadlineRow back into the selected sheet, while _updating and
 * _disableAutoStart stop the form's own selections from re-triggering handlers or moving the tour.
 */
namespace Pridania.Miriro.Common.Forms
{
	using Pridania.Miriro.Common.Contracts;
	using Pridania.Miriro.Common.Contribution;
	using Pridania.Miriro.Common.Contribution.Xls;
	using Pridania.Miriro.Common.Extensions;
	using Pridania.Miriro.Common.Forms.Controls.ProductTour;
	using Pridania.Miriro.Common.UI;
	using Pridania.Miriro.Common.Utils;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Security.Principal;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Interop;


	/// <summary>
	/// Interaction logic for PridaniaExcelSheetsForm.xaml
	/// </summary>
	public partial class PridaniaExcelSheetsForm : PridaniaWindow
	{
		#region Fields

		/// <summary>
		/// Raised while OnSheetChanged rebuilds the table list and while OnTableChanged sets the
		/// spinner, so OnTableChanged and OnRequestHeadline ignore the change events this causes.
		/// </summary>
		private bool _updating;

		/// <summary>
		/// True only during OnContentRendered, where it makes OnClosing cancel the close that
		/// assigning DialogResult begins.
		/// </summary>
		private bool _closing;

		private RunningSheetsServiceResult _sheets;

		private XlsWorksheet _result;

		/// <summary>
		/// Set by LoadSheets on the worker thread and cleared in the load callback's finally; while
		/// true, Escape is ignored and OnClosing cancels every close.
		/// </summary>
		private bool _busy;

		/// <summary>
		/// Decides whether TryStartTour starts the tour from the beginning or only redraws it;
		/// OnDoStartTour sets it back to true.
		/// </summary>
		private bool _firstStart = true;
		/// <summary>
		/// While set, the selection handlers do not jump the tour. It is force-set before a reload
		/// and force-released after the book list is filled. OnBookChanged holds it around its
		/// automatic first-sheet selection.
		/// </summary>
		private readonly CountingSemaphore _disableAutoStart = new CountingSemaphore();

		#endregion

		#region Ctor

		public PridaniaExcelSheetsForm()
		{
			this.InitializeComponent();

			this._progress.Visibility = Visibility.Hidden;
			this._searchSheetsTab.Visibility = System.Windows.Visibility.Collapsed;
			this._managedSheetsTab.Visibility = System.Windows.Visibility.Collapsed;
			this._busyErrorMeesage.Visibility = System.Windows.Visibility.Visible;

			this._managedSheetsData.AutoGenerateColumns = false;
			this._infoMessage.Visibility = Visibility.Hidden;

			// Members of the Administrator role get an appendix in the window title.
			if (IsAdmin())
			{
				this.Title += Strings.ExcelDialogAdministratorCaptionAppendix;
			}

			this.InitializeFormAsync();
		}

		/// <summary>
		/// Checks the current Windows identity for the built-in Administrator role; the identity is
		/// disposed after the check.
		/// </summary>
		internal static bool IsAdmin()
		{
			using (var identity = WindowsIdentity.GetCurrent())
			{
				var principal = new WindowsPrincipal(identity);
				return principal.IsInRole(WindowsBuiltInRole.Administrator);
			}
		}
		#endregion

		#region Properties

		public RunningSheetsServiceResult DataSource
		{
			get
			{
				return this._sheets;
			}
			private set
			{
				this._sheets = value;
			}
		}

		public XlsWorksheet Result
		{
			get
			{
				return this._result;
			}
			private set
			{
				this._result = value;
			}
		}

		private bool IsBusy
		{
			get
			{
				return this._busy;
			}
			set
			{
				this._busy = value;
			}
		}
		#endregion

		#region Exec

		private XlsBookName GetSelectedBook()
		{
			return this._managedBookSelect.SelectedItem as XlsBookName;
		}

		private XlsWorksheet GetSelectedManagedSheet()
		{
			return this._managedSheetsData.SelectedItem as XlsWorksheet;
		}

		/// <summary>
		/// Registers the dialog with CalloutServiceRoot for as long as it is shown; the worksheet
		/// is returned only when ShowDialog yields true, otherwise null.
		/// </summary>
		public static XlsWorksheet ShowFormModal()
		{
			using (PridaniaFactory.GetInstance<CalloutServiceRoot>().RegisterModalDialog())
			{
				XlsWorksheet result = null;
				var form = new PridaniaExcelSheetsForm();
				if (form.ShowDialog() == true)
				{
					result = form.Result;
				}

				// DataSource stays null if the first load failed, hence the null-conditional; the
				// returned sheet, or null, is handed to its Dispose.
				form?.DataSource?.Dispose(result);
				form?._balloonTip?.Dispose();

				return result;
			}
		}
		#endregion

		#region Window Overrides

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			this.DockInActiveWindow(true);
		}

		protected override void OnContentRendered(EventArgs e)
		{
			// Set around the DialogResult assignment so that OnClosing cancels the close it
			// starts.
			this._closing = true;

			base.OnContentRendered(e);

			// in case of cross process security, dialog is not shown in addin scenario, so make sure we don't hang on
			this.DialogResult = false;

			//Remove buttons from caption
			this.DisableMinMaxTitleButtons();

			this._closing = false;
		}

		protected override void OnPreviewKeyUp(KeyEventArgs e)
		{
			base.OnPreviewKeyUp(e);

			if (!this.IsBusy)
			{
				if (e.Key == Key.Escape)
				{
					Result = null;
					this.DialogResult = false;
					this.Close();
				}
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);

			// Closing is refused while sheets are loading and while OnContentRendered presets
			// DialogResult.
			e.Cancel = this.IsBusy || this._closing;
		}

		#endregion

		/// <summary>
		/// EndInvoke rethrows any exception from LoadSheets, which then only switches to the sheets
		/// tab via InformExecutionError. A failure while filling the form is logged and closes the
		/// form with a true result. IsBusy is cleared in every case after the dispatcher work,
		/// since Dispatcher.Invoke waits for it to finish.
		/// </summary>
		private void InitializeFormAsync()
		{
			this._tabs.SelectedItem = this._searchSheetsTab;

			Action dowork = this.LoadSheets;
			dowork.BeginInvoke(ar =>
			{
				var workAction = ar.AsyncState as Action;
				try
				{
					workAction.EndInvoke(ar);

					Action fillin = () =>
					{
						// The progress indicator stays visible if the service reported Excel busy
						// or a privilege mismatch.
						this._progress.Visibility = this.DataSource.BusyOrPriviligesMissmatch ? Visibility.Visible : Visibility.Hidden;

						this._managedBookSelect.ItemsSource = this.DataSource.Data.Keys.ToArray();

						this._tabs.SelectedItem = this._managedSheetsTab;

						// With no open books nothing is selected, so SetCommandState shows the
						// busy message.
						if (this.DataSource.Data.Keys.Count > 0)
						{
							this._managedBookSelect.SelectedItem = DataSource.Data.Keys.First();
						}

						// Moves the selection to the first valid sheet, which may differ from the
						// first sheet OnBookChanged picked.
						this.AutoSelectSheets();

						this.SetCommandState();

						this.TryStartTour();
						// Re-enables tour jumps once the initial programmatic selections are done.
						this._disableAutoStart.ForceRelease();
					};
					try
					{
						base.Dispatcher.Invoke(fillin);
					}
					catch (Exception ex)
					{
						PridaniaFactory.GetInstance<Logging.ILogger>().LogWarning(ex);

						Action closeForm = CloseForm;
						base.Dispatcher.Invoke(closeForm);
					}
				}
				catch (Exception ex)
				{
					PridaniaFactory.GetInstance<Logging.ILogger>().LogWarning(ex);

					Action errAction = this.InformExecutionError;
					base.Dispatcher.Invoke(errAction);
				}
				finally
				{
					this.IsBusy = false;
				}
			}, dowork);
		}

		/// <summary>
		/// Accept is enabled only for a valid selected sheet. With no book, the busy message shows
		/// and the info message hides; with a book, the info message shows until a valid sheet is
		/// selected.
		/// </summary>
		private void SetCommandState()
		{
			this._busyErrorMeesage.Visibility = this.GetSelectedBook() == null ? Visibility.Visible : Visibility.Hidden;
			this._acceptButton.IsEnabled = this.GetSelectedManagedSheet()?.IsValid() ?? false;

			if (this.GetSelectedBook() == null)
			{
				this._infoMessage.Visibility = Visibility.Hidden;
			}
			else
			{
				this._infoMessage.Visibility = (this.GetSelectedManagedSheet()?.IsValid() ?? false) ? Visibility.Hidden : Visibility.Visible;
			}
		}

		private void TryStartTour()
		{
			if (this._firstStart)
			{
				// The tour is attached to this window's native handle.
				PridaniaFactory.GetInstance<IProductGuideService>().StartTour(GuidedTourIds.EXCEL_TOUR_START, new[] { new WindowInteropHelper(this).Handle });
				this._firstStart = false;
			}
			else
			{
				PridaniaFactory.GetInstance<IProductGuideService>().TryRedrawIfActive();
			}
		}

		/// <summary>
		/// Picks the first sheet whose IsValid is true; if none is valid the selection is left as
		/// it is.
		/// </summary>
		private void AutoSelectSheets()
		{
			var items = this._managedSheetsData.ItemsSource as IEnumerable<XlsWorksheet>;
			if (items != null)
			{
				var firstValidSheet = items.FirstOrDefault(i => i.IsValid());
				if (firstValidSheet != null)
				{
					this._managedSheetsData.SelectedItem = firstValidSheet; // => will trigger selection changed!
				}
			}
		}

		/// <summary>
		/// Items are compared by reference, so item must be one of the instances added to the list;
		/// if it is not found, the selection is unchanged.
		/// </summary>
		private void SelectTable(XlsTable item)
		{
			var index = 0;
			var isInSelectSheet = false;
			foreach (var table in this._worksheetTableSelect.Items)
			{
				if (table == item)
				{
					isInSelectSheet = true;
					break;
				}
				++index;
			}
			if (isInSelectSheet)
			{
				this._worksheetTableSelect.SelectedIndex = index;
			}
		}

		private void OnBookChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.GetSelectedBook() != null)
			{
				// The book is matched by Name in DataSource.Data, not by key instance.
				var collection = this.DataSource.Data.Where(p => p.Key.Name == this.GetSelectedBook().Name).First().Value;
				this._managedSheetsData.ItemsSource = collection;
				// Only when no sheet is selected yet does the first sheet get selected, with
				// _disableAutoStart held so the nested OnSheetChanged does not jump the tour.
				if (this.GetSelectedManagedSheet() == null && collection.Any())
				{
					// Continue tour...
					if (!this._disableAutoStart.IsSet())
					{
						PridaniaFactory.GetInstance<IProductGuideService>().JumpToStep(3);
					}
					using (this._disableAutoStart.Set())
					{
						this._managedSheetsData.SelectedItem = collection.First(); // => will trigger selection changed!
					}
				}
			}
			else
			{
				this._managedSheetsData.ItemsSource = null;
			}

			// Result follows the grid selection, so it is null when no book or sheet is selected.
			this.Result = this.GetSelectedManagedSheet();

			this.SetCommandState();
		}

		private void OnSheetChanged(object sender, SelectionChangedEventArgs e)
		{
			this._updating = true;

			// Continue tour...
			if (!this._disableAutoStart.IsSet())
			{
				PridaniaFactory.GetInstance<IProductGuideService>().JumpToStep(4);
			}

			var xlsSheet = this.GetSelectedManagedSheet();
			if (xlsSheet != null)
			{
				this._worksheetTableSelect.Items.Clear();
				this._worksheetTableSelect.IsEnabled = true;
				// None and AutoFilter get a single placeholder, Tables gets the sheet's tables,
				// and Mixed gets the autofilter placeholder followed by the tables; only None lets
				// the user edit the headline row.
				switch (xlsSheet.Type)
				{
					case XlsWorksheetType.None:
						this._worksheetTableSelect.Items.Add(new XlsTable(Strings.ExcelTableSelectNone));
						this._worksheetHeadlineSpin.Value = xlsSheet.HeadlineRow;
						this._worksheetHeadlineSpin.IsEnabled = true;
						this._worksheetTableSelect.IsEnabled = true;
						this._worksheetTableSelect.SelectedIndex = 0;
						break;
					case XlsWorksheetType.AutoFilter:
						this._worksheetTableSelect.Items.Add(new XlsTable(Strings.ExcelTableSelectAutoFilter));
						this._worksheetHeadlineSpin.Value = xlsSheet.HeadlineRow;
						this._worksheetHeadlineSpin.IsEnabled = false;
						this._worksheetTableSelect.IsEnabled = true;
						this._worksheetTableSelect.SelectedIndex = 0;
						break;
					case XlsWorksheetType.Tables:
						foreach (var table in xlsSheet.TableNames)
						{
							this._worksheetTableSelect.Items.Add(table);
						}
						// If TableName is not among TableNames, no table is selected.
						this.SelectTable(xlsSheet.TableName);
						this._worksheetHeadlineSpin.Value = 1;
						this._worksheetHeadlineSpin.IsEnabled = false;
						this._worksheetTableSelect.IsEnabled = true;
						break;
					case XlsWorksheetType.Mixed:
						this._worksheetTableSelect.Items.Add(new XlsTable(Strings.ExcelTableSelectAutoFilter));
						foreach (var table in xlsSheet.TableNames)
						{
							this._worksheetTableSelect.Items.Add(table);
						}
						if (xlsSheet.Target == XlsWorksheetMixTarget.AutoFilter)
						{
							this._worksheetTableSelect.SelectedIndex = 0;
						}
						else
						{
							this.SelectTable(xlsSheet.TableName);
						}
						this._worksheetHeadlineSpin.Value = xlsSheet.HeadlineRow;
						this._worksheetHeadlineSpin.IsEnabled = false;
						this._worksheetTableSelect.IsEnabled = true;
						break;
					default:
						throw new IndexOutOfRangeException();
				}
				// The spinner ends on the sheet's HeadlineRow whichever case ran.
				this._worksheetHeadlineSpin.Value = xlsSheet.HeadlineRow;
			}
			else
			{
				// With no sheet the table list is emptied and both controls are disabled.
				this._worksheetHeadlineSpin.Value = 1;
				this._worksheetHeadlineSpin.IsEnabled = false;
				this._worksheetTableSelect.Items.Clear();
				this._worksheetTableSelect.IsEnabled = false;
			}

			this._updating = false;

			this.SetCommandState();
		}

		private void OnSheetDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (this.GetSelectedManagedSheet()?.IsValid() ?? false)
			{
				// OnAccept is called with null event args; it does not read them.
				this.OnAccept(this._acceptButton, null);
			}
		}

		private void OnTryAgainClicked(object sender, RoutedEventArgs e)
		{
			// Blocks tour jumps during the reload; the load callback force-releases it.
			this._disableAutoStart.ForceSet();
			this.InitializeFormAsync();
		}

		private void OnTableChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!this._updating)
			{
				// Continue tour...
				if (!this._disableAutoStart.IsSet())
				{
					PridaniaFactory.GetInstance<IProductGuideService>().JumpToStep(5);
				}

				var xlsSheet = this.GetSelectedManagedSheet();
				if (xlsSheet != null)
				{
					// Only Tables and Mixed sheets store a target; for None and AutoFilter the
					// placeholder selection changes nothing.
					if (xlsSheet.Type == XlsWorksheetType.Tables || xlsSheet.Type == XlsWorksheetType.Mixed)
					{
						// In Mixed lists index 0 is the autofilter placeholder, so 0 or no
						// selection (-1) means AutoFilter; in Tables lists only -1 does. Example:
						// a Mixed sheet with tables T1 and T2 lists placeholder, T1, T2, and
						// picking index 2 sets Target to Table and TableName to T2.
						if (this._worksheetTableSelect.SelectedIndex < (xlsSheet.Type == XlsWorksheetType.Mixed ? 1 : 0))
						{
							xlsSheet.Target = XlsWorksheetMixTarget.AutoFilter;
							this._worksheetHeadlineSpin.IsEnabled = false;
							// Raised around the spinner change so OnRequestHeadline does not write
							// the value back.
							this._updating = true;
							this._worksheetHeadlineSpin.Value = xlsSheet.HeadlineRow;
							this._updating = false;
						}
						else
						{
							xlsSheet.Target = XlsWorksheetMixTarget.Table;
							xlsSheet.TableName = this._worksheetTableSelect.SelectedItem as XlsTable;
							this._worksheetHeadlineSpin.IsEnabled = false;
							this._updating = true;
							this._worksheetHeadlineSpin.Value = 1;
							this._updating = false;
						}
					}
				}
			}
		}

		private void OnRequestHeadline(object sender, RoutedEventArgs e)
		{
			if (!this._updating)
			{
				var xlsSheet = this.GetSelectedManagedSheet();
				if (xlsSheet != null)
				{
					// The spinner value is truncated to int and stored on the sheet, which can
					// change its validity and so the Accept button.
					xlsSheet.HeadlineRow = (int)this._worksheetHeadlineSpin.Value;
					this.SetCommandState();
				}
			}
		}

		private void OnAccept(object sender, RoutedEventArgs e)
		{
			// Accepts any selected sheet; only the double-click path checks IsValid first.
			if (this.GetSelectedManagedSheet() != null)
			{
				this.Result = this.GetSelectedManagedSheet();
				this.DialogResult = true;
				this.Close();
			}
		}

		private void OnCancel(object sender, RoutedEventArgs e)
		{
			this.Result = null;
			this.DialogResult = false;
			this.Close();
		}

		/// <summary>
		/// Runs on the worker thread; IsBusy is set here and cleared in the callback's finally.
		/// </summary>
		private void LoadSheets()
		{
			this.IsBusy = true;
			this.DataSource = new ExcelServiceAdapter().CollectSheets();
		}

		private void CloseForm()
		{
			// Used when filling the form fails; it reports true, so ShowFormModal returns whatever
			// Result holds at that point.
			this.DialogResult = true;
			this.Close();
		}

		private void InformExecutionError()
		{
			// Shows the sheets tab and refreshes buttons and messages for whatever book selection
			// remains.
			this._tabs.SelectedItem = this._managedSheetsTab;
			this.SetCommandState();
		}

		private void OnDoStartTour(object sender, RoutedEventArgs e)
		{
			// Enables the tour and resets _firstStart so TryStartTour starts it afresh rather than
			// redrawing.
			PridaniaFactory.GetInstance<IProductGuideService>().EnableTour(GuidedTourIds.EXCEL_TOUR_START);
			this._firstStart = true;
			this.TryStartTour();
		}
	}
}
