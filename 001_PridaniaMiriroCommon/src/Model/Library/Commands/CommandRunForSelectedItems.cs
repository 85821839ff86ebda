/*
 * Enables and runs one command type on the library nodes of a given type that are selected
 * anywhere under a tree node. Each selected node provides its own command instance, looked up by
 * the command type. The multi-select flag only affects whether the command can run, and running it
 * acts on every selected node.
 */
using System.Linq;
using System.Windows.Input;
using Pridania.Miriro.Common.Model.Data;

namespace Pridania.Miriro.Common.Model.Library.Commands
{
	public class CommandRunForSelectedItems<TItem, TCommand> : CommandBase
		where TItem : LibraryNode
		where TCommand : ICommand
	{
		private readonly PridaniaTreeNode _Node;
		private readonly bool _AllowMultiSelect;

		public CommandRunForSelectedItems(string title, string imageStr, PridaniaTreeNode node, bool allowMultiSelect = false)
			: base(new Annotation(title), imageStr)
		{
			this._Node = node;
			this._AllowMultiSelect = allowMultiSelect;
		}

		public PridaniaTreeNode Node
		{
			get { return this._Node; }
		}

		public bool AllowMultiSelect
		{
			get { return this._AllowMultiSelect; }
		}

		/// <summary>
		/// With multi-select on, every selected node's command is asked with that node as
		/// parameter. Otherwise exactly one node must be selected and it is asked with the incoming
		/// value. With zero selected, both paths give false.
		/// </summary>
		protected override bool CanExecuteCore(object value)
		{
			var selectedItems = Node.AllChildrenOfType<TItem>().Where(a => a.IsSelected.Value)
				.ToArray();
			if(AllowMultiSelect && selectedItems.Any())
			{
				return selectedItems.All(a => a.Commands[typeof(TCommand)].CanExecute(a));
			}
			else
			{
				return selectedItems.Length == 1 && selectedItems.First().Commands[typeof(TCommand)].CanExecute(value);
			}
		}

		protected override void ExecuteCore(object value)
		{
			// The selection is copied to an array first, so a command that deletes or deselects
			// nodes does not change the sequence being looped over.
			foreach(var item in Node.AllChildrenOfType<TItem>().Where(a=>a.IsSelected.Value).ToArray())
			{
				item.Commands[typeof(TCommand)].Execute(item);
			}
		}
	}
}
