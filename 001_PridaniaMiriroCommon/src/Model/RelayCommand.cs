/*
 * Wraps a delegate as a command: ExecuteCore runs the action and CanExecuteCore asks the optional
 * predicate.
 */
using System;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model
{
	public class RelayCommand : CommandBase
	{
		public RelayCommand(Action relayAction,
			Func<bool> relayCanExecute = null)
			: this(string.Empty, string.Empty, relayAction, relayCanExecute)
		{ }

		public RelayCommand(
			string title,
			string imageStr,
			Action relayAction,
			Func<bool> relayCanExecute = null)
			: base(new Annotation(title, title, title), imageStr)
		{
			// A null action is rejected here, so ExecuteCore can call it without a check.
			this.RelayAction = relayAction ?? throw new ArgumentNullException("relayAction");
			this.RelayCanExecute = relayCanExecute;
		}

		public Action RelayAction { get; private set; }

		public Func<bool> RelayCanExecute { get; private set; }

		protected override bool CanExecuteCore(object value)
		{
			// With no predicate the command can always execute.
			return RelayCanExecute?.Invoke() ?? true;
		}

		protected override void ExecuteCore(object value)
		{
			RelayAction();
		}
	}
}
