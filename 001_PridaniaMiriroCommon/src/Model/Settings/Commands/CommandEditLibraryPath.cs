/*
 * Toggles a library path node between read-only and editable and keeps the command's icon and
 * tooltip in step with that state. ExecuteCore flips the IsReadOnly flag on the node's annotation.
 * IsReadOnlyChanged then applies the edited text to the node's path when editing ends and
 * refreshes the icon and tooltip. _LastEdit records when the handler last saw editing end;
 * ExecuteCore reopens editing only if more than one second has passed since then.
 */
using System;
using System.ComponentModel;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.UI;

namespace Pridania.Miriro.Common.Model.Settings.Commands
{
	public class CommandEditLibraryPath : CommandBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CommandEditLibraryPath"/> class.
		/// </summary>
		/// <param name="node">Node with the LibraryInstancePath of the property to edit.</param>
		public CommandEditLibraryPath(SettingsNodeLibraryPath node)
			: base(new Annotation(""), PridaniaUiImageUtlConstants.EditGreen)
		{
			Node = node;
			ImageStr.Value = Node.IsReadOnly.Value ? PridaniaUiImageUtlConstants.EditReadonly : PridaniaUiImageUtlConstants.EditGreen;
			Annotation.Tooltip.Value = Node.IsReadOnly.Value ? "PridaniaPropertyGrid_ReadLockedClickToDoubleClick" : "PridaniaPropertyGrid_WriteUnlockedClickToDoubleClick";
			// The handler casts the event args to ValueChangedEventArgs to read the old and new
			// flag values.
			Node.Annotation.IsReadOnly.PropertyChanged += IsReadOnlyChanged;
		}
		public SettingsNodeLibraryPath Node { get; }

		private DateTime _LastEdit { get; set; }

		/// <summary>
		/// Event Method for changed <see cref="Annotation.IsReadOnly"/>
		/// </summary>
		private void IsReadOnlyChanged(object sender, PropertyChangedEventArgs e)
		{
			bool oldIsReadOnly = (bool)((ValueChangedEventArgs)e).ValueOld;
			bool newIsReadOnly = (bool)((ValueChangedEventArgs)e).ValueNew;
			string text = Node.Value.Value?.Trim() ?? string.Empty;
			if (oldIsReadOnly == false && newIsReadOnly == true)
			{
				_LastEdit = DateTime.UtcNow;
				//Apply the "real" value on target: node's LibraryInstancePath.
				if (Node.Path.LocalPath != text && Node.Path.NetworkPath != text)
				{
					Node.Path.SetPath(text);
				}
			}
			// Orange marks editing in progress; once read-only again, the icon follows the node's
			// own IsReadOnly.
			ImageStr.Value = Node.Annotation.IsReadOnly.Value
				? Node.IsReadOnly.Value ? PridaniaUiImageUtlConstants.EditReadonly
					: PridaniaUiImageUtlConstants.EditGreen
				: PridaniaUiImageUtlConstants.EditOrange;
			Annotation.Tooltip.Value = Node.Annotation.IsReadOnly.Value
				? Node.IsReadOnly.Value ? "PridaniaPropertyGrid_WriteUnlockedClickToDoubleClick"
					: "PridaniaPropertyGrid_ReadLockedClickToDoubleClick"
				: "Settings_Node_LibraryPathTextBoxTooltip";
		}

		protected override void ExecuteCore(object value)
		{
			DateTime now = DateTime.UtcNow;
			if (Node.Annotation.IsReadOnly.Value)
			{
				// A click within one second of editing ending leaves the node read-only.
				if ((now - _LastEdit).TotalSeconds > 1)
				{
					//Backup Original Value
					Node.TextBackup.Value = Node.Value.Value;
					Node.Annotation.IsReadOnly.Value = false;
				}
			}
			else if (!Node.Annotation.IsReadOnly.Value)
			{
				Node.Annotation.IsReadOnly.Value = true;
			}
			// Resetting to MinValue lets the next click reopen editing without waiting.
			_LastEdit = DateTime.MinValue;
		}
	}
}
