/*
 * Names the text comparisons a formatting condition can use: equality, containment, prefix,
 * suffix, and the negations of the first two.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating
{
    public enum TextFormatCondition
    {
        Equal,
        NotEqual,
        Contains,
        ContainsNot,
        StartsWith,
        EndsWith,
    }
}
