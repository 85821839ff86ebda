using System.CodeDom.Compiler;
using System.Diagnostics;
using Microsoft.Office.Tools.Ribbon;

[GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
[DebuggerNonUserCode()]
internal sealed partial class GeneratedRibbonCollection : RibbonCollectionBase
{
    internal GeneratedRibbonCollection(RibbonFactory factory) : base(factory)
    {
    }
}
