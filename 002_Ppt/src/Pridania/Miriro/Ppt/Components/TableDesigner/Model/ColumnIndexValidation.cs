/*
 * Flag choosing whether a column index is validated or not.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    public enum ColumnIndexValidation
    {
        DontValidate,
        Validate
    }
}
