/*
 * Flag choosing whether the table adorner's bottom is validated or not.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    public enum TableAdornerBottomValidation
    {
        DontValidate,
        Validate
    }
}
