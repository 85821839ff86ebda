/*
 * A heading-only tree node whose sole content is the given title.
 */
namespace Pridania.Miriro.Common.Model.Settings
{
    using Data;

    public class SettingsNodeSubsection : PridaniaTreeNode
    {
        public SettingsNodeSubsection(string name)
            : base(new Annotation(name))
        { }
    }
}
