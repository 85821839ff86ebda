using System.CodeDom.Compiler;
using System.Diagnostics;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Core;

[GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
[DebuggerNonUserCodeAttribute()]
internal sealed class AddInRibbonCollection : RibbonCollectionBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="AddInRibbonCollection"/> class.
	/// </summary>
	/// <param name="factory">The owner factory to use.</param>
	internal AddInRibbonCollection(RibbonFactory factory) : base(factory)
	{
	}
}
