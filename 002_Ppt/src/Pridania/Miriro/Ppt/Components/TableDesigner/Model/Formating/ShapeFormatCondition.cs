/*
 * Lists text comparison conditions for shapes: equality, containment, prefix and suffix tests.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating
{
    public enum ShapeFormatCondition
    {
        Equal,
        NotEqual,
        Contains,
        ContainsNot,
        StartsWith,
        EndsWith
    }
}
